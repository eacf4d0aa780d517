/*
 * Maps a parent order code to a fixed list of child order codes. The string constructor stores the
 * parent code, starts with an empty child list, and then, on an exact match in its switch,
 * replaces that list with a hard-coded one. Unknown codes and null leave the list empty, so
 * callers get an empty list rather than an exception. The parameterless constructor gives a null
 * OrderCode and an empty list, ready for callers to fill in through the public setters.
 */
using System.Collections.Generic;

namespace QuameTix.Common_classes.Models
{
    /// <summary>
    /// Neither constructor checks that the parent code is recognised, so the only sign of an
    /// unknown code is an empty ChildOrderCodes.
    /// </summary>
    public class IntesisOrderCode
    {
        /// <summary>
        /// Holds the parent code exactly as passed to the string constructor, whether or not it
        /// matched a case; it is null after the parameterless constructor.
        /// </summary>
        public string OrderCode { get; set; }

        /// <summary>
        /// Both constructors leave this non-null, but the setter is public, so a caller can replace
        /// it, including with null.
        /// </summary>
        public List<string> ChildOrderCodes { get; set; }

        /// <summary>
        /// Leaves OrderCode unset and ChildOrderCodes empty; nothing is looked up.
        /// </summary>
        public IntesisOrderCode()
        {
            ChildOrderCodes = new List<string>();
        }

