using System;
using System.Windows.Forms;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using VELVATEC.Roadsoft.Shared;

namespace VELVATEC.Roadsoft.LDC
{
    /// <summary>
    /// The program's release, copyright and the versions of every assembly it and its plugins are made of.
    /// </summary>
    internal class AboutForm : RSLDCBaseForm
    {
        /// <summary>
        /// Sizes both columns to their widest cell text, which replaces the designer widths of 300
        /// and 120.
        /// </summary>
        private readonly IVersionInfoProvider _VersionInfoProvider;

        public AboutForm(IVersionInfoProvider versionInfoProvider)
        {
            InitializeComponent();

            _VersionInfoProvider = versionInfoProvider;
            _ReleaseLabel.Text = string.Format("Roadsoft Laptop Data Collector v{0}", LDCUtils.ReleaseVersionString);
            _CopyrightLabel.Text = LDCUtils.CopyrightInfo;
        }

        /// <summary>
        /// Fills the list on Load, so a provider failure is shown over this form rather than
        /// stopping it from opening; rows added before the failure stay listed.
        /// </summary>
        private void AboutForm_Load(object sender, EventArgs e)
        {
            try
            {
                foreach (VersionInfo info in _VersionInfoProvider.GetVersionInfos())
                    _AssembliesListView.Items.Add(new ListViewItem(new[] { info.AssemblyName, info.Version }));
                _AssembliesListView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void InitializeComponent()
        {
            this._ReleaseLabel = new System.Windows.Forms.Label();
            this._CopyrightLabel = new System.Windows.Forms.Label();
            this._AssembliesListView = new System.Windows.Forms.ListView();
            this._AssemblyColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._VersionColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._CloseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _ReleaseLabel
            // 
            this._ReleaseLabel.AutoSize = true;
            this._ReleaseLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this._ReleaseLabel.Location = new System.Drawing.Point(12, 9);
            this._ReleaseLabel.Name = "_ReleaseLabel";
            this._ReleaseLabel.Size = new System.Drawing.Size(0, 16);
            this._ReleaseLabel.TabIndex = 0;
            // 
            // _CopyrightLabel
            // 
            this._CopyrightLabel.AutoSize = true;
            this._CopyrightLabel.Location = new System.Drawing.Point(12, 32);
            this._CopyrightLabel.Name = "_CopyrightLabel";
            this._CopyrightLabel.Size = new System.Drawing.Size(0, 13);
            this._CopyrightLabel.TabIndex = 1;
            // 
            // _AssembliesListView
            // 
            this._AssembliesListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._AssembliesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._AssemblyColumnHeader,
            this._VersionColumnHeader});
            this._AssembliesListView.FullRowSelect = true;
            this._AssembliesListView.Location = new System.Drawing.Point(12, 56);
            this._AssembliesListView.Name = "_AssembliesListView";
            this._AssembliesListView.Size = new System.Drawing.Size(460, 260);
            this._AssembliesListView.TabIndex = 2;
            this._AssembliesListView.UseCompatibleStateImageBehavior = false;
            this._AssembliesListView.View = System.Windows.Forms.View.Details;
            // 
            // _AssemblyColumnHeader
            // 
            this._AssemblyColumnHeader.Text = "Assembly";
            this._AssemblyColumnHeader.Width = 300;
            // 
            // _VersionColumnHeader
            // 
            this._VersionColumnHeader.Text = "Version";
            this._VersionColumnHeader.Width = 120;
            // 
            // _CloseButton
            // 
            this._CloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._CloseButton.Location = new System.Drawing.Point(397, 326);
            this._CloseButton.Name = "_CloseButton";
            this._CloseButton.Size = new System.Drawing.Size(75, 23);
            this._CloseButton.TabIndex = 3;
            this._CloseButton.Text = "Close";
            this._CloseButton.UseVisualStyleBackColor = true;
            // 
            // AboutForm
            // 
            this.AcceptButton = this._CloseButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._CloseButton;
            this.ClientSize = new System.Drawing.Size(484, 361);
            this.Controls.Add(this._CloseButton);
            this.Controls.Add(this._AssembliesListView);
            this.Controls.Add(this._CopyrightLabel);
            this.Controls.Add(this._ReleaseLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About Roadsoft LDC";
            this.Load += new System.EventHandler(this.AboutForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Label _ReleaseLabel;
        private Label _CopyrightLabel;
        private ListView _AssembliesListView;
        private ColumnHeader _AssemblyColumnHeader;
        private ColumnHeader _VersionColumnHeader;
        private Button _CloseButton;
    }
}
