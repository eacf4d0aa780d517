/*
 * Holds the settings for one DALI action (action type, level, scene, dimmer mode and time) and
 * turns them into XML and into numeric command data. An instance comes from default arguments,
 * from a copy of another instance, or from a named child element of an XML node. ToXML writes that
 * same element layout back, so the two can round-trip. GetBytesForIndex and GetValue each choose
 * their output from ActionType, and only the fields that matter for that action are read.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.DALI.External
{
    public class DaliActionConfig
    {

        public DaliActionType ActionType { get; set; }

        public double Level { get; set; }

        public int Scene { get; set; }

        public DaliBiDimmerMode DimmerMode { get; set; }

        public int Time { get; set; }

        /// <summary>
        /// Level is an int parameter stored in a double property, so only whole-number levels can
        /// be set through this constructor.
        /// </summary>
        public DaliActionConfig(DaliActionType actionType = DaliActionType.LEVEL, int level = 100, bool hasUpDown = false)
        {
            ActionType = actionType;
            Level = level;
            Scene = 0;
            // With up/down support the dimmer starts dimming up continuously, otherwise stepping up.
            DimmerMode = hasUpDown ? DaliBiDimmerMode.UP : DaliBiDimmerMode.STEP_UP;
            Time = 500;
        }

        /// <summary>
        /// Copies each of the five properties one by one. A null argument throws a
        /// NullReferenceException.
        /// </summary>
        public DaliActionConfig(DaliActionConfig baseObject)
        {
            ActionType = baseObject.ActionType;
            Level = baseObject.Level;
            Scene = baseObject.Scene;
            DimmerMode = baseObject.DimmerMode;
            Time = baseObject.Time;
        }

        /// <summary>
        /// If the node is null or has no child named nodeName, no property is assigned. All five
        /// then stay zero, not the 100 and 500 defaults used by the first constructor.
        /// </summary>
        public DaliActionConfig(XmlNode node, string nodeName)
        {
            if (node != null)
            {
                XmlNode configNode = node.SelectSingleNode(nodeName);
                if (configNode != null)
                {
					ActionType = (DaliActionType)XmlUtils.GetAttributeWithDefault(configNode, "ActionType", 0); 
					Level = XmlUtils.GetAttributeWithDefault(configNode, "Level", 100);
					Scene = XmlUtils.GetAttributeWithDefault(configNode, "Scene", 0);
					DimmerMode = (DaliBiDimmerMode)XmlUtils.GetAttributeWithDefault(configNode, "DimmerMode", 2);
					Time = XmlUtils.GetAttributeWithDefault(configNode, "Time", 500);
				}
            }
        }


        /// <summary>
        /// Appends a child element named nodeName to biNode. The XML constructor looks for the same
        /// name with SelectSingleNode, so the pair round-trips. Level is formatted with the culture
        /// passed in, while the integer attributes use plain ToString.
        /// </summary>
        internal void ToXML(XmlDocument xDoc, ref XmlElement biNode, string nodeName, System.Globalization.CultureInfo cultureInfo)
        {
            XmlElement newNode = xDoc.CreateElement(nodeName);
            newNode.SetAttribute("ActionType", ((int)ActionType).ToString());
            newNode.SetAttribute("Level", Level.ToString(cultureInfo));
            newNode.SetAttribute("Scene", Scene.ToString());
            newNode.SetAttribute("DimmerMode", ((int)DimmerMode).ToString());
            newNode.SetAttribute("Time", Time.ToString());
            biNode.AppendChild(newNode);
        }

        /// <summary>
        /// Combines leftIdx with a per-action command code using a bitwise OR and returns the
        /// 16-bit result in the machine's byte order. For example, leftIdx 256 with LEVEL gives 256
        /// | 128 = 384 (0x0180), which is {0x80, 0x01} on a little-endian machine. If leftIdx has
        /// bits in the low byte, they merge with the code.
        /// </summary>
        internal byte[] GetBytesForIndex(int leftIdx)
        {
            int command;
            switch (ActionType)
            {
                case DaliActionType.DIM:
                    command = 130;
                    break;
                case DaliActionType.GOTOMAX:
                    command = 132;
                    break;
                case DaliActionType.GOTOMIN:
                    command = 131;
                    break;
                case DaliActionType.LEVEL:
                    command = 128;
                    break;
                case DaliActionType.OFF:
                    command = 129;
                    break;
                case DaliActionType.SCENE:
                    command = 133;
                    break;
                default:
                    // An action type not listed above gives two zero bytes instead of a coded
                    // word.
                    return new byte[2];
            }

            return BitConverter.GetBytes((ushort)(leftIdx | command));
        }

        /// <summary>
        /// Returns the value that goes with the command chosen in GetBytesForIndex. The value
        /// depends only on ActionType and the field that action uses.
        /// </summary>
        internal int GetValue()
        {
            int value;
            bool changeVal = false;
            switch (ActionType)
            {
                case DaliActionType.DIM:
                    {
                        if (DimmerMode == DaliBiDimmerMode.STEP_DOWN)
                        {
                            value = 0;
                        }
                        else if (DimmerMode == DaliBiDimmerMode.STEP_UP)
                        {
                            value = 1;
                        }
                        else if (DimmerMode == DaliBiDimmerMode.DOWN)
                        {
                            value = 2;
                        }
                        else if (DimmerMode == DaliBiDimmerMode.UP)
                        {
                            value = 3;
                        }
                        else if (DimmerMode == DaliBiDimmerMode.ON)
                        {
                            value = 4;
                        }
                        else
                        {
                            // Any dimmer mode not listed above (OFF) is sent as 5.
                            value = 5;
                        }
                        break;
                    }
                case DaliActionType.GOTOMAX:
                case DaliActionType.GOTOMIN:
                    value = 1;
                    break;
                case DaliActionType.LEVEL:
                    // Level is treated as a number from 0 to 100 and mapped to the 0–254 range by
                    // JalvirixMath.ApplyLogarithmicScale, then rounded to the nearest integer. The
                    // changeVal flag it sets is not read afterwards.
                    value = (int)Math.Round(JalvirixMath.ApplyLogarithmicScale(
                                            (decimal)Level,
                                            0m,
                                            100m,
                                            0m,
                                            254m,
                                            ref changeVal, false));
                    break;
                case DaliActionType.OFF:
                    value = 0;
                    break;
                case DaliActionType.SCENE:
                    // Scene is passed through unchanged, with no range check.
                    value = Scene;
                    break;
                default:
                    return 0;
            }

            return value;
        }
    }
}
