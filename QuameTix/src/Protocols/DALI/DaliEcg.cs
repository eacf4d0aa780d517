/*
 * Models one DALI control gear entry: it is built from an XML node layered over a default entry,
 * updated from hex-encoded group and scene replies, and rendered as a row of the discovery grid.
 * The XML constructor copies the default through CopyFrom and reads the core attributes. It then
 * runs the section parsers for scenes, LED, fluorescent, emergency, colour and additional types in
 * that order, so the additional-type step sees Type after any COLOUR-to-OTHER downgrade.
 * UpdateECGConfigWithGroup replaces Groups and UpdateECGConfigWithScene appends to Scenes. Scene
 * levels are converted to percent according to DimmingCurve, and colour scenes are decoded
 * according to ColourType, so both fields should be set before scene replies are applied.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.External.ECG;
using QuameTix.Protocols.DALI.External.Inputs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.DALI {
    public class DaliEcg {
        public int Index { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; }
        public DaliTypeEcg Type { get; set; }
        /// <summary>
        /// Keys are the values returned by GetEcgTypeXblValue for each candidate extra type, and
        /// each value says whether that type is enabled; GetDiscoverRow lists only the enabled
        /// ones.
        /// </summary>
        public Dictionary<int, bool> AdditionalTypes { get; set; }
        /// <summary>
        /// A value of -1 makes GetDiscoverRow show read-only "-" cells instead of the Get, Set and
        /// wink/identify buttons.
        /// </summary>
        public int ShortAddress { get; set; }
        public double MinLevel { get; set; }
        public double MaxLevel { get; set; }
        public bool PowerDisabled { get; set; }
        public double PowerLevel { get; set; }
        public bool FailDisabled { get; set; }
        public double FailLevel { get; set; }
        public DaliEcgFadeRate FadeRate { get; set; }
        public DaliEcgFadeTime FadeTime { get; set; }
        public DaliPortType PortType { get; set; }
        public double PhysicalMin { get; set; }

        //AUX data fluorescent
        public int BurnInTime { get; set; }

        public bool AutoBurnIn { get; set; }

        //AUX data Emergency
        public int ProlongMinutes { get; set; } //Minutes

        public int WeeksDurationTest { get; set; } //Weeks
        public int DaysFunctionTest { get; set; } //Days
        public int ToutExecutionTest { get; set; } //Hours

        public bool TestAvailable { get; set; }
        public bool EmgLevelAvailable { get; set; }
        public double EmgLevel { get; set; }
        public double MinEmgLevel { get; set; }
        public double MaxEmgLevel { get; set; }

        //AUX data LED
        public DALIDimmingCurve DimmingCurve { get; set; }

        public int FastFadeTime { get; set; } //Seconds
        public int MinFastFadeTime { get; set; } //Seconds

        //AUX data Colour
        public DaliTypeColor ColourType { get; set; }

        public List<DaliTypeColor> SupportedColorTypes { get; set; }
        public string PowerOnColour { get; set; }
        public int PowerOnColourWhite { get; set; }
        public int PowerOnColourInt { get; set; }
        public int SystemFailColourInt { get; set; }
        public int MinColourRangeInt { get; set; }
        public int MaxColourRangeInt { get; set; }
        public string SystemFailColour { get; set; }
        public int SystemFailColourWhite { get; set; }

        public bool ColourBehaviourKeepLastValue { get; set; }
        public bool ColourBehaviourPowerOnColour { get; set; }
        public bool ColourTransactionsActive { get; set; }

        //Ecg Assignments
        public List<int> Groups { get; set; }

        public List<DaliScene> Scenes { get; set; }
        /// <summary>
        /// When true, GetDiscoverRow paints the row's text cells light gray; the XML constructor
        /// reads it with a default of False.
        /// </summary>
        public bool ModifiedToSend { get; set; }

        /// <summary>
        /// CopyFrom does not assign this, so objects built by the copy constructor start with
        /// false.
        /// </summary>
        public bool IsSetted { get; set; }

        /// <summary>
        /// LoadAdditionalTypes runs before Type is assigned, so its switch sees Type's default
        /// value; assigning Type later does not rebuild AdditionalTypes.
        /// </summary>
        public DaliEcg() {
            Groups = new List<int>();
            Scenes = new List<DaliScene>();
            LoadAdditionalTypes();
            SupportedColorTypes = new List<DaliTypeColor>();
        }

        /// <summary>
        /// Replaces AdditionalTypes with a fresh map in which every slot is disabled. EMERGENCY
        /// gear gets COLOUR, LED and FLUORESCENT slots, and COLOUR gear gets LED and FLUORESCENT.
        /// Every type, including these two, then gets ENERGY_REPORT and DIAGNOSTIC. Example: a
        /// COLOUR entry ends with four keys, and any other non-emergency type ends with two.
        /// </summary>
        private void LoadAdditionalTypes() {
            AdditionalTypes = new Dictionary<int, bool>();
            switch (Type) {
                case DaliTypeEcg.EMERGENCY:
                    AdditionalTypes.Add(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.COLOUR), false);
                    AdditionalTypes.Add(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.LED), false);
                    AdditionalTypes.Add(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.FLUORESCENT), false);
                    break;
                case DaliTypeEcg.COLOUR:
                    AdditionalTypes.Add(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.LED), false);
                    AdditionalTypes.Add(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.FLUORESCENT), false);
                    break;
            }

            AdditionalTypes.Add(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.ENERGY_REPORT), false);
            AdditionalTypes.Add(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.DIAGNOSTIC), false);
        }

        /// <summary>
        /// Everything comes from CopyFrom, so baseObject's Scenes, AdditionalTypes and
        /// SupportedColorTypes must be non-null or the foreach loops there throw.
        /// </summary>
        public DaliEcg(DaliEcg baseObject) {
            CopyFrom(baseObject);
        }

        /// <summary>
        /// With a null defaultEcg none of the core attributes on ecgNode are read. Only the three
        /// collections are created, so Index, Type, ShortAddress and the levels keep their default
        /// values before the section parsers run.
        /// </summary>
        public DaliEcg(XmlNode ecgNode, DaliEcg defaultEcg, bool enabledRtFeatures = false) {
            bool indicateColourToConvert = false;

            if (defaultEcg == null) {
                Groups = new List<int>();
                Scenes = new List<DaliScene>();
                AdditionalTypes = new Dictionary<int, bool>();
            } else {
                CopyFrom(defaultEcg);
                // Fixing en-US makes '.' the decimal separator, so a level stored as 50.5 parses
                // the same whatever the machine culture is.
                var culture = new CultureInfo("en-US");

                // These attributes are required: a missing one makes Attributes[...] null, and
                // reading .Value throws NullReferenceException. Only Port and ModifiedToSend fall
                // back to defaults.
                Index = Convert.ToInt32(ecgNode.Attributes["Index"].Value);
                Description = ecgNode.Attributes["Description"].Value;
                Type = (DaliTypeEcg)Convert.ToInt32(ecgNode.Attributes["Type"].Value);

                // Without the RT features, colour gear becomes OTHER. The flag later makes
                // ParseAdditionalTypes rebuild the map for OTHER, which leaves only the
                // ENERGY_REPORT and DIAGNOSTIC slots, instead of reading the saved entries.
                if (!enabledRtFeatures && Type == DaliTypeEcg.COLOUR) {
                    indicateColourToConvert = true;
                    Type = DaliTypeEcg.OTHER;
                }

                PortType = (DaliPortType)Convert.ToInt32(XmlUtils.GetAttributeWithDefault(ecgNode, "Port", "0"));
                ShortAddress = Convert.ToInt32(ecgNode.Attributes["ShortAddress"].Value);
                // Replaces the list shared with defaultEcg by CopyFrom with a newly parsed one.
                Groups = JalvirixDali.GetGroupsFromString(ecgNode.Attributes["Groups"].Value.ToString());
                MinLevel = Convert.ToDouble(ecgNode.Attributes["MinLevel"].Value, culture);
                MaxLevel = Convert.ToDouble(ecgNode.Attributes["MaxLevel"].Value, culture);
                PowerDisabled = Convert.ToBoolean(ecgNode.Attributes["PowerDisabled"].Value);
                PowerLevel = Convert.ToDouble(ecgNode.Attributes["PowerLevel"].Value, culture);
                FailDisabled = Convert.ToBoolean(ecgNode.Attributes["FailDisabled"].Value);
                FailLevel = Convert.ToDouble(ecgNode.Attributes["FailLevel"].Value, culture);
                PhysicalMin = Convert.ToDouble(ecgNode.Attributes["PhysicalMin"].Value, culture);
                FadeRate = (DaliEcgFadeRate)Convert.ToInt32(ecgNode.Attributes["FadeRate"].Value);
                FadeTime = (DaliEcgFadeTime)Convert.ToInt32(ecgNode.Attributes["FadeTime"].Value);
                Enabled = Convert.ToBoolean(ecgNode.Attributes["Enabled"].Value);

                ModifiedToSend = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(ecgNode, "ModifiedToSend", "False"));
            }

            // Scenes and AdditionalTypes already hold the entries copied from defaultEcg, so the
            // parsers below append to them. Apart from the colour parser, each section parser
            // leaves the copied values untouched when its child node is absent.
            // ParseAdditionalTypes must stay last so that it sees Type after any downgrade.
            ParseScenesFromXML(ecgNode);
            ParseLedConfigXML(ecgNode);
            ParseFluorescentConfigXML(ecgNode);
            ParseEmgConfigXML(ecgNode);
            ParseColourConfigXML(ecgNode);
            ParseAdditionalTypes(ecgNode, indicateColourToConvert);
        }

        /// <summary>
        /// Cells are added in a fixed order: description, short address, type, additional types,
        /// Get, Set, wink/identify, then progress. The additional-types cell is added only when
        /// AdditionalTypes is non-null; otherwise the row has one cell fewer and the later cells
        /// shift one column left.
        /// </summary>
        internal DataGridViewRow GetDiscoverRow(bool legacyWink) {
            var newRow = new DataGridViewRow();
            DataGridViewCell newCell = new DataGridViewTextBoxCell();
            DataGridViewCell newButtonCell;
            var prog_cell = new DataGridViewProgressCell();

            Color backgroundColor;
            // Only the text cells take this colour; the button and progress cells keep their
            // default style.
            if (ModifiedToSend) {
                backgroundColor = Color.LightGray;
            } else {
                backgroundColor = Color.White;
            }

            newCell.Value = Description;
            newCell.Style.BackColor = backgroundColor;
            newRow.Cells.Add(newCell);

            newCell = new DataGridViewTextBoxCell();
            newCell.Value = JalvirixDali.GetStringFromShortAddress(ShortAddress);
            newCell.Style.BackColor = backgroundColor;
            newRow.Cells.Add(newCell);

            newCell = new DataGridViewTextBoxCell();
            newCell.Value = JalvirixDali.GetStringFromECGType(Type);
            newCell.Style.BackColor = backgroundColor;
            newRow.Cells.Add(newCell);

            if (AdditionalTypes != null) {
                newCell = new DataGridViewTextBoxCell();
                newCell.Style.BackColor = backgroundColor;
                var selectedAdditionalTypes = new List<string>();
                // Each enabled key is mapped back to a type and then to its display name. Example:
                // two enabled entries give their two names joined by ", ", and none gives "-".
                foreach (var item in AdditionalTypes) {
                    if (item.Value) {
                        selectedAdditionalTypes.Add(JalvirixDali.GetStringFromECGType(JalvirixDali.GetEcgTypeValueFromNumberReceived(item.Key)));
                    }
                }

                if (selectedAdditionalTypes.Count == 0) {
                    newCell.Value = "-";
                } else {
                    newCell.Value = string.Join(", ", selectedAdditionalTypes);
                }

                newRow.Cells.Add(newCell);
            }

            // The three action columns are checked separately but follow one rule: with
            // ShortAddress -1 each becomes a read-only "-" text cell, otherwise a button.
            if (ShortAddress == -1) {
                newCell = new DataGridViewTextBoxCell();
                newCell.Value = "-";
                newCell.Style.BackColor = backgroundColor;
                newRow.Cells.Add(newCell);
                newCell.ReadOnly = true;
            } else {
                newButtonCell = new DataGridViewButtonCell();
                newButtonCell.Value = "Get";
                newButtonCell.ToolTipText = Properties.Resources.tooltip_dl_b_cellGet;
                newRow.Cells.Add(newButtonCell);
            }

            if (ShortAddress == -1) {
                newCell = new DataGridViewTextBoxCell();
                newCell.Value = "-";
                newCell.Style.BackColor = backgroundColor;
                newRow.Cells.Add(newCell);
                newCell.ReadOnly = true;
            } else {
                newButtonCell = new DataGridViewButtonCell();
                newButtonCell.Value = "Set";
                newButtonCell.ToolTipText = Properties.Resources.tooltip_dl_b_cellSet;
                newRow.Cells.Add(newButtonCell);
            }

            if (ShortAddress == -1) {
                newCell = new DataGridViewTextBoxCell();
                newCell.Value = "-";
                newCell.Style.BackColor = backgroundColor;
                newRow.Cells.Add(newCell);
                newCell.ReadOnly = true;
            } else {
                newButtonCell = new DataGridViewButtonCell();
                // legacyWink only chooses the button text; the tooltip is the same either way.
                if (legacyWink) {
                    newButtonCell.Value = External.ECG.Resources.cell_wink;
                } else {
                    newButtonCell.Value = External.Inputs.Resources.cell_identify;
                }

                newButtonCell.ToolTipText = Properties.Resources.tooltip_dl_b_cellWink;
                newRow.Cells.Add(newButtonCell);
            }

            // The progress cell always starts empty, at 0.
            prog_cell.ProgressBarStyle = ProgressBarStyle.Continuous;
            prog_cell.Value = 0;
            newRow.Cells.Add(prog_cell);

            return newRow;
        }

        /// <summary>
        /// TypeUtils.ParseParameter extracts a hex group mask, and Groups is replaced by the groups
        /// whose bits are set. On any parse failure the raw string is logged, Groups keeps its old
        /// list because the assignment never happens, and false is returned.
        /// </summary>
        internal bool UpdateECGConfigWithGroup(string paramString) {
            try {
                var groupsMaskString = TypeUtils.ParseParameter(paramString);
                Groups = this.GetGroupsFromMask(groupsMaskString);
                return true;
            } catch (Exception ex) {
                SessionLog.WriteError(paramString, ex);
                return false;
            }
        }

        /// <summary>
        /// Decodes one scene reply and appends at most one DaliScene. An existing scene with the
        /// same Index is not replaced, so applying the same reply twice leaves two entries.
        /// </summary>
        internal bool UpdateECGConfigWithScene(string sceneString) {
            try {
                bool increase = false;

                // The scene number is the hex text from the second character up to the first '['.
                // Example: characters "0A" there give scene 10. If '[' is missing, IndexOf returns
                // -1, Substring gets a length of -2 and throws, and the catch below logs it.
                var sceneNumber = Convert.ToInt32(sceneString.Substring(1, sceneString.IndexOf("[") - 1), 16);

                if (Type != DaliTypeEcg.COLOUR) {
                    var sceneValue = TypeUtils.ParseParameter(sceneString);

                    // A raw level of FF (255) adds no scene; any other hex value is converted to a
                    // whole percent.
                    if (sceneValue != "FF") {
                        increase = false;
                        var newScene = new DaliScene();
                        newScene.Index = sceneNumber;
                        // Logarithmic gear passes the ranges 0–100 and 0–254 to
                        // ApplyLogarithmicScale, while linear gear passes 0–255 and 0–100 to
                        // EvaluateScaleFunction. Math.Round uses banker's rounding, so an exact
                        // 50.5 becomes 50.
                        if (DimmingCurve == DALIDimmingCurve.LOGARITHMIC) {
                            newScene.PercentValue = (int)Math.Round(JalvirixMath.ApplyLogarithmicScale(Convert.ToInt32(sceneValue, 16), 0, 100, 0, 254, ref increase, true));
                        } else {
                            newScene.PercentValue = (int)Math.Round(JalvirixMath.EvaluateScaleFunction(Convert.ToInt32(sceneValue, 16), 0, 255, 0, 100, ref increase));
                        }

                        Scenes.Add(newScene);
                    }
                } else {
                    // Colour replies are either "level,colour" or a level alone; any other field
                    // count adds nothing.
                    var data = TypeUtils.ParseParameter(sceneString).Split(',');

                    if (data.Length == 2) {
                        if (data[0] != "FF") {
                            var newScene = new DaliScene();
                            newScene.Index = sceneNumber;
                            if (DimmingCurve == DALIDimmingCurve.LOGARITHMIC) {
                                newScene.PercentValue = (int)Math.Round(JalvirixMath.ApplyLogarithmicScale(Convert.ToInt32(data[0], 16), 0, 100, 0, 254, ref increase, true));
                            } else {
                                newScene.PercentValue = (int)Math.Round(JalvirixMath.EvaluateScaleFunction(Convert.ToInt32(data[0], 16), 0, 255, 0, 100, ref increase));
                            }

                            // FFFFFFFF in the colour field marks a level-only scene and leaves
                            // every colour property unset.
                            newScene.OnlyLevel = data[1] == "FFFFFFFF";

                            if (data[1] != "FFFFFFFF") {
                                // ColourType picks the decoding. Tuneable white yields a colour
                                // temperature, RGBW yields RGB plus a white channel scaled from
                                // 0–255 to percent, and any other type yields RGB only.
                                if (ColourType == DaliTypeColor.TUNEABLE_WHITE) {
                                    newScene.ColorTemp = JalvirixDali.ConvertHexToColorTemp(data[1]);
                                } else if (ColourType == DaliTypeColor.RGBW) {
                                    newScene.ColorRGB = JalvirixDali.ConvertHexToRgb(data[1]);
                                    newScene.ColorWhite = (int)Math.Round(JalvirixMath.EvaluateScaleFunction(JalvirixDali.ConvertHexToWhite(data[1]), 0, 255, 0, 100, ref increase));
                                } else {
                                    newScene.ColorRGB = JalvirixDali.ConvertHexToRgb(data[1]);
                                }
                            }

                            Scenes.Add(newScene);
                        }
                    } else if (data.Length == 1 && data[0] != "FF") {
                        //Solo Lvl
                        increase = false;
                        // A single field is a level-only scene. It follows the same FF skip and
                        // the same curve choice as the other branches.
                        var newScene = new DaliScene();
                        newScene.Index = sceneNumber;
                        newScene.OnlyLevel = true;
                        if (DimmingCurve == DALIDimmingCurve.LOGARITHMIC) {
                            newScene.PercentValue = (int)Math.Round(JalvirixMath.ApplyLogarithmicScale(Convert.ToInt32(data[0], 16), 0, 100, 0, 254, ref increase, true));
                        } else {
                            newScene.PercentValue = (int)Math.Round(JalvirixMath.EvaluateScaleFunction(Convert.ToInt32(data[0], 16), 0, 255, 0, 100, ref increase));
                        }

                        Scenes.Add(newScene);
                    }
                }

                return true;
            } catch (Exception ex) {
                SessionLog.WriteError("Unable to UpdateECGConfigWithScene: ", ex);
                return true;
            }
        }

        /// <summary>
        /// Scenes, AdditionalTypes and SupportedColorTypes get new containers, with a new DaliScene
        /// built from each source scene. Groups, however, is assigned by reference, so both objects
        /// share one list until either replaces it. IsSetted is not copied, and all three source
        /// collections must be non-null.
        /// </summary>
        public void CopyFrom(DaliEcg baseObject) {
            Scenes = new List<DaliScene>();
            foreach (var tempScene in baseObject.Scenes) {
                Scenes.Add(new DaliScene(tempScene));
            }

            ShortAddress = baseObject.ShortAddress;
            AutoBurnIn = baseObject.AutoBurnIn;
            BurnInTime = baseObject.BurnInTime;
            DaysFunctionTest = baseObject.DaysFunctionTest;
            Description = baseObject.Description;
            DimmingCurve = baseObject.DimmingCurve;
            EmgLevel = baseObject.EmgLevel;
            EmgLevelAvailable = baseObject.EmgLevelAvailable;
            Enabled = baseObject.Enabled;
            FadeRate = baseObject.FadeRate;
            FadeTime = baseObject.FadeTime;
            FastFadeTime = baseObject.FastFadeTime;
            FailDisabled = baseObject.FailDisabled;
            FailLevel = baseObject.FailLevel;
            Groups = baseObject.Groups;
            Index = baseObject.Index;
            MaxEmgLevel = baseObject.MaxEmgLevel;
            MaxLevel = baseObject.MaxLevel;
            MinEmgLevel = baseObject.MinEmgLevel;
            MinFastFadeTime = baseObject.MinFastFadeTime;
            MinLevel = baseObject.MinLevel;
            PhysicalMin = baseObject.PhysicalMin;
            PortType = baseObject.PortType;
            PowerDisabled = baseObject.PowerDisabled;
            PowerLevel = baseObject.PowerLevel;
            ProlongMinutes = baseObject.ProlongMinutes;
            TestAvailable = baseObject.TestAvailable;
            ToutExecutionTest = baseObject.ToutExecutionTest;
            Type = baseObject.Type;
            ColourType = baseObject.ColourType;
            PowerOnColour = baseObject.PowerOnColour;
            PowerOnColourWhite = baseObject.PowerOnColourWhite;
            PowerOnColourInt = baseObject.PowerOnColourInt;
            SystemFailColourInt = baseObject.SystemFailColourInt;
            MinColourRangeInt = baseObject.MinColourRangeInt;
            MaxColourRangeInt = baseObject.MaxColourRangeInt;
            SystemFailColour = baseObject.SystemFailColour;
            SystemFailColourWhite = baseObject.SystemFailColourWhite;
            ColourBehaviourKeepLastValue = baseObject.ColourBehaviourKeepLastValue;
            ColourBehaviourPowerOnColour = baseObject.ColourBehaviourPowerOnColour;
            ColourTransactionsActive = baseObject.ColourTransactionsActive;
            WeeksDurationTest = baseObject.WeeksDurationTest;
            ModifiedToSend = baseObject.ModifiedToSend;
            AdditionalTypes = new Dictionary<int, bool>();
            foreach (var item in baseObject.AdditionalTypes) {
                AdditionalTypes.Add(item.Key, item.Value);
            }

            SupportedColorTypes = new List<DaliTypeColor>();
            foreach (var item in baseObject.SupportedColorTypes) {
                SupportedColorTypes.Add(item);
            }
        }

        /// <summary>
        /// Acts only when an EmergencyLight child exists. All of its attributes are then required,
        /// and doubles use en-US. The EmergencyLevelEnabled attribute feeds EmgLevelAvailable.
        /// </summary>
        private void ParseEmgConfigXML(XmlNode ecgNode) {
            if (ecgNode.SelectSingleNode("EmergencyLight") != null) {
                var typeEmrgencyNode = ecgNode.SelectSingleNode("EmergencyLight");
                var culture = new CultureInfo("en-US");
                ProlongMinutes = Convert.ToInt32(typeEmrgencyNode.Attributes["ProlongMinutes"].Value);
                ToutExecutionTest = Convert.ToInt32(typeEmrgencyNode.Attributes["ToutExecutionTest"].Value);
                TestAvailable = Convert.ToBoolean(typeEmrgencyNode.Attributes["TestAvailable"].Value);
                WeeksDurationTest = Convert.ToInt32(typeEmrgencyNode.Attributes["WeeksDurationTest"].Value);
                DaysFunctionTest = Convert.ToInt32(typeEmrgencyNode.Attributes["DaysFunctionTest"].Value);
                EmgLevelAvailable = Convert.ToBoolean(typeEmrgencyNode.Attributes["EmergencyLevelEnabled"].Value);
                EmgLevel = Convert.ToDouble(typeEmrgencyNode.Attributes["EmergencyLevel"].Value, culture);
                MinEmgLevel = Convert.ToDouble(typeEmrgencyNode.Attributes["MinEmergencyLevel"].Value, culture);
                MaxEmgLevel = Convert.ToDouble(typeEmrgencyNode.Attributes["MaxEmergencyLevel"].Value, culture);
            }
        }

        /// <summary>
        /// Acts only when a Fluorescent child exists, and both of its attributes are then required.
        /// </summary>
        private void ParseFluorescentConfigXML(XmlNode ecgNode) {
            if (ecgNode.SelectSingleNode("Fluorescent") != null) {
                var typeFluorescentNode = ecgNode.SelectSingleNode("Fluorescent");
                BurnInTime = Convert.ToInt32(typeFluorescentNode.Attributes["BurnInTime"].Value);
                AutoBurnIn = Convert.ToBoolean(typeFluorescentNode.Attributes["AutoBurnIn"].Value);
            }
        }

        /// <summary>
        /// Acts only when an LED child exists. The FadeTimeRange attribute is stored as
        /// FastFadeTime, and the DimmingCurve read here decides later level conversion in
        /// UpdateECGConfigWithScene.
        /// </summary>
        private void ParseLedConfigXML(XmlNode ecgNode) {
            if (ecgNode.SelectSingleNode("LED") != null) {
                var typeLedNode = ecgNode.SelectSingleNode("LED");
                DimmingCurve = (DALIDimmingCurve)Convert.ToInt32(typeLedNode.Attributes["DimmingCurve"].Value);
                FastFadeTime = Convert.ToInt32(typeLedNode.Attributes["FadeTimeRange"].Value);
                MinFastFadeTime = Convert.ToInt32(typeLedNode.Attributes["MinFastFadeTime"].Value);
            }
        }

        /// <summary>
        /// Unlike the other section parsers, this assigns every colour field even when no Colour
        /// child exists. Values copied from defaultEcg are therefore overwritten with whatever
        /// GetAttributeWithDefault returns for that node.
        /// </summary>
        private void ParseColourConfigXML(XmlNode ecgNode) {
            var typeColourNode = ecgNode.SelectSingleNode("Colour");
            ColourType = (DaliTypeColor)Convert.ToInt32(XmlUtils.GetAttributeWithDefault(typeColourNode, "ColourType", "0"));

            SupportedColorTypes = new List<DaliTypeColor>();
            var supportedColorTypesString = XmlUtils.GetAttributeWithDefault(typeColourNode, "SupportedColorTypes", "1,2");

            // Empty items, such as those from "1,,2" or a trailing comma, are skipped; a
            // non-numeric item throws FormatException out of the constructor.
            foreach (var item in supportedColorTypesString.Split(',')) {
                if (!string.IsNullOrEmpty(item)) {
                    SupportedColorTypes.Add((DaliTypeColor)Convert.ToInt32(item));
                }
            }

            PowerOnColour = XmlUtils.GetAttributeWithDefault(typeColourNode, "PowerOnColour", "8700FF");
            PowerOnColourWhite = XmlUtils.GetAttributeWithDefault(typeColourNode, "PowerOnColourWhite", 0);
            PowerOnColourInt = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(typeColourNode, "PowerOnColourInt", "3000"));
            SystemFailColourInt = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(typeColourNode, "SystemFailColourint", "3000"));
            MinColourRangeInt = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(typeColourNode, "MinColourRangeInt", "2000"));
            MaxColourRangeInt = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(typeColourNode, "MaxColourRangeInt", "4500"));
            SystemFailColour = XmlUtils.GetAttributeWithDefault(typeColourNode, "SystemFailColour", "8700FF");
            SystemFailColourWhite = XmlUtils.GetAttributeWithDefault(typeColourNode, "SystemFailColourWhite", 0);
            ColourBehaviourKeepLastValue = XmlUtils.GetAttributeWithDefault(typeColourNode, "ColourBehaviourKeepLastValue", true);
            ColourBehaviourPowerOnColour = XmlUtils.GetAttributeWithDefault(typeColourNode, "ColourBehaviourPowerOnColour", false);
            ColourTransactionsActive = XmlUtils.GetAttributeWithDefault(typeColourNode, "ColourTransactionsActive", true);
        }

        /// <summary>
        /// Nothing changes when there is no AdditionalTypes node, even if forced. With the force
        /// flag, the map is rebuilt from the current Type and saved entries are ignored. Otherwise
        /// each AdditionalType child's text becomes a key with EnabledType as its flag, added on
        /// top of the entries copied from defaultEcg; Dictionary.Add throws ArgumentException for a
        /// key already present.
        /// </summary>
        private void ParseAdditionalTypes(XmlNode ecgNode, bool forceGetAdditionalTypes) {
            var additionalTypesNode = (System.Xml.XmlElement)ecgNode.SelectSingleNode("AdditionalTypes");
            if (additionalTypesNode != null) {
                if (forceGetAdditionalTypes) {
                    LoadAdditionalTypes();
                } else {
                    foreach (XmlNode tempNode in additionalTypesNode.SelectNodes("AdditionalType")) {
                        AdditionalTypes.Add(Convert.ToInt32(tempNode.InnerText), XmlUtils.GetAttributeWithDefault(tempNode, "EnabledType", false));
                    }
                }
            }
        }

        /// <summary>
        /// Each Scene child becomes a new DaliScene appended after any scenes copied from
        /// defaultEcg.
        /// </summary>
        private void ParseScenesFromXML(XmlNode ecgNode) {
            var scenesParentNode = (System.Xml.XmlElement)ecgNode.SelectSingleNode("Scenes");
            if (scenesParentNode != null) {
                foreach (XmlNode tempNode in scenesParentNode.SelectNodes("Scene")) {
                    Scenes.Add(new DaliScene(tempNode));
                }
            }
        }

        /// <summary>
        /// Bit i of the hex mask becomes group i. Example: "0005" is 5, binary "101", padded to
        /// "0000000000000101" and reversed to "1010000000000000", giving groups 0 and 2. PadLeft
        /// never truncates, so bits above 15 still produce their numbers, and "0" gives an empty
        /// list.
        /// </summary>
        private List<int> GetGroupsFromMask(string groupsParam) {
            var actualGroups = new List<int>();
            var binaryString = Convert.ToString(Convert.ToInt32(groupsParam, 16), 2).PadLeft(16, '0').ToCharArray();
            Array.Reverse(binaryString);
            var reversedBinaryString = new string(binaryString);

            for (int i = 0; i < reversedBinaryString.Count(); i++) {
                if (reversedBinaryString[i] == '1') {
                    actualGroups.Add(i);
                }
            }

            return actualGroups;
        }
    }
}
