// Stand-in for the MetroFramework library's tool tip: a Windows Forms tool tip that keeps the Metro
// style and theme and colours itself from them.
using System.Windows.Forms;
using System.ComponentModel;

namespace MetroFramework.Components
{
    public class MetroToolTip : ToolTip
    {
        private MetroColorStyle _style = MetroColorStyle.Blue;
        private MetroThemeStyle _theme = MetroThemeStyle.Light;

        public MetroToolTip()
        {
            Apply();
        }

        public MetroToolTip(IContainer container) : base(container)
        {
            Apply();
        }

        public MetroColorStyle Style
        {
            get { return _style; }
            set { _style = value; Apply(); }
        }

        public MetroThemeStyle Theme
        {
            get { return _theme; }
            set { _theme = value; Apply(); }
        }

        public MetroStyleManager StyleManager { get; set; }

        private void Apply()
        {
            BackColor = MetroColors.Back(_theme);
            ForeColor = MetroColors.Fore(_theme);
        }
    }
}
