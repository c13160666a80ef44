namespace VELVATEC.PavementMark.Shared.Linear.Forms
{
    partial class EditMarkTypeForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditMarkTypeForm));
            this._AddNewFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // _AddNewFlowLayoutPanel
            // 
            this._AddNewFlowLayoutPanel.AutoScroll = true;
            this._AddNewFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._AddNewFlowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._AddNewFlowLayoutPanel.Name = "_AddNewFlowLayoutPanel";
            this._AddNewFlowLayoutPanel.Size = new System.Drawing.Size(84, 403);
            this._AddNewFlowLayoutPanel.TabIndex = 0;
            // 
            // EditMarkTypeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(84, 403);
            this.ControlBox = false;
            this.Controls.Add(this._AddNewFlowLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditMarkTypeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.FlowLayoutPanel _AddNewFlowLayoutPanel;
    }
}