        /// <summary>
        /// Stores the parent code first, then resolves the child list from it, so OrderCode is set
        /// even when no children are found.
        /// </summary>
        public IntesisOrderCode(string parentOrderCode)
        {
            // This empty list is the result for every code the switch does not match, and for the
            // matching case that assigns nothing. Without it those instances would have a null
            // list.
            ChildOrderCodes = new List<string>();

            OrderCode = parentOrderCode;

			// Matching is exact and case-sensitive on the whole string: "INBACDAL128vvoo" yields
			// the single child "INBACDAL1280000", while "inbacdal128vvoo" or a code with an extra
			// space matches nothing and keeps the empty list. A null code matches no case and does
			// not throw, because the switch has no default branch.
			switch (parentOrderCode)
            {
				// Each case builds a new list for this instance, so changing one instance's
				// children does not affect another created from the same code.
				case "INASCBACcccvvoo":
                    ChildOrderCodes = new List<string> { "INASCBAC3K00000", "INASCBAC6000000" };
                    break;
                case "INASCKNXcccvvoo":
                    ChildOrderCodes = new List<string> { "INASCKNX3K00000", "INASCKNX6000000" };
                    break;
                case "INBACKNXcccvvoo":
                    // Children keep the order written here; callers reading ChildOrderCodes by
                    // index or showing it in a list see this order.
                    ChildOrderCodes = new List<string> { "IBBACKNX1000000", "IBBACKNX1000025",
                        "IBBACKNX1K20000", "IBBACKNX1K20025", "IBBACKNX2500000", "IBBACKNX3K00000", "IBBACKNX6000000" };
                    break;
                case "INBACDAL064vvoo":
                    ChildOrderCodes = new List<string> { "INBACDAL0640000" };
                    break;
                case "INBACDAL128vvoo":
                    ChildOrderCodes = new List<string> { "INBACDAL1280000" };
                    break;
                case "INBACHITcccOvoo":
                    ChildOrderCodes = new List<string> { "INBACHIT016O000", "INBACHIT016O007" };
                    break;
                case "INBACHIScccOvoo":
                    ChildOrderCodes = new List<string> { "INBACHIS016O000", "INBACHIS064O000" };
                    break;
                case "INBACLONcccvvoo":
                    ChildOrderCodes = new List<string> { "INBACLON1000000", "INBACLON1K20000", "INBACLON2500000", "INBACLON3K00000", "INBACLON6000000" };
                    break;
                case "INBACMBMcccvvoo":
                    ChildOrderCodes = new List<string> { "INBACMBM1000000", "INBACMBM1K20000", "INBACMBM1K20100", "INBACMBM2500000", "INBACMBM3K00000",
                        "INBACMBM6000000", "INBACMBM6000100" };
                    break;
                case "INBACMEBcccvvoo":
                    ChildOrderCodes = new List<string> { "INBACMEB0100000", "INBACMEB0200000", "INBACMEB0200100", "INBACMEB0500100",
                        "INBACMEB0600000", "INBACMEB1200000" };
                    break;
                // This code is recognised but assigns no list, so ChildOrderCodes stays the empty
                // list set earlier. The result is the same as for an unknown code, except that it
                // is deliberately listed.
                case "INBACMID004I000":
                    break;
                case "INBACPANcccOvoo":
                    // This is the longest mapping, with twelve children; adding a child to any
                    // parent means editing the literal for that case, because nothing is loaded
                    // from outside.
                    ChildOrderCodes = new List<string> { "INBACPAN001I000", "INBACPAN001I005", "INBACPAN001I100", "INBACPAN001R000",
                        "INBACPAN001R005", "INBACPAN001R100", "INBACPAN016O000", "INBACPAN016O005", "INBACPAN064O000", "INBACPAN064O005",
                        "INBACPAN128O000", "INBACPAN128O005" };
                    break;
                case "INBACRTRcccvvoo":
                    ChildOrderCodes = new List<string> { "INBACRTR0320000" };
                    break;
                case "INBACSAMcccOvoo":
                    ChildOrderCodes = new List<string> { "INBACSAM004O000", "INBACSAM008O000", "INBACSAM016O000", "INBACSAM064O000" };
                    break;
                case "INKNXBACcccvvoo":
                    ChildOrderCodes = new List<string> { "INKNXBAC1000000", "INKNXBAC1K20000", "INKNXBAC2500000", "INKNXBAC3K00000", "INKNXBAC6000000" };
                    break;
                case "INKNXDAL064vvoo":
                    ChildOrderCodes = new List<string> { "INKNXDAL0640000" };
                    ChildOrderCodes.Add("INKNXDAL0640000");
                    break;
                case "INKNXFGLcccOvoo":
                    ChildOrderCodes = new List<string> { "INKNXFGL016O000" };
                    ChildOrderCodes.Add("INKNXFGL016O000");
                    break;
                case "INKNXHITcccOvoo":
                    ChildOrderCodes = new List<string> { "INKNXHIT001A000", "INKNXHIT001R000", "INKNXHIT016O000",
                    "INKNXHIT016O007", "INKNXHIT064O000", "INKNXHIT064O007" };
                    break;
                case "INKNXHIScccOvoo":
                    ChildOrderCodes = new List<string> { "INKNXHIS001R000", "INKNXHIS016O000", "INKNXHIS064O000" };
                    break;
                case "INKNXMBMcccvvoo":
                    ChildOrderCodes = new List<string> { "INKNXMBM1000000", "INKNXMBM1000100", "INKNXMBM1K20000", "INKNXMBM2500000",
                        "INKNXMBM3K00000", "INKNXMBM6000000" };
                    break;
                case "INKNXMEBcccvvoo":
                    ChildOrderCodes = new List<string> { "INKNXMEB0100000", "INKNXMEB0200000", "INKNXMEB0600000", "INKNXMEB1200000" };
                    break;
                case "INKNXMITcccCvoo":
                    ChildOrderCodes = new List<string> { "INKNXMIT015C000", "INKNXMIT015C018", "INKNXMIT050C018", "INKNXMIT100C000",
                        "INKNXMIT100C018" };
                    break;
                case "INKNXPANcccOvoo":
                    ChildOrderCodes = new List<string> { "INKNXPAN016O000", "INKNXPAN016O005", "INKNXPAN064O000", "INKNXPAN064O005" };
                    break;
                case "INKNXSAMcccOvoo":
                    ChildOrderCodes = new List<string> { "INKNXSAM004O000", "INKNXSAM008O000", "INKNXSAM016O000", "INKNXSAM064O000" };
                    break;
                case "INMBSBACcccvvoo":
                    ChildOrderCodes = new List<string> { "INMBSBAC1000000", "INMBSBAC1K20000", "INMBSBAC2500000",
                        "INMBSBAC3K00000", "INMBSBAC6000000" };
                    break;
                case "INMBSDAL064vvoo":
                    ChildOrderCodes = new List<string> { "INMBSDAL0640000", "INMBSDAL0640100" };
                    break;
                case "INMBSDAL128vvoo":
                    ChildOrderCodes = new List<string> { "INMBSDAL1280000" };
                    break;
                case "INMBSFGLcccOvoo":
                    ChildOrderCodes = new List<string> { "INMBSFGL016O000" };
                    break;
                case "INMBSHITcccOvoo":
                    ChildOrderCodes = new List<string> { "INMBSHIT016O000", "INMBSHIT064O000" };
                    break;
                case "INMBSHIScccOvoo":
                    ChildOrderCodes = new List<string> { "INMBSHIS016O000", "INMBSHIS064O000" };
                    break;
                case "INMBSKNXcccvvoo":
                    ChildOrderCodes = new List<string> { "INMBSKNX1000000", "INMBSKNX1K20000", "INMBSKNX2500000",
                        "INMBSKNX3K00000", "INMBSKNX6000000" };
                    break;
                case "INMBSMEBcccvvoo":
                    ChildOrderCodes = new List<string> { "INMBSMEB0100000", "INMBSMEB0200000", "INMBSMEB0200100", "INMBSMEB0500100",
                        "INMBSMEB0600000", "INMBSMEB1200000" };
                    break;
                case "INMBSMITcccCvoo":
                    ChildOrderCodes = new List<string> { "INMBSMIT050C000", "INMBSMIT050C018", "INMBSMIT100C000", "INMBSMIT100C018" };
                    break;
                case "INMBSPANcccOv00":
                    ChildOrderCodes = new List<string> { "INMBSPAN016O000", "INMBSPAN016O005", "INMBSPAN064O000", "INMBSPAN064O005",
                        "INMBSPAN128O000", "INMBSPAN128O005" };
                    break;
                case "INMBSRTRxxx0000":
                    ChildOrderCodes = new List<string> { "INMBSRTR0320000" };
                    break;
                case "INMBSSAMcccOvoo":
                    ChildOrderCodes = new List<string> { "INMBSSAM004O000", "INMBSSAM008O000", "INMBSSAM016O000", "INMBSSAM064O000" };
                    break;
            }
        }
    }
}
