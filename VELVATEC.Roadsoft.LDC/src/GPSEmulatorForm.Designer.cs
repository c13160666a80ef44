namespace VELVATEC.Roadsoft.LDC
{
    partial class GPSEmulatorForm
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._EmulationControl = new DALRINOR.GPS.Controls.EmulationControl();
            this.SuspendLayout();
            // 
            // _EmulationControl
            // 
            this._EmulationControl.AutoSize = true;
            this._EmulationControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._EmulationControl.GPS = null;
            this._EmulationControl.Location = new System.Drawing.Point(0, 0);
            this._EmulationControl.Name = "_EmulationControl";
            this._EmulationControl.Size = new System.Drawing.Size(305, 115);
            this._EmulationControl.TabIndex = 0;
            // 
            // GPSEmulatorForm
            // 
            this.AutoHidePortion = 0.99;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(306, 116);
            this.Controls.Add(this._EmulationControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "GPSEmulatorForm";
            this.Text = "GPS Emulator";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GPSEmulatorForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DALRINOR.GPS.Controls.EmulationControl _EmulationControl;
    }
}
