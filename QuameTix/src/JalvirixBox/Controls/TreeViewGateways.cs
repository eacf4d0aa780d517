using System.Collections.Generic;
using System.Windows.Forms;
using QuameTix.Common_classes;
using QuameTix.Protocols.DALI.External;

namespace QuameTix
{
    /// <summary>
    /// Building tree (project, buildings, floors, devices or areas) built from NodeTreeView
    /// elements. Each TreeNode carries the element Id in Tag and the element type number in
    /// ImageKey, so "3" marks a device.
    /// </summary>
    public class TreeViewGateways : MultiSelectTreeView
    {
        public TreeViewType Type { get; set; }

        /// <summary>
        /// Rebuilds the tree; device nodes show the name of the gateway with the same Id.
        /// </summary>
        public void Initialize(List<IsIrGateway> gateways, List<NodeTreeView> nodes)
        {
            Initialize(nodes, element =>
            {
                if (element.IsDevice())
                {
                    IsIrGateway gateway = gateways.Find(x => x.Id == element.Id);
                    if (gateway != null)
                    {
                        return gateway.GatewayName;
                    }
                }
                return element.Name;
            });
        }

        /// <summary>
        /// Rebuilds the tree of DALI areas; area nodes keep the name stored in the node, which
        /// carries the area prefix.
        /// </summary>
        public void Initialize(List<DaliArea> areas, List<NodeTreeView> nodes)
        {
            Initialize(nodes, element => element.Name);
        }

        private void Initialize(List<NodeTreeView> nodes, System.Func<NodeTreeView, string> textOf)
        {
            BeginUpdate();
            try
            {
                Nodes.Clear();
                SelectedNodes.Clear();
                foreach (NodeTreeView element in nodes)
                {
                    Nodes.Add(BuildNode(element, textOf));
                }
                ExpandAll();
            }
            finally
            {
                EndUpdate();
            }
        }

        private static TreeNode BuildNode(NodeTreeView element, System.Func<NodeTreeView, string> textOf)
        {
            TreeNode node = CreateTreeNode(element);
            node.Text = textOf(element);
            foreach (NodeTreeView child in element.Nodes)
            {
                node.Nodes.Add(BuildNode(child, textOf));
            }
            return node;
        }

        private static TreeNode CreateTreeNode(NodeTreeView element)
        {
            string typeKey = ((int)element.Type).ToString();
            return new TreeNode(element.Name)
            {
                Name = element.Name,
                Tag = element.Id,
                ImageKey = typeKey,
                SelectedImageKey = typeKey
            };
        }

        /// <summary>
        /// Adds the element as the last child of the selected node, or as a root when nothing is
        /// selected.
        /// </summary>
        public void CreateNode(NodeTreeView element)
        {
            TreeNode node = CreateTreeNode(element);
            if (SelectedNode == null)
            {
                Nodes.Add(node);
                return;
            }
            SelectedNode.Nodes.Add(node);
            SelectedNode.Expand();
        }

        /// <summary>
        /// Selects the first node, searching depth first from the given collection, whose Tag is
        /// the given Id. Returns false when there is none.
        /// </summary>
        public bool SelectByTag(string tag, TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (tag != null && tag.Equals(node.Tag))
                {
                    SelectedNode = node;
                    SelectedNodes.Clear();
                    SelectedNodes.Add(node);
                    return true;
                }
                if (SelectByTag(tag, node.Nodes))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
