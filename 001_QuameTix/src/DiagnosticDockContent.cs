using MetroFramework.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace QuameTix
{
    /// <summary>
    /// Base of the diagnostic windows docked in frmMain (console, internal, external, signals and
    /// box viewers): a DockContent that also takes the Metro window settings their designers set.
    /// Movable decides whether the user can drag the window out of its dock; ShadowType and
    /// Resizable are kept for when it floats.
    /// </summary>
    public class DiagnosticDockContent : DockContent
    {
        public MetroFormShadowType ShadowType { get; set; } = MetroFormShadowType.None;

        public bool Resizable { get; set; } = true;

        public bool Movable
        {
            get { return AllowEndUserDocking; }
            set { AllowEndUserDocking = value; }
        }
    }
}
