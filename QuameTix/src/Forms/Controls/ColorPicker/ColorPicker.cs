/*
 * Runs a modal color dialog in which the picker surface, the R, G and B boxes and the read-only
 * hex box mirror one another; lockUpdateColors stops the boxes from writing back while the picker
 * fills them. An optional white level from 0 to 255 is kept equal between a track bar and a
 * numeric box. An optional checkbox disables the picker, the RGB panel and the white panel.
 * Callers set the properties, show the form, and after Ok read ColorSelected and WhiteValue.
 */
using MetroFramework.Forms;
using MetroFramework.Controls;
using System;
using System.Drawing;
using System.Windows.Forms;
using SharpColorPicker;

namespace QuameTix.Forms.Controls.ColorPicker
{
    public partial class ColorPicker : MetroForm
    {
        /// <summary>
        /// True only while scp_colorPicker_ColorChanged writes nb_R, nb_G and nb_B, so
        /// nb_ColorValueChanged skips and a box holding one new and two old components never pushes
        /// that mixed color back into the picker.
        /// </summary>
        private bool lockUpdateColors = false;

        #region properties and fields

        private Color _colorSelected;
        /// <summary>
        /// The setter also moves the picker to the value, and Ok copies the picker back here, so
        /// after Cancel this still holds the value last assigned.
        /// </summary>
        public Color ColorSelected
        {
            get
            {
                return _colorSelected;
            }
            set
            {
                _colorSelected = value;
                scp_colorPicker.Color = _colorSelected;
            }
        }

        private bool _hasWhiteProp = false;
        /// <summary>
        /// False hides the white row, moves the RGB block into its place and shortens the form by
        /// that row's height, so it is meant to be set once after construction.
        /// </summary>
        public bool HasWhiteProp
        {
            get
            {
                return _hasWhiteProp;
            }
            set
            {
                _hasWhiteProp = value;
                p_white.Visible = _hasWhiteProp;
                if (!_hasWhiteProp)
                {
                    p_rgbConfig.Location = p_white.Location;
                    this.Size = new Size(this.Width, this.Height - p_white.Height);
                }
            }
        }
        
        private bool _hasDisableColor = false;
        public bool HasDisableColor
        {
            get
            {
                return _hasDisableColor;
            }
            set
            {
                _hasDisableColor = value;
                cb_disabled.Visible = _hasDisableColor;
            }
        }

        private bool _onlyLevel = false;
        /// <summary>
        /// Setting it checks cb_disabled, whose CheckedChanged handler enables or disables the
        /// inputs and assigns the same value back here.
        /// </summary>
        public bool OnlyLevel
        {
            get
            {
                return _onlyLevel;
            }
            set
            {
                _onlyLevel = value;
                cb_disabled.Checked = _onlyLevel;
            }
        }

        private int _whiteValue = 0;
        public int WhiteValue
        {
            get
            {
                return _whiteValue;
            }
            set
            {
                _whiteValue = value;
                // Without the white row the box is left alone, but the value is still stored and
                // returned.
                if(_hasWhiteProp)
                    nb_W.Value = this._whiteValue;
            }
        }
        #endregion

        public ColorPicker()
        {
            InitializeComponent();
            SetCustomTooltips();
        }

        public void SetCustomTooltips()
        {
            tt_colorPicker.SetToolTip(tb_hexColor, Resources.tt_tb_hexColor);
            tt_colorPicker.SetToolTip(tb_W, Resources.tt_tb_W);
            tt_colorPicker.SetToolTip(nb_R, Resources.tt_nb_R);
            tt_colorPicker.SetToolTip(nb_G, Resources.tt_nb_G);
            tt_colorPicker.SetToolTip(nb_B, Resources.tt_nb_B);
            tt_colorPicker.SetToolTip(cb_disabled, Resources.tt_cb_disabled);
            tt_colorPicker.SetToolTip(b_ok, QuameTix.Properties.Resources.tt_b_apply);
            tt_colorPicker.SetToolTip(b_cancel, QuameTix.Properties.Resources.tt_b_cancel);
        }

        #region event methods

        private void scp_colorPicker_ColorChanged(object sender, EventArgs e)
        {
            // Each component becomes two uppercase hex digits; for example R 255, G 128, B 0 gives
            // #FF8000.
            this.tb_hexColor.Text = "#" + scp_colorPicker.Color.R.ToString("X2") + scp_colorPicker.Color.G.ToString("X2") + scp_colorPicker.Color.B.ToString("X2");
            this.lockUpdateColors = true;
            this.nb_R.Value = scp_colorPicker.Color.R;
            this.nb_G.Value = scp_colorPicker.Color.G;
            this.nb_B.Value = scp_colorPicker.Color.B;
            this.lockUpdateColors = false;
        }

        private void trackBar1_ValueChanged(object sender, EventArgs e)
        {
            // Each white handler copies into the other control and then into WhiteValue, so the
            // two controls stay equal whichever one the user moves.
            this.nb_W.Value = this.tb_W.Value;
            this.WhiteValue = this.tb_W.Value;
        }

        private void nb_W_ValueChanged(object sender, EventArgs e)
        {
            this.tb_W.Value = (int)this.nb_W.Value;
            this.WhiteValue = this.tb_W.Value;
        }

        private void nb_ColorValueChanged(object sender, EventArgs e)
        {
            if(!lockUpdateColors)
                scp_colorPicker.Color = Color.FromArgb((int)nb_R.Value, (int)nb_G.Value, (int)nb_B.Value);
        }

        private void b_OkClick(object sender, EventArgs e)
        {
            this.ColorSelected = this.scp_colorPicker.Color;
            // Setting DialogResult on a modal form closes it, so no Close call is needed here.
            this.DialogResult = DialogResult.OK;
        }
        private void b_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void cb_disabled_CheckedChanged(object sender, EventArgs e)
        {
            this.OnlyLevel = this.cb_disabled.Checked;
            // Ok, Cancel and the checkbox sit in p_rgbConfig outside these panels, so the user can
            // still confirm or re-enable.
            this.p_rgb.Enabled = !OnlyLevel;
            this.p_white.Enabled = !OnlyLevel;
            this.scp_colorPicker.Enabled = !OnlyLevel;
        }

        #endregion
    }
}
