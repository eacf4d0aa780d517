using MetroFramework.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace QuameTix
{
    /// <summary>
    /// Base of the diagnostic windows docked in frmMain (console, internal, external, signals and
    /// box viewers): a DockContent that also takes the Metro window settings their designers set.
    /// The dock panel places and sizes these windows, so the settings are kept as given.
    /// </summary>
    public class DiagnosticDockContent : DockContent
    {
        public MetroFormShadowType ShadowType { get; set; } = MetroFormShadowType.None;

        public bool Resizable { get; set; } = true;

        public bool Movable { get; set; } = true;
    }
}
