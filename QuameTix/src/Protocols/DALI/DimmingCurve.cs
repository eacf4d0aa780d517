/*
 * Names two dimming curve shapes, LINEAR and LOGARITHMIC, numbered 0 and 1 by their order.
 */
using System.Xml.Schema;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.BAC;
using System.Windows.Forms;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MBUS;
using QuameTix.Protocols.LON;
using QuameTix.Protocols.OCPP;

namespace QuameTix.Protocols.DALI
{
    public enum DimmingCurve
    {
        LINEAR,
        LOGARITHMIC
    }
}
