/*
 * Holds a saved IR air-conditioner setup: the chosen brand and RCF model, temperature options,
 * advanced settings and the AC status to send. IsIrRcfConfiguration round-trips through an
 * IrConfig XML element and compares itself with an edited copy. It resolves its brand and model
 * ids against the IrBrand list built from the API, both for display names and for the local RCF
 * file path. UpdateRcfPath must set that path before GetRcfFileBytes can return data, and
 * GetConfigFile packs the status into a CBOR map. IrModel is the catalogue entry for one brand
 * type, and RcfSatus holds the AC status with its own AcStatus element.
 */
using QuameTix.Protocols.IR.Enums;
using PeterO.Cbor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace QuameTix.Protocols.IR.Models
{
    public class IsIrRcfConfiguration
    {
        /// <summary>
        /// Local RCF file for the current selection: set by UpdateRcfPath or taken over by the copy
        /// constructor, never written to or read from XML, and null when nothing is resolved.
        /// </summary>
        private string rcfFilePath;

        public int SelectedBrand { get; set; }
        public int SelectedModel { get; set; }
        public RcfAcParameters AcParam { get; set; }
        public IrAcTempRegister TempRegisters { get; set; }
        public IrAcTempScale TempScale { get; set; }
        public IrAcConversionF ConversionF { get; set; }
        public IrAcHumitySensor HumiditySensor { get; set; }
        public RcfAdvancedConf AdvancedConf { get; set; }
        public RcfSatus Status { get; set; }

        /// <summary>
        /// The enum-typed temperature options are not assigned here and keep the default value 0.
        /// </summary>
        public IsIrRcfConfiguration()
        {
            // -1 in SelectedBrand or SelectedModel means no selection; the text getters and
            // UpdateRcfPath treat it that way.
            SelectedBrand = -1;
            SelectedModel = -1;
            AdvancedConf = new RcfAdvancedConf();
            Status = new RcfSatus();
            AcParam = new RcfAcParameters(null);

            rcfFilePath = null;
        }

        /// <summary>
        /// AdvancedConf and Status are copied through their own copy constructors, but AcParam
        /// starts fresh from a null node instead of being copied; the enum options and rcfFilePath
        /// are taken over as they are.
        /// </summary>
        public IsIrRcfConfiguration(IsIrRcfConfiguration baseObject)
        {

            SelectedBrand = baseObject.SelectedBrand;
            SelectedModel = baseObject.SelectedModel;
            TempRegisters = baseObject.TempRegisters;
            TempScale = baseObject.TempScale;
            ConversionF = baseObject.ConversionF;
            HumiditySensor = baseObject.HumiditySensor;
            AdvancedConf = new RcfAdvancedConf(baseObject.AdvancedConf);
            Status = new RcfSatus(baseObject.Status);
            AcParam = new RcfAcParameters(null);

            rcfFilePath = baseObject.rcfFilePath;
        }

        public IsIrRcfConfiguration(XmlNode gwNode, Version version)
        {
            // Reads the IrConfig child of gwNode; missing attributes fall back to -1 for the
            // selection and 0 for the temperature options.
            XmlNode irConfiguration = gwNode.SelectSingleNode("IrConfig");

            SelectedBrand = XmlUtils.GetAttributeWithDefault(irConfiguration, "SelectedBrand", -1);

            SelectedModel = XmlUtils.GetAttributeWithDefault(irConfiguration, "SelectedModel", -1);

            if(version < new Version("1.1.29.0") && version != new Version("0.0.0.0"))
            {
                if (SelectedBrand == 0 && SelectedModel != -1 && SelectedModel < 119)
                {
                    SelectedModel -= 1;
                }

                SelectedBrand = JalvirixIr.GetPublicIdFromOldIndex(SelectedBrand);
            }

            TempRegisters = (IrAcTempRegister)XmlUtils.GetAttributeWithDefault(irConfiguration, "TempRegisters", 0);

            TempScale = (IrAcTempScale)XmlUtils.GetAttributeWithDefault(irConfiguration, "TempScale", 0);

            ConversionF = (IrAcConversionF)XmlUtils.GetAttributeWithDefault(irConfiguration, "ConversionF", 0);

            HumiditySensor = (IrAcHumitySensor)XmlUtils.GetAttributeWithDefault(irConfiguration, "HumiditySensor", 0);

            // AcParam, AdvancedConf and Status each read their own part of the same IrConfig node.
            AcParam = new RcfAcParameters(irConfiguration);

            AdvancedConf = new RcfAdvancedConf(irConfiguration);

            Status = new RcfSatus(irConfiguration);
        }

        /// <summary>
        /// Writes the attributes the XML constructor reads, with enums as integers, and lets
        /// AcParam, AdvancedConf and Status append their children; rcfFilePath is not saved.
        /// </summary>
        internal XmlNode ToXml(XmlDocument xDoc)
        {
            XmlElement irConfiguration = xDoc.CreateElement("IrConfig");

            irConfiguration.SetAttribute("SelectedBrand", SelectedBrand.ToString());
            irConfiguration.SetAttribute("SelectedModel", SelectedModel.ToString());
            irConfiguration.SetAttribute("TempRegisters", ((int)TempRegisters).ToString());
            irConfiguration.SetAttribute("TempScale", ((int)TempScale).ToString());
            irConfiguration.SetAttribute("ConversionF", ((int)ConversionF).ToString());
            irConfiguration.SetAttribute("HumiditySensor", ((int)HumiditySensor).ToString());
            AcParam.ToXml(ref irConfiguration, xDoc);
            AdvancedConf.ToXml(ref irConfiguration, xDoc);
            Status.ToXml(ref irConfiguration, xDoc);

            return irConfiguration;
        }

        /// <summary>
        /// forceUpdateSignals is true exactly when brand or model changed, and then the result is
        /// false without comparing the rest. Otherwise equality covers the temperature options,
        /// AdvancedConf and Status; AcParam is not compared.
        /// </summary>
        internal bool IsEqual(IsIrRcfConfiguration newCfg, out bool forceUpdateSignals)
        {
            forceUpdateSignals = (SelectedBrand != newCfg.SelectedBrand || SelectedModel != newCfg.SelectedModel);

           return !forceUpdateSignals && (SelectedBrand == newCfg.SelectedBrand && SelectedModel == newCfg.SelectedModel && TempRegisters == newCfg.TempRegisters && TempScale == newCfg.TempScale && ConversionF == newCfg.ConversionF && HumiditySensor == newCfg.HumiditySensor && AdvancedConf.IsEqual(newCfg.AdvancedConf) && Status.IsEqual(newCfg.Status));
        }

        /// <summary>
        /// Brand name for the selection, or '-' when nothing is selected or the id is not in
        /// brands.
        /// </summary>
        internal string GetSelectedBrandText(List<IrBrand> brands)
        {
            return SelectedBrand != -1 ? brands.Exists(x => x.Id == SelectedBrand) ? brands.Find(x => x.Id == SelectedBrand).Name : "-" : "-";
        }

        /// <summary>
        /// SelectedModel is matched against RcfPublicId within the selected brand, not used as a
        /// list index; the result is '-' if either id is -1 or there is no match.
        /// </summary>
        internal string GetSelectedModelText(List<IrBrand> brands)
        {
            return SelectedBrand != -1 && SelectedModel != -1 ? brands.Exists(x => x.Id == SelectedBrand) && brands.Find(x => x.Id == SelectedBrand).Models.Exists(y => y.RcfPublicId == SelectedModel) ? brands.Find(x => x.Id == SelectedBrand).Models.Find(y => y.RcfPublicId == SelectedModel).Name : "-" : "-";
        }

        /// <summary>
        /// Fails with cbor null when SetPoint is outside 16..31 inclusive, so 15 or 32 is rejected.
        /// When brands is given, the selected brand and model must both be found, or it also fails.
        /// </summary>
        internal bool GetConfigFile(out CBORObject cbor, List<IrBrand> brands)
        {
            if(Status.SetPoint < 16 || Status.SetPoint > 31)
            {
                cbor = null;
                return false;
            }

            if (brands != null)
            {

                int rcfPubId;

                if (brands.Exists(x => x.Id == SelectedBrand) && brands.Find(x => x.Id == SelectedBrand).Models.Exists(y => y.RcfPublicId == SelectedModel))
                {
                    // The match compares RcfPublicId with SelectedModel, so this value always
                    // equals SelectedModel.
                    rcfPubId = brands.Find(x => x.Id == SelectedBrand).Models.Find(y => y.RcfPublicId == SelectedModel).RcfPublicId;
                }
                else
                {
                    cbor = null;
                    return false;
                }

                // Outer map: key 0 holds 5 and key 1 the status map. Keys 0x50000 to 0x50007 carry
                // reset as 1 or 0, on/off, mode, fan speed, up-down and left-right vanes, set
                // point and RCF id. For example, Reset false and SetPoint 23 give 0x50000: 0 and
                // 0x50006: 23.
                cbor = CBORObject.NewMap()
                .Add(0, 5)
                .Add(1, CBORObject.NewMap()
                    .Add(0x50000, Status.Reset ? 1 : 0)
                    .Add(0x50001, (int)Status.OnOff)
                    .Add(0x50002, (int)Status.Mode)
                    .Add(0x50003, (int)Status.FanSpeed)
                    .Add(0x50004, JalvirixIr.GetVanesValueToConfigFile(Status.VanesUD))
                    .Add(0x50005, JalvirixIr.GetVanesValueToConfigFile(Status.VanesLR))
                    .Add(0x50006, Status.SetPoint)
                    .Add(0x50007, rcfPubId)
                    );
            }
            else
            {
                // Without a brand list the same map is built, but key 0x50007 is left out and no
                // selection check is made.
                cbor = CBORObject.NewMap()
                .Add(0, 5)
                .Add(1, CBORObject.NewMap()
                    .Add(0x50000, Status.Reset ? 1 : 0)
                    .Add(0x50001, (int)Status.OnOff)
                    .Add(0x50002, (int)Status.Mode)
                    .Add(0x50003, (int)Status.FanSpeed)
                    .Add(0x50004, JalvirixIr.GetVanesValueToConfigFile(Status.VanesUD))
                    .Add(0x50005, JalvirixIr.GetVanesValueToConfigFile(Status.VanesLR))
                    .Add(0x50006, Status.SetPoint)
                    );
            }

            return true;
        }

        internal bool GetRcfFileBytes(out byte[] rcfFile)
        {
            // Only checks that a path is set; exceptions from File.ReadAllBytes, such as for a
            // missing file, reach the caller.
            if (!string.IsNullOrEmpty(rcfFilePath))
            {
                rcfFile = File.ReadAllBytes(rcfFilePath);
                return true;
            }

            rcfFile = null;
            return false;
        }

        /// <summary>
        /// Call after the selection or the brand list changes; GetRcfFileBytes depends on the path
        /// set here.
        /// </summary>
        internal void UpdateRcfPath(List<IrBrand> brands)
        {
            if(SelectedBrand == -1 || SelectedModel == -1)
            {
                rcfFilePath = null;
                return;
            }

            try
            {
                if (brands.Exists(x => x.Id == SelectedBrand) && brands.Find(x => x.Id == SelectedBrand).Models.Exists(y => y.RcfPublicId == SelectedModel))
                {
                    // Takes IrModel.RcfPath, which is null when the catalogue had no file for that
                    // id when the model was built.
                    rcfFilePath = brands.Find(x => x.Id == SelectedBrand).Models.Find(y => y.RcfPublicId == SelectedModel).RcfPath;
                }
                else
                {
                    rcfFilePath = null;
                }

            }
            catch (Exception ex)
            {
                // After an exception, such as from a null brands list, the error is logged and the
                // previous rcfFilePath stays.
                SessionLog.WriteError("Unable to update the rcfPath", ex);
            }
        }
    }

    /// <summary>
    /// Catalogue entry for one brand type; RcfPublicId is the id that the configuration stores as
    /// SelectedModel.
    /// </summary>
    public class IrModel
    {
        public string Name { get; set; }
        public Dictionary<int,int> Uuids { get; set; }
        public int RcfPublicId { get; set; }
        public string RcfPath { get; set; }

        public IrModel(){ }

        public IrModel(API.TypesApiModel model, int rcfPublicId, string rcfCataloguePath){
            Name = model.Name;
            // RcfPublicId must be set before GetRcfFileUrl runs, because that method builds the
            // file name from it.
            RcfPublicId = rcfPublicId;
            RcfPath = GetRcfFileUrl(rcfCataloguePath);
            RcfPublicId = rcfPublicId;
            PopulateUuidsDict(model.Uids);
        }

        /// <summary>
        /// Copies the UUID list into a PublicId-to-Value map; a repeated PublicId makes
        /// Dictionary.Add throw ArgumentException, and a null list also throws.
        /// </summary>
        private void PopulateUuidsDict(IList<API.UuidApiModel> uids){
            Uuids = new Dictionary<int,int>();
            foreach (var item in uids){
                Uuids.Add(item.PublicId, item.Value);
            }
        }

        public byte[] GetRcfFile(){
            return null;
        }

        /// <summary>
        /// Builds catalogue\RCF_id.jsonx with a backslash separator, so catalogue 'rcf' and id 12
        /// give rcf\RCF_12.jsonx; returns null if no such file exists at call time.
        /// </summary>
        public string GetRcfFileUrl(string rcfCatalogue){

            if(File.Exists($@"{rcfCatalogue}\RCF_{RcfPublicId.ToString()}.jsonx"))
            {
                return $@"{rcfCatalogue}\RCF_{RcfPublicId.ToString()}.jsonx";
            }

            return null;
        }
        public override string ToString() {
            return Name;
        }
    }

    /// <summary>
    /// AC status saved as an AcStatus element and sent in the CBOR map: reset flag, power, mode,
    /// integer set point, fan speed and both vane directions.
    /// </summary>
    public class RcfSatus
    {
        public bool Reset { get; set; }
        public StatusOnOff OnOff { get; set; }
        public StatusMode Mode { get; set; }
        public int SetPoint { get; set; }
        public StatusFanspeed FanSpeed { get; set; }
        public StatusVanes VanesUD { get; set; }
        public StatusVanes VanesLR { get; set; }

        /// <summary>
        /// Defaults: no reset, OFF, COOL, FAN1, both vanes AUTO and set point 23.
        /// </summary>
        public RcfSatus()
        {
            Reset = false;
            OnOff = StatusOnOff.OFF;
            Mode = StatusMode.COOL;
            FanSpeed = StatusFanspeed.FAN1;
            VanesLR = StatusVanes.AUTO;
            VanesUD = StatusVanes.AUTO;
            SetPoint = 23;
        }

        public RcfSatus(RcfSatus baseObject)
        {
            Reset = baseObject.Reset;
            OnOff = baseObject.OnOff;
            Mode = baseObject.Mode;
            SetPoint = baseObject.SetPoint;
            FanSpeed = baseObject.FanSpeed;
            VanesUD = baseObject.VanesUD;
            VanesLR = baseObject.VanesLR;
        }

        public RcfSatus(XmlNode mbsNode)
        {
            // Reads the AcStatus child of mbsNode, using false, 0, 4, 23, 1, 0 and 0 for missing
            // reset, on/off, mode, set point, fan speed and vane attributes; a null mbsNode gives
            // the parameterless constructor's values.
            if (mbsNode != null)
            {
                XmlNode acStatu = mbsNode.SelectSingleNode("AcStatus");

                Reset = XmlUtils.GetAttributeWithDefault(acStatu, "Reset", false);
                OnOff = (StatusOnOff)XmlUtils.GetAttributeWithDefault(acStatu, "OnOff", 0);
                Mode = (StatusMode)XmlUtils.GetAttributeWithDefault(acStatu, "Mode", 4);
                SetPoint = XmlUtils.GetAttributeWithDefault(acStatu, "SetPoint", 23);
                FanSpeed = (StatusFanspeed)XmlUtils.GetAttributeWithDefault(acStatu, "FanSpeed", 1);
                VanesUD = (StatusVanes)XmlUtils.GetAttributeWithDefault(acStatu, "VanesUD", 0);
                VanesLR = (StatusVanes)XmlUtils.GetAttributeWithDefault(acStatu, "VanesLR", 0);
            }
            else
            {
                Reset = false;
                OnOff = StatusOnOff.OFF;
                Mode = StatusMode.COOL;
                FanSpeed = StatusFanspeed.FAN1;
                VanesLR = StatusVanes.AUTO;
                VanesUD = StatusVanes.AUTO;
                SetPoint = 23;
            }
        }

        /// <summary>
        /// Enums are written as integers and Reset as bool.ToString() text ('True' or 'False'); the
        /// element is appended to configNode.
        /// </summary>
        internal void ToXml(ref XmlElement configNode, XmlDocument xDoc)
        {
            XmlElement acStatu = xDoc.CreateElement("AcStatus");
            acStatu.SetAttribute("Reset", Reset.ToString());
            acStatu.SetAttribute("OnOff", ((int)OnOff).ToString());
            acStatu.SetAttribute("Mode", ((int)Mode).ToString());
            acStatu.SetAttribute("SetPoint", SetPoint.ToString());
            acStatu.SetAttribute("FanSpeed", ((int)FanSpeed).ToString());
            acStatu.SetAttribute("VanesUD", ((int)VanesUD).ToString());
            acStatu.SetAttribute("VanesLR", ((int)VanesLR).ToString());

            configNode.AppendChild(acStatu);
        }

        /// <summary>
        /// Field-by-field comparison of all seven status values.
        /// </summary>
        internal bool IsEqual(RcfSatus newCfg)
        {
            return Reset == newCfg.Reset && OnOff == newCfg.OnOff && Mode == newCfg.Mode && SetPoint == newCfg.SetPoint && FanSpeed == newCfg.FanSpeed && VanesUD == newCfg.VanesUD && VanesLR == newCfg.VanesLR;
        }
    }
}
