using System;
using System.Drawing;
using System.Windows.Forms;
using QuameTix.Common_classes.Functionallity;
using QuameTix.Common_classes.Functionallity.Security;
using QuameTix.Properties;

namespace QuameTix.Forms.Controls.PsswdStrengthIndicator
{
    public partial class PasswordTextBox : UserControl
    {
        /// <summary>
        /// The password kept while the control is in readonly mode
        /// </summary>
        private string realPassword;

        /// <summary>
        /// The state of the password (weak,medium, etc..)
        /// </summary>
        public PasswordStrength State { get; set; }

        /// <summary>
        /// Describes font used to show reasons
        /// </summary>
        public Font FontDescription { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of characters that the control can hold
        /// </summary>
        public int MaxLength
        {
            get { return tb_password.MaxLength; }
            set { tb_password.MaxLength = value; }
        }
        
        /// <summary>
        /// Changes password textbox to readonly mode (without control buttons) or edit mode
        /// </summary>
        private bool _readOnly;
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                if (value && !_readOnly)
                {
                    realPassword = tb_password.Text;
                }
                _readOnly = value;
                tb_password.SetReadOnly(value);
            }
        }

        /// <summary>
        /// Hide indicator and reasons to change the password
        /// </summary>
        private bool _hideIndicator;
        public bool HideIndicator
        {
            get
            {
                return _hideIndicator;
            }
            set
            {
                _hideIndicator = value;
                // This only hides the bar and hint. UpdateState still rates every change and keeps
                // State current.
                lbl_description.Visible = !value;
                lineShadow.Visible = !value;
                lineIndicator.Visible = !value;
            }
        }

