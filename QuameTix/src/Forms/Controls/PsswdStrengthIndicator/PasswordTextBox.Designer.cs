namespace QuameTix.Forms.Controls.PsswdStrengthIndicator
{
    partial class PasswordTextBox
    {
        /// <summary> 
        /// Variable del diseñador requerida.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Diseñador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.eyeImage = new System.Windows.Forms.PictureBox();
            this.tb_password = new QuameTix.ReadOnlyTextBox();
            this.lbl_description = new QuameTix.JalvirixLabel();
            this.shapeContainer1 = new Microsoft.VisualBasic.PowerPacks.ShapeContainer();
            this.lineShadow = new Microsoft.VisualBasic.PowerPacks.LineShape();
            this.lineIndicator = new Microsoft.VisualBasic.PowerPacks.LineShape();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.eyeImage)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.Controls.Add(this.eyeImage);
            this.panel1.Controls.Add(this.tb_password);
            this.panel1.Controls.Add(this.lbl_description);
            this.panel1.Controls.Add(this.shapeContainer1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(233, 48);
            this.panel1.TabIndex = 0;
            // 
            // eyeImage
            // 
            this.eyeImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.eyeImage.InitialImage = global::QuameTix.Properties.Resources.hidePassword;
            this.eyeImage.Location = new System.Drawing.Point(209, 1);
            this.eyeImage.Name = "eyeImage";
            this.eyeImage.Size = new System.Drawing.Size(20, 19);
            this.eyeImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.eyeImage.TabIndex = 3;
            this.eyeImage.TabStop = false;
            this.eyeImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.eyeImage_MouseDown);
            this.eyeImage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.eyeImage_MouseUp);
            // 
            // tb_password
            // 
            this.tb_password.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.tb_password.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.tb_password.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_password.JalvirixStyle = QuameTix.JalvirixTextBoxStyle.OEM;
            this.tb_password.Location = new System.Drawing.Point(0, 0);
            this.tb_password.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.tb_password.MaxLength = 16;
            this.tb_password.Name = "tb_password";
            this.tb_password.Size = new System.Drawing.Size(232, 23);
            this.tb_password.TabIndex = 0;
            this.tb_password.UseSystemPasswordChar = true;
            this.tb_password.TextChanged += new System.EventHandler(this.tb_password_TextChanged);
            // 
            // lbl_description
            // 
            this.lbl_description.AutoSize = true;
            this.lbl_description.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lbl_description.ForeColor = System.Drawing.Color.Black;
            this.lbl_description.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.lbl_description.Location = new System.Drawing.Point(0, 30);
            this.lbl_description.Name = "lbl_description";
            this.lbl_description.Size = new System.Drawing.Size(74, 15);
            this.lbl_description.TabIndex = 2;
            this.lbl_description.Text = "jalvirixLabel1";
            // 
            // shapeContainer1
            // 
            this.shapeContainer1.Location = new System.Drawing.Point(0, 0);
            this.shapeContainer1.Margin = new System.Windows.Forms.Padding(0);
            this.shapeContainer1.Name = "shapeContainer1";
            this.shapeContainer1.Shapes.AddRange(new Microsoft.VisualBasic.PowerPacks.Shape[] {
            this.lineShadow,
            this.lineIndicator});
            this.shapeContainer1.Size = new System.Drawing.Size(233, 48);
            this.shapeContainer1.TabIndex = 1;
            this.shapeContainer1.TabStop = false;
            // 
            // lineShadow
            // 
            this.lineShadow.BorderColor = System.Drawing.Color.LightSlateGray;
            this.lineShadow.Enabled = false;
            this.lineShadow.Name = "lineShadow";
            this.lineShadow.X1 = 233;
            this.lineShadow.X2 = 0;
            this.lineShadow.Y1 = 24;
            this.lineShadow.Y2 = 24;
            // 
            // lineIndicator
            // 
            this.lineIndicator.BorderColor = System.Drawing.Color.LightSlateGray;
            this.lineIndicator.Enabled = false;
            this.lineIndicator.Name = "lineIndicator";
            this.lineIndicator.X1 = 0;
            this.lineIndicator.X2 = 0;
            this.lineIndicator.Y1 = 24;
            this.lineIndicator.Y2 = 24;
            // 
            // PasswordTextBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panel1);
            this.Name = "PasswordTextBox";
            this.Size = new System.Drawing.Size(233, 48);
            this.Load += new System.EventHandler(this.StrenghtIndicator_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.eyeImage)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private ReadOnlyTextBox tb_password;
        private JalvirixLabel lbl_description;
        private Microsoft.VisualBasic.PowerPacks.ShapeContainer shapeContainer1;
        private Microsoft.VisualBasic.PowerPacks.LineShape lineShadow;
        private Microsoft.VisualBasic.PowerPacks.LineShape lineIndicator;
        private System.Windows.Forms.PictureBox eyeImage;
    }
}
