/*
 * Models a tree of named nodes that is saved to and loaded from XML and kept in step with gateway
 * and DALI area lists. LEVEL_2 nodes count as areas and LEVEL_3 nodes as devices, and searches for
 * either stop descending at a match. A node's Id is a path that ReorderIdNodes builds from each
 * Level and Index on the way down, joined by '/'. Most lookups find nodes by Id among a parent's
 * direct children. Deleting and cloning adjust Index values but leave Ids stale or unset until
 * ReorderIdNodes rebuilds them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using QuameTix.Common_classes;
using QuameTix.Common_classes.Enums;
using QuameTix.Projects;
using QuameTix.Projects.Internal_BAC;
using QuameTix.Protocols.DALI.External;

namespace QuameTix
{
    public class NodeTreeView
    {
        public NodeType Type { get; set; }
        public string Name { get; set; }
        public int Index { get; set; }
        public int Level { get; set; }
        public string Id { get; set; }
        public List<NodeTreeView> Nodes { get; set; }

        public NodeTreeView()
        {
            Nodes = new List<NodeTreeView>();
        }

        /// <summary>
        /// Deep copy: every descendant is copied recursively, so changing the copy leaves
        /// baseObject's tree untouched.
        /// </summary>
        public NodeTreeView(NodeTreeView baseObject)
        {
            Type = baseObject.Type;
            Name = baseObject.Name;
            Index = baseObject.Index;
            Id = baseObject.Id;
            Level = baseObject.Level;
            Nodes = new List<NodeTreeView>();
            foreach(NodeTreeView n in baseObject.Nodes)
            {
                Nodes.Add(new NodeTreeView(n));
            }
        }

        public NodeTreeView(XmlNode node)
        {
            // Each attribute is read with a default passed alongside it: Type 0, an empty name,
            // Index 0, Level 0 and Id '0-0'.
            Type = (NodeType) XmlUtils.GetAttributeWithDefault(node, "Type", 0);
            Name = XmlUtils.GetAttributeWithDefault(node, "Name", "");
            Index = XmlUtils.GetAttributeWithDefault(node, "Index", 0);
            Id = XmlUtils.GetAttributeWithDefault(node, "Id", "0-0");
            Level = XmlUtils.GetAttributeWithDefault(node, "Level", 0);
            GetNodesFromXml(node);
        }

        private void GetNodesFromXml(XmlNode node)
        {
            Nodes = new List<NodeTreeView>();
            // A relative name selects only direct children, so deeper levels are read by the
            // recursive constructor for each 'Node'.
            XmlNodeList subNodes = node.SelectNodes("SubNodes");
            
            if (subNodes != null)
            {
                foreach (XmlNode sn in subNodes)
                {
                    XmlNodeList nodes = sn.SelectNodes("Node");
                    foreach(XmlNode n in nodes)
                    {
                        Nodes.Add(new NodeTreeView(n));
                    }
                }
               
            }
        }

        /// <summary>
        /// Writes a 'Node' element with five attributes. A 'SubNodes' wrapper holding the children
        /// is added only when there are children, which is the layout GetNodesFromXml reads back.
        /// </summary>
        internal XmlElement ToXml(XmlDocument xDoc)
        {
            XmlElement tn = xDoc.CreateElement("Node");
            tn.SetAttribute("Name", Name);
            tn.SetAttribute("Id", Id);
            tn.SetAttribute("Type", ((int)Type).ToString());
            tn.SetAttribute("Index", Index.ToString());
            tn.SetAttribute("Level", Level.ToString());

            if (Nodes.Count>0)
            {
                NodesToXml(xDoc, ref tn);
            }
            return tn;
        }
        private void NodesToXml(XmlDocument xDoc, ref XmlElement node)
        {
            XmlElement tn = xDoc.CreateElement("SubNodes");
            foreach (NodeTreeView n in Nodes)
            {
                tn.AppendChild(n.ToXml(xDoc));
            }
            node.AppendChild(tn);
        }

        /// <summary>
        /// Checks the descendants only, not this node itself. The walk does not look inside device
        /// nodes.
        /// </summary>
        public bool AnyDevice()
        {
            bool found = false;
            AnyDeviceRecursive(ref found);
            return found;
        }

        /// <summary>
        /// Same walk as AnyDevice but for areas; children of an area are not searched.
        /// </summary>
        public bool AnyArea()
        {
            bool found = false;
            AnyAreaRecursive(ref found);
            return found;
        }

        private void AnyAreaRecursive(ref bool found)
        {
            foreach (NodeTreeView treenode in Nodes)
            {
                if (treenode.IsArea())
                {
                    found = true;
                }
                else
                {
                    treenode.AnyAreaRecursive(ref found);
                }
            }
        }

        private void AnyDeviceRecursive(ref bool found)
        {
            foreach (NodeTreeView treenode in Nodes)
            {
                if (treenode.IsDevice())
                {
                    found = true;
                }
                else
                {
                    treenode.AnyDeviceRecursive(ref found);
                }
            }
        }

        internal NodeTreeView FindNodeByTag(string tag)
        {
            NodeTreeView n = null;
            FindNodeByTagRecursive(tag, ref n);
            return n;
        }
        internal bool ExistNodeByTag(string tag)
        {
            NodeTreeView n = null;
            FindNodeByTagRecursive(tag, ref n);
            return (n != null);
        }

        /// <summary>
        /// Depth-first from this node. A node whose Id equals tag is recorded and its children are
        /// skipped, but the remaining siblings are still visited. If Ids repeat, the last match
        /// visited wins, and null means no match.
        /// </summary>
        private void FindNodeByTagRecursive(string tag, ref NodeTreeView nodeFound)
        {
            if (tag == Id)
            {
                 nodeFound = this;
                return;
            }
            foreach (NodeTreeView treenode in Nodes)
            {
                treenode.FindNodeByTagRecursive(tag, ref nodeFound);
            }
        }

        internal bool IsDevice()
        {
            return Type == NodeType.LEVEL_3;
        }

        internal bool IsArea()
        {
            return Type == NodeType.LEVEL_2;
        }

        internal bool NeedAddArea()
        {
            return Type == NodeType.LEVEL_1;
        }

        /// <summary>
        /// Removes the first direct child with Id tag, searched level by level, and shifts siblings
        /// with a higher Index down by one, e.g. indexes 0,1,2 without 1 become 0,1. This node
        /// itself is never removed, and Ids stay unchanged until ReorderIdNodes runs.
        /// </summary>
        internal void DeleteNodes(string tag)
        {
            NodeTreeView treenode = null;
            bool isDeleted = false;
            DeleteNodesRecursive(tag, ref treenode, ref isDeleted);
        }

        private void DeleteNodesRecursive(string tag, ref NodeTreeView node, ref bool isDeleted)
        {
            node = Nodes.Find(x => x.Id == tag);
            if (node != null)
            {
                int findIdx = node.Index;

                List<NodeTreeView> toUpdateIdx = Nodes.Where(x => x.Index > findIdx).ToList();
                toUpdateIdx.ForEach(x => x.Index -=1);

                isDeleted = true;
                Nodes.Remove(node);
                return;
            }
            else
            {
                foreach (NodeTreeView treenode in Nodes)
                {
                    if (!isDeleted)
                    {
                        treenode.DeleteNodesRecursive(tag, ref node, ref isDeleted);
                    }
                }
            }
        }

        /// <summary>
        /// This node gets the Id 'Level-Index', and each descendant gets its parent's Id plus
        /// '/Level-Index'. E.g. a root at Level 0, Index 0 is '0-0', its child at Level 1, Index 2
        /// is '0-0/1-2', and that child's first child is '0-0/1-2/2-0'. With a gateway list, each
        /// device's gateway is renamed too.
        /// </summary>
        internal void ReorderIdNodes(List<IsIrGateway> list=null)
        {
            Id = $"{Level.ToString()}-{Index.ToString()}";
            string ownId = Id;
            foreach (NodeTreeView treenode in Nodes)
            {
                treenode.ReorderIdNodesRecurseive(ownId, list);
            }
        }

        internal void ReorderIdNodes(List<DaliArea> list)
        {
            Id = $"{Level.ToString()}-{Index.ToString()}";
            string ownId = Id;
            foreach (NodeTreeView treenode in Nodes)
            {
                treenode.ReorderIdNodesRecurseive(ownId, list);
            }
        }

        private void ReorderIdNodesRecurseive(string id, List<IsIrGateway> list)
        {
            // The gateway is looked up by the node's old Id, so this must run before Id is
            // overwritten below. Every device's old Id must be in the list, since a null Find
            // result would throw.
            if (IsDevice() && list != null)
            {
                list.Find(x => x.Id == Id).Id = $@"{id}/{Level.ToString()}-{Index.ToString()}";
            }



            Id = $@"{id}/{Level.ToString()}-{Index.ToString()}";
  
            foreach (NodeTreeView treenode in Nodes)
            {
                treenode.ReorderIdNodesRecurseive(Id, list);
            }
        }

        private void ReorderIdNodesRecurseive(string id, List<DaliArea> list)
        {
            // Same renaming for DALI areas, keyed on area nodes instead of devices.
            if (IsArea() && list != null)
            {
                list.Find(x => x.Id == Id).Id = $@"{id}/{Level.ToString()}-{Index.ToString()}";
            }
            
            Id = $@"{id}/{Level.ToString()}-{Index.ToString()}";
            foreach (NodeTreeView treenode in Nodes)
            {
                treenode.ReorderIdNodesRecurseive(Id, list);
            }
        }

        /// <summary>
        /// Finds the first parent whose direct child has this Id and appends a deep copy of that
        /// child to the same parent. Returns the copy, or null when no node matches. The copy's
        /// Index is the child count before adding, so after children 0,1,2 it gets 3. Its nodes
        /// carry no Id until ReorderIdNodes runs.
        /// </summary>
        internal NodeTreeView Clone(string id)
        {
            NodeTreeView n = null;
            bool found = false;
            CloneRecursive(ref n, id, ref found);
            return n;
        }

        private void CloneRecursive(ref NodeTreeView node, string id, ref bool found)
        {
            node = Nodes.Find(x => x.Id == id);
            if (node != null)
            {
                NodeTreeView cln = new NodeTreeView() { Index = Nodes.Count, Level = node.Level, Name = node.Name, Type = node.Type};
                node.CloneNodes(ref cln);
                this.Nodes.Add(cln);
                node = cln;
                found = true;
                return;
            }
            else
            {
                foreach (NodeTreeView treenode in Nodes)
                {
                    if (!found)
                    {
                        treenode.CloneRecursive(ref node, id, ref found);
                    }
                }
            }
        }

        internal bool ContainsId(string id)
        {
            foreach (var node in Nodes)
            {
                if (node.Id == id || node.ContainsId(id))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies Index, Level, Name and Type of every descendant into newNode, leaving Id unset.
        /// </summary>
        internal void CloneNodes(ref NodeTreeView newNode)
        {
            for (int i = 0; i < Nodes.Count; i++)
            {
                NodeTreeView cln = new NodeTreeView() { Index = Nodes[i].Index, Level = Nodes[i].Level, Name = Nodes[i].Name, Type = Nodes[i].Type };
                newNode.Nodes.Add(cln);
                if (Nodes[i].Nodes.Count > 0)
                {
                    Nodes[i].CloneNodes(ref cln);
                }
            }
        }

        /// <summary>
        /// Returns the Id of the last child in the list that directly holds a node with this Id, or
        /// an empty string when none does.
        /// </summary>
        internal string GetLastIdByTag(string id)
        {
            string lastId = "";
            NodeTreeView n = new NodeTreeView();
            GetLastIdByTagRecursive(ref n, ref lastId, id);
            return lastId;
        }

        private void GetLastIdByTagRecursive(ref NodeTreeView node, ref string lastId, string id)
        {

            node = Nodes.Find(x => x.Id == id);
            if (node != null)
            {
                lastId = Nodes.Last().Id;
                return;
            }
            else
            {
                foreach (NodeTreeView treenode in Nodes)
                {
                    if (lastId == "")
                    {
                        treenode.GetLastIdByTagRecursive(ref node, ref lastId, id);
                    }
                }
            }
        }

        /// <summary>
        /// Walks this cloned subtree and origin side by side by child position, so both need the
        /// same shape, as Clone produces. For each device, it copies the gateway found by the
        /// origin node's Id and gives the copy the clone's Id and an empty serial. It then calls
        /// GetLastFreeAddress on MbsConfig with projectMbs's gateways in MODBUS mode, or otherwise
        /// on BacConfig with projectBac's gateways, and appends the copy to gateways.
        /// </summary>
        internal void CreateDevicesCloned(NodeTreeView origin, List<IsIrGateway> gateways, IsIrGwWorkingMode workingMode, JalvirixProjectMBSIR projectMbs, JalvirixProjectBacnetIr projectBac)
        {
            for (int i = 0; i < Nodes.Count; i++)
            {
                if (Nodes[i].IsDevice())
                {
                    IsIrGateway gw = new IsIrGateway(gateways.Find(x => x.Id == origin.Nodes[i].Id))
                    {
                        Id = Nodes[i].Id,
                        Serial = ""
                    };
                    

                    if (workingMode == IsIrGwWorkingMode.MODBUS)
                    {
                        gw.MbsConfig.GetLastFreeAddress(projectMbs.Gateways);
                    }
                    else
                    {
                        gw.BacConfig.GetLastFreeAddress(projectBac.Gateways);
                    }
                    gateways.Add(gw);
                }
                else
                {
                    Nodes[i].CreateDevicesCloned(origin.Nodes[i], gateways, workingMode, projectMbs, projectBac);
                }
            }
        }

        internal void RemoveNode(NodeTreeView dragged)
        {
            // Removes the matching child at the first level that holds it and shifts higher
            // siblings down by dragged.Index. If no child matches, every child subtree is
            // searched.
            if (Nodes.Find(x => x.Id == dragged.Id) != null)
            {
                Nodes.Remove(Nodes.Find(x => x.Id == dragged.Id));
                List<NodeTreeView> toUpdateIdx = Nodes.Where(x => x.Index > dragged.Index).ToList();
                toUpdateIdx.ForEach(x => x.Index -= 1);
            }
            else
            {
                foreach (var node in Nodes)
                {
                    node.RemoveNode(dragged);
                }
            }
        }

        /// <summary>
        /// Sets each descendant's Level to its parent's plus one, e.g. under a Level 0 node,
        /// children get 1 and grandchildren get 2.
        /// </summary>
        internal void ReorderLevels()
        {
            foreach (var node in Nodes)
            {
                node.Level= Level + 1;
                if(node.Nodes.Count > 0)
                {
                    node.ReorderLevels();
                }
            }
        }

        /// <summary>
        /// Counts device nodes below this one; nodes inside a device are not counted.
        /// </summary>
        internal int GetNumDevices()
        {
            int numDevices = 0;
            GetNumDevicesRecursive(ref numDevices);
            return numDevices;

        }

        internal void GetNumDevicesRecursive(ref int numDevices)
        {
            foreach (NodeTreeView n in Nodes)
            {
                if (n.IsDevice())
                {
                    numDevices ++;
                }
                else
                {
                    n.GetNumDevicesRecursive(ref numDevices);
                }
            }
        }
    }
}