        /// <summary>
        /// Gets or sets the password text
        /// </summary>
        public string Password
        {
            get
            {
                // While read-only, tb_password holds only the mask or note, so the stored value is
                // returned instead.
                if (ReadOnly)
                {
                    return realPassword;
                }
                else
                {
                    return tb_password.Text;
                }
            }
            set
            {
                // In read-only mode the box never holds the password. It holds a fixed mask or an
                // "empty" note, and the real value is kept only in realPassword.
                if (ReadOnly)
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        tb_password.ForeColor = Color.Gray;
                        tb_password.UseSystemPasswordChar = false;
                        // Assigning Text raises TextChanged, so UpdateState rates this note rather
                        // than the stored password, and EventTextChanged fires with it.
                        tb_password.Text = "(" + Resources.text_empty + ")";
                    }
                    else
                    {
                        tb_password.ForeColor = Color.Black;
                        tb_password.UseSystemPasswordChar = true;
                        // The mask is always eight asterisks, whatever the stored length.
                        tb_password.Text = "********";
                    }
                    
                }
                else
                {
                    // MaxLength limits only typed input, so a longer value assigned here is kept
                    // whole.
                    tb_password.Text = value;
                }
                // This is stored in both modes, so the getter has a value if ReadOnly is switched
                // on later. Switching ReadOnly does not re-mask text already in the box.
                realPassword = value;
            }
        }

        /// <summary>
        /// Initialize compoenent
        /// </summary>
        public PasswordTextBox()
        {
            InitializeComponent();
            eyeImage.Image = IntesisImages.SetImageColor(Resources.hidePassword, Color.FromArgb(100, Color.LightGray));
            lbl_description.Font = FontDescription;
        }

        /// <summary>
        /// After load force update colors
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StrenghtIndicator_Load(object sender, System.EventArgs e)
        {
            // Rates the initial text once, so the bar and hint match before anything is typed.
            UpdateState();
        }

        /// <summary>
        /// When focus came into this box and the box left before it failed its validation (such
        /// as a router instance "abc"), Mono keeps that outside box as this box's active control;
        /// the next focus here then selected it and threw "Cannot activate invisible or disabled
        /// control". The focus goes to the password text instead.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_SETFOCUS = 0x0007;
            if (m.Msg == WM_SETFOCUS && ActiveControl != null && !Contains(ActiveControl))
            {
                tb_password.Focus();
                return;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Asign length and color based on 'state'
        /// </summary>
        /// <param name="state">state of the password (weak, medium, ...)</param>
        private void SetWidthByState(PasswordStrength state)
        {
            Color borderColor;

            float lengthPercentaje = 0;

            switch (state)
            {
                case PasswordStrength.Blank:
                    {
                        borderColor = Color.White;
                        break;
                    }
                case PasswordStrength.VeryWeak:
                    {
                        lengthPercentaje = 0.2f;
                        borderColor = Color.Red;
                        break;
                    }
                case PasswordStrength.Weak:
                    {
                        lengthPercentaje = 0.4f;
                        borderColor = Color.Orange;
                        break;
                    }

                case PasswordStrength.Medium:
                    {
                        lengthPercentaje = 0.6f;
                        borderColor = Color.LightGreen;
                        break;
                    }

                case PasswordStrength.Strong:
                    {
                        lengthPercentaje = 0.8f;
                        borderColor = Color.YellowGreen;
                        break;
                    }

                case PasswordStrength.VeryStrong:
                    {
                        lengthPercentaje = 1;
                        borderColor = Color.DarkGreen;
                        break;
                    }
                default:
                    {
                        borderColor = Color.White;
                        break;
                    }
            }
            // White marks Blank or an unknown state, and the hint uses black then so it stays
            // readable.
            lbl_description.ForeColor = borderColor == Color.White ? Color.Black : borderColor;
            // The full-width shadow line uses the same colour at alpha 100 behind the indicator.
            lineShadow.BorderColor = Color.FromArgb(100, borderColor);
            lineIndicator.BorderColor = borderColor;
            // Only X1 moves and X2 stays at 0, so the bar grows from the left edge. For example, a
            // width of 232 at Medium (0.6) gives 139. Blank and unknown states give 0, which
            // leaves no visible bar. The length is taken from the width at update time, and is not
            // recomputed on resize until the next text change.
            lineIndicator.X1 = (int)(tb_password.Width * lengthPercentaje);
        }

        /// <summary>
        /// returns reasons based on state
        /// </summary>
        /// <param name="state">password state</param>
        /// <returns>String with description</returns>
        private string GetDescriptionByState(PasswordStrength state)
        {
            // Blank and any value not listed below keep this default.
            string label = Resources.desc_blank;

            switch (state)
            {
                case PasswordStrength.VeryWeak:
                    {
                        label = Resources.desc_veryWeak;
                        break;
                    }

                case PasswordStrength.Weak:
                    {
                        label = Resources.desc_weak;
                        break;
                    }

                case PasswordStrength.Medium:
                    {
                        label = Resources.desc_medium;
                        break;
                    }

                case PasswordStrength.Strong:
                    {
                        label = Resources.desc_strong;
                        break;
                    }

                case PasswordStrength.VeryStrong:
                    {
                        label = Resources.desc_veryStrong;
                        break;
                    }

                case PasswordStrength.Blank:
                    {
                        break;
                    }
            }

            return label;
        }

        /// <summary>
        /// Evaluate the password strength
        /// </summary>
        /// <param name="pwd">password to evaluate</param>
        /// <returns>Strength of the password</returns>
        private PasswordStrength GetPasswordStrength(string pwd)
        {
            return PasswordCheck.GetPasswordStrength(pwd);
        }

        /// <summary>
        /// Event for textbox textchange
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tb_password_TextChanged(object sender, EventArgs e)
        {
            UpdateState();
            // The sender passed is the current text string, not this control.
            EventTextChanged?.Invoke(tb_password.Text, e);
        }

        /// <summary>
        /// At event text change force update strength
        /// </summary>
        private void UpdateState()
        {
            State = GetPasswordStrength(tb_password.Text);
            lbl_description.Text = GetDescriptionByState(State);
            SetWidthByState(State);
        }

        /// <summary>
        /// Event raised on text change
        /// </summary>
        public event EventHandler EventTextChanged;

        /// <summary>
        /// Hide password event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void eyeImage_MouseUp(object sender, MouseEventArgs e)
        {
            // The mask character is turned back on first. In read-only mode it is turned off again
            // when the note is shown, so the note stays readable.
            tb_password.UseSystemPasswordChar = true;
            if (ReadOnly)
            {
                // While read-only, Password returns realPassword, not the text currently shown.
                if(string.IsNullOrEmpty(Password))
                {
                    tb_password.UseSystemPasswordChar = false;
                    tb_password.Text = "(" + Resources.text_empty + ")";
                    tb_password.ForeColor = Color.Gray;
                }
                else
                {
                    tb_password.ForeColor = Color.Black;
                    tb_password.UseSystemPasswordChar = true;
                    tb_password.Text = "********";
                }
                
                
            }
            eyeImage.Image = IntesisImages.SetImageColor(Resources.hidePassword, Color.FromArgb(100, Color.LightGray));
        }

        /// <summary>
        /// Show password event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void eyeImage_MouseDown(object sender, MouseEventArgs e)
        {
            tb_password.UseSystemPasswordChar = false;
            if (ReadOnly)
            {
                // This writes the real password into the box, which raises TextChanged. While the
                // eye is held, the strength bar and hint rate the real password.
                tb_password.Text = realPassword;
            }
            eyeImage.Image = IntesisImages.SetImageColor(Resources.showPassword, Color.FromArgb(100, Color.LightGray));
        }
    }    
}
