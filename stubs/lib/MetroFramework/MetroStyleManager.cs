// Stand-in for the MetroFramework library's style manager: a component a Metro control can be
// pointed at (the program only ever clears that link).
using System.ComponentModel;

namespace MetroFramework.Components
{
    public class MetroStyleManager : Component
    {
    }
}
