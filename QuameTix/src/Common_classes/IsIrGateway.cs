using QuameTix.Common_classes.Enums;
using QuameTix.Protocols.BAC.Internal_Array;
using QuameTix.Protocols.IR.Models;
using PeterO.Cbor;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Common_classes
{
    /// <summary>
    /// One IR gateway of a multi-gateway project: its place in the node tree (Id), its name, the
    /// serial of the device it was last sent to, and its Modbus or BACnet settings with the IR
    /// (brand, model and unit state) settings.
    /// </summary>
    public class IsIrGateway
    {
        /// <summary>
        /// Same value as the Id of the device node in the tree, which links the two.
        /// </summary>
        public string Id { get; set; }
        public string GatewayName { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; }
        /// <summary>
        /// Serial number of the device that got this configuration; empty while none has.
        /// </summary>
        public string Serial { get; set; }
        public IsIrGwWorkingMode WorkingMode { get; private set; }
        public IsIrMBSConfiguration MbsConfig { get; set; }
        public IsIrBacConfiguration BacConfig { get; set; }
        public IsIrRcfConfiguration RcfConfig { get; set; }

        /// <summary>
        /// Cell order of the send/receive table: the transfer and save buttons are 8 and 9.
        /// </summary>
        private const int SEND_RECEIVE_CELLS = 11;

        public IsIrGateway(bool isModbus)
        {
            WorkingMode = isModbus ? IsIrGwWorkingMode.MODBUS : IsIrGwWorkingMode.BACNET;
            Id = "";
            GatewayName = "";
            Description = "";
            Enabled = true;
            Serial = "";
            MbsConfig = new IsIrMBSConfiguration();
            BacConfig = new IsIrBacConfiguration();
            RcfConfig = new IsIrRcfConfiguration();
        }

        /// <summary>
        /// Copy constructor: the settings are deep-copied, so edits to the copy leave the base
        /// untouched.
        /// </summary>
        public IsIrGateway(IsIrGateway baseObject)
        {
            WorkingMode = baseObject.WorkingMode;
            Id = baseObject.Id;
            GatewayName = baseObject.GatewayName;
            Description = baseObject.Description;
            Enabled = baseObject.Enabled;
            Serial = baseObject.Serial;
            MbsConfig = new IsIrMBSConfiguration(baseObject.MbsConfig);
            BacConfig = new IsIrBacConfiguration(baseObject.BacConfig);
            RcfConfig = new IsIrRcfConfiguration(baseObject.RcfConfig);
        }

        /// <summary>
        /// Reads a "Gateway" element written by ToXml; each missing part falls back to its
        /// default.
        /// </summary>
        public IsIrGateway(XmlNode gwNode, Version version)
        {
            WorkingMode = (IsIrGwWorkingMode)XmlUtils.GetAttributeWithDefault(gwNode, "WorkingMode", 0);
            Id = XmlUtils.GetAttributeWithDefault(gwNode, "Id", "");
            GatewayName = XmlUtils.GetAttributeWithDefault(gwNode, "Name", "");
            Description = XmlUtils.GetAttributeWithDefault(gwNode, "Description", "");
            Enabled = XmlUtils.GetAttributeWithDefault(gwNode, "Enabled", true);
            Serial = XmlUtils.GetAttributeWithDefault(gwNode, "Serial", "");
            MbsConfig = new IsIrMBSConfiguration(gwNode);
            BacConfig = new IsIrBacConfiguration(gwNode);
            RcfConfig = new IsIrRcfConfiguration(gwNode, version);
        }

        internal XmlNode ToXml(XmlDocument xDoc)
        {
            XmlElement gwNode = xDoc.CreateElement("Gateway");

            gwNode.SetAttribute("WorkingMode", ((int)WorkingMode).ToString());
            gwNode.SetAttribute("Id", Id);
            gwNode.SetAttribute("Name", GatewayName);
            gwNode.SetAttribute("Description", Description);
            gwNode.SetAttribute("Enabled", Enabled.ToString());
            gwNode.SetAttribute("Serial", Serial);
            gwNode.AppendChild(MbsConfig.ToXml(xDoc));
            gwNode.AppendChild(BacConfig.ToXml(xDoc));
            gwNode.AppendChild(RcfConfig.ToXml(xDoc));

            return gwNode;
        }

        #region Send and receive

        /// <summary>
        /// Builds this gateway's row of the send/receive table: group and area of the tree, name,
        /// description, serial, slave number (Modbus) or device instance (BACnet), brand, model,
        /// the transfer and save buttons, and the status. With no connection the transfer cell is
        /// a plain text cell, so clicking it does nothing.
        /// </summary>
        internal DataGridViewRow GetSendReceiveRow(bool connected, List<NodeTreeView> nodes, List<IrBrand> brands)
        {
            DataGridViewRow row = new DataGridViewRow();

            row.Cells.Add(new DataGridViewTextBoxCell() { Value = GetAncestorName(nodes, 1) });
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = GetAncestorName(nodes, 2) });
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = GatewayName });
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = Description });
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = string.IsNullOrEmpty(Serial) ? "-" : Serial });
            row.Cells.Add(new DataGridViewTextBoxCell()
            {
                Value = WorkingMode == IsIrGwWorkingMode.MODBUS ? MbsConfig.SlaveNumber.ToString() : BacConfig.DevInstance.ToString()
            });
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = brands != null ? RcfConfig.GetSelectedBrandText(brands) : "-" });
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = brands != null ? RcfConfig.GetSelectedModelText(brands) : "-" });

            if (connected)
            {
                row.Cells.Add(new DataGridViewButtonCell() { Value = QuameTix.Forms.MultiGateway.Resources.text_transfer });
            }
            else
            {
                row.Cells.Add(new DataGridViewTextBoxCell() { Value = "" });
            }
            row.Cells.Add(new DataGridViewButtonCell() { Value = QuameTix.Forms.MultiGateway.Resources.text_save });
            row.Cells.Add(new DataGridViewProgressCell() { Value = "" });

            return row;
        }

        /// <summary>
        /// The node Id is a path of "Level-Index" pairs, so the ancestor at a level is the node
        /// whose Id is the first level + 1 pairs of this gateway's Id. "-" when there is none.
        /// </summary>
        private string GetAncestorName(List<NodeTreeView> nodes, int level)
        {
            if (nodes == null || nodes.Count == 0 || string.IsNullOrEmpty(Id))
            {
                return "-";
            }

            string[] path = Id.Split('/');
            if (path.Length <= level + 1)
            {
                return "-";
            }

            NodeTreeView ancestor = nodes[0].FindNodeByTag(string.Join("/", path, 0, level + 1));
            return ancestor != null ? ancestor.Name : "-";
        }

        /// <summary>
        /// Builds the configuration in CBOR: an array with the Modbus or BACnet block, after the
        /// working mode, and the IR block. With a brand list the IR block names the selected model
        /// by its RCF public id. Returns false with a null stream when a block is not valid.
        /// </summary>
        internal bool GetCborFile(out byte[] stream, string appName, List<IrBrand> brands)
        {
            stream = null;
            CBORObject file = GetConfigBlocks(brands, out _);
            if (file == null)
            {
                return false;
            }

            stream = file.EncodeToBytes();
            return true;
        }

        /// <summary>
        /// File for the gateways that look the RCF up themselves (sent as DEVCFG): the
        /// configuration with the model id.
        /// </summary>
        internal byte[] GetFileToSendCBOR(out string errorMessage, string appName, List<IrBrand> brands)
        {
            CBORObject file = GetConfigBlocks(brands, out errorMessage);
            return file?.EncodeToBytes();
        }

        /// <summary>
        /// File for the gateways that get the whole RCF (sent as FULLCFG): the configuration
        /// without the model id, followed by block 6 with the RCF file of the selected model.
        /// </summary>
        internal byte[] GetFileToSend(out string errorMessage, string appName)
        {
            CBORObject file = GetConfigBlocks(null, out errorMessage);
            if (file == null)
            {
                return null;
            }

            if (!RcfConfig.GetRcfFileBytes(out byte[] rcfFile))
            {
                errorMessage = QuameTix.Forms.MultiGateway.Resources.error_rcfFile;
                return null;
            }

            file.Add(CBORObject.NewMap().Add(0, 6).Add(1, rcfFile));
            return file.EncodeToBytes();
        }

        private CBORObject GetConfigBlocks(List<IrBrand> brands, out string errorMessage)
        {
            errorMessage = "";
            CBORObject protocolBlock;
            bool protocolOk = WorkingMode == IsIrGwWorkingMode.MODBUS ?
                MbsConfig.GetConfigFile(out protocolBlock) :
                BacConfig.GetConfigFile(out protocolBlock);

            if (!protocolOk)
            {
                errorMessage = QuameTix.Forms.MultiGateway.Resources.error_gwConfig;
                return null;
            }

            if (!RcfConfig.GetConfigFile(out CBORObject irBlock, brands))
            {
                errorMessage = QuameTix.Forms.MultiGateway.Resources.error_irConfig;
                return null;
            }

            return CBORObject.NewArray().Add(protocolBlock).Add(irBlock);
        }

        #endregion
    }
}
