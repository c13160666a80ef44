/*
 * Lets the user pick a layer file and give it a name, then loads the file as a map layer, opens
 * it, adds it to the manager's layer list, records it in the settings as an external layer and
 * makes it visible. Choosing a path fills the name box from the file name, and the user can still
 * edit it before pressing OK. The OK handler checks the path, then the name, then whether the
 * layer opens. On any failed check it warns and returns with the dialog still open, and on OK only
 * full success closes the dialog. A failure while writing the settings removes the layer that was
 * just added before the error is rethrown to the outer handler.
 */
using System;
using System.IO;
using System.Windows.Forms;

using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.WinForms.Controls;

using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.Properties;
using VELVATEC.Tatuk;

namespace VELVATEC.Roadsoft.LDC
{
    /// <summary>
    /// Dialog that loads a file layer, adds it to the map, makes it visible and records it in the
    /// settings as an external layer.
    /// </summary>
    public class AddLayerForm : RSLDCBaseForm
    {
        /// <summary>
        /// Manager supplied by the caller. OK changes its MapLayers list and its Settings, and
        /// hooks its layer_PropertyChanged handler to the new layer.
        /// </summary>
        private LDCManager _LDCM;
        private System.ComponentModel.IContainer components;
        private TextBox _LayerNameTextbox;
        private System.Windows.Forms.Label _LayerNameLabel;
        private FileDirectoryChooser _LayerDirectoryChooser;
        private Button _OKButton;
        private Button _CancelButton;
        private TableLayoutPanel _TableLayoutPanel;
        private Panel _DividerPanel;
        private Label label1;

        public AddLayerForm(LDCManager LDCM)
        {
            this.InitializeComponent();

            this._OKButton.Image = Resources.accept;
            this._CancelButton.Image = Resources.cancel;

            this._LDCM = LDCM;
            // The browse filter comes from the known file layer formats, so browsing offers those
            // file types.
            this._LayerDirectoryChooser.BrowseFileFilter = FileLayerFormat.GetFormatsFilter();
        }

        private void _CancelButton_Click(object sender, EventArgs e)
        {
            // Closes without touching the map or the settings.
            this.Close();
        }

        private void _OKButton_Click(object sender, EventArgs e)
        {
            // The outer try also catches errors from Load, OpenLayer, writing the settings and the
            // rethrow further down.
            try
            {
                // A path of only spaces counts as empty.
                if (this._LayerDirectoryChooser.Path.Trim().IsNullOrEmpty())
                {
                    MessageBox.Show(this, "You must specify a layer path.", "Invalid Layer Path Specified", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                else if (this._LayerNameTextbox.Text.Trim().IsNullOrEmpty())
                {
                    MessageBox.Show(this, "You must specify a layer name.", "Invalid Layer Name Specified", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                else
                {
                    // Load and DisplayName both take trimmed text, so spaces around either entry
                    // are dropped.
                    FileMapLayer TempFileLayer = FileMapLayer.Load(this._LayerDirectoryChooser.Path.Trim());
                    TempFileLayer.DisplayName = this._LayerNameTextbox.Text.Trim();
                    TempFileLayer.OpenLayer();

                    // Checked after OpenLayer, so a file that fails to open shows a warning and
                    // the dialog stays open.
                    if (!TempFileLayer.CanOpen())
                    {
                        MessageBox.Show(this, "This layer cannot be opened: " + TempFileLayer.Filename + Environment.NewLine + "It may be corrupt or invalid.", "File cannot be opened", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    TempFileLayer.TGISLayer.IncrementalPaint = true;

                    try
                    {
                        // The layer goes on the map before the settings entry is written, so a
                        // failure here leaves the settings unchanged.
                        this._LDCM.MapLayers.Add(TempFileLayer);
                    }
                    catch (Exception ex)
                    {
                        Exception LoadException = new Exception("Exception loading layer: " + TempFileLayer.Filename + Environment.NewLine + "It may be corrupt or invalid.", ex);
                        CommonUtils.DisplayException(LoadException, this);
                        // If Add throws, this drops any partial entry so MapLayers keeps no layer
                        // that failed to load.
                        this._LDCM.MapLayers.Remove(TempFileLayer);
                        return;
                    }

                    // Stores the trimmed path, the same one passed to Load.
                    try
                    {
                        // The settings are written after the map, so if this step fails the catch
                        // below must undo the map addition.
                        this._LDCM.Settings.ExternalLayers.Add(TempFileLayer.DisplayName, this._LayerDirectoryChooser.Path.Trim());
                    }
                    catch
                    {
                        // Only this new layer is taken off again. The list ignores a second layer for
                        // the same file, and Remove would then take the one already on the map.
                        int index = this._LDCM.MapLayers.IndexOf(TempFileLayer);
                        // IndexOf may find an equal but different layer. ReferenceEquals makes
                        // sure only this object is removed, and an index of -1 means it is not in
                        // the list.
                        if (index >= 0 && ReferenceEquals(this._LDCM.MapLayers[index], TempFileLayer))
                            this._LDCM.MapLayers.RemoveAt(index);
                        // The rethrow reaches the outer catch, which shows the error and keeps the
                        // dialog open.
                        throw;
                    }

                    // The entry is looked up in the list instead of using TempFileLayer directly,
                    // so the object the list holds is the one made visible.
                    this._LDCM.MapLayers[this._LDCM.MapLayers.IndexOf(TempFileLayer)].Visible = true;

                    // Visibility is keyed by Name, while ExternalLayers uses DisplayName.
                    this._LDCM.Settings.LayerVisibility.Add(TempFileLayer.Name, true);
                    // Subscribed only after Visible is set at 91, so that change is not reported
                    // to layer_PropertyChanged.
                    this._LDCM.MapLayers[this._LDCM.MapLayers.IndexOf(TempFileLayer)].PropertyChanged += this._LDCM.layer_PropertyChanged;

                    // Reached only after the load, the open check, both additions and the
                    // visibility entry have all succeeded.
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // Any other error is shown and the dialog stays open for another try.
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _LayerDirectoryChooser_PathChanged(object sender, EventArgs e)
        {
            // The path is read untrimmed here, unlike in the OK handler, and only its file name
            // part is used.
            String Path = this._LayerDirectoryChooser.Path;
            // Clearing the path keeps the current name.
            if (Path.IsNullOrEmpty())
            {
                return;
            }

            // Overwrites any name already typed; for example "C:\maps\roads.shp" gives "roads".
            this._LayerNameTextbox.Text = System.IO.Path.GetFileNameWithoutExtension(Path);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so this null check keeps Dispose from
            // dereferencing it.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this._LayerNameTextbox = new System.Windows.Forms.TextBox();
            this._LayerNameLabel = new System.Windows.Forms.Label();
            this._OKButton = new System.Windows.Forms.Button();
            this._CancelButton = new System.Windows.Forms.Button();
            this._TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._LayerDirectoryChooser = new DALRINOR.WinForms.Controls.FileDirectoryChooser();
            this._DividerPanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this._TableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _LayerNameTextbox
            // 
            this._LayerNameTextbox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._TableLayoutPanel.SetColumnSpan(this._LayerNameTextbox, 2);
            this._LayerNameTextbox.Location = new System.Drawing.Point(76, 41);
            this._LayerNameTextbox.Name = "_LayerNameTextbox";
            this._LayerNameTextbox.Size = new System.Drawing.Size(286, 20);
            this._LayerNameTextbox.TabIndex = 2;
            // 
            // _LayerNameLabel
            // 
            this._LayerNameLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._LayerNameLabel.AutoSize = true;
            this._LayerNameLabel.Location = new System.Drawing.Point(3, 44);
            this._LayerNameLabel.Name = "_LayerNameLabel";
            this._LayerNameLabel.Size = new System.Drawing.Size(67, 13);
            this._LayerNameLabel.TabIndex = 1;
            this._LayerNameLabel.Text = "Layer Name:";
            // 
            // _OKButton
            // 
            this._OKButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._OKButton.AutoSize = true;
            this._OKButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._OKButton.Location = new System.Drawing.Point(507, 174);
            this._OKButton.MinimumSize = new System.Drawing.Size(80, 60);
            this._OKButton.Name = "_OKButton";
            this._OKButton.Padding = new System.Windows.Forms.Padding(7, 3, 7, 3);
            this._OKButton.Size = new System.Drawing.Size(80, 60);
            this._OKButton.TabIndex = 5;
            this._OKButton.Text = "OK";
            this._OKButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._OKButton.UseVisualStyleBackColor = true;
            this._OKButton.Click += new System.EventHandler(this._OKButton_Click);
            // 
            // _CancelButton
            // 
            this._CancelButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._CancelButton.AutoSize = true;
            this._CancelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._CancelButton.Location = new System.Drawing.Point(593, 174);
            this._CancelButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.Padding = new System.Windows.Forms.Padding(7, 3, 7, 3);
            this._CancelButton.Size = new System.Drawing.Size(80, 60);
            this._CancelButton.TabIndex = 4;
            this._CancelButton.TabStop = false;
            this._CancelButton.Text = "Cancel";
            this._CancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._CancelButton.UseVisualStyleBackColor = true;
            this._CancelButton.Click += new System.EventHandler(this._CancelButton_Click);
            // 
            // _TableLayoutPanel
            // 
            this._TableLayoutPanel.AutoSize = true;
            this._TableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._TableLayoutPanel.ColumnCount = 3;
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TableLayoutPanel.Controls.Add(this._OKButton, 1, 4);
            this._TableLayoutPanel.Controls.Add(this._CancelButton, 2, 4);
            this._TableLayoutPanel.Controls.Add(this._LayerDirectoryChooser, 0, 0);
            this._TableLayoutPanel.Controls.Add(this._LayerNameLabel, 0, 1);
            this._TableLayoutPanel.Controls.Add(this._LayerNameTextbox, 1, 1);
            this._TableLayoutPanel.Controls.Add(this._DividerPanel, 0, 2);
            this._TableLayoutPanel.Controls.Add(this.label1, 0, 3);
            this._TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._TableLayoutPanel.Name = "_TableLayoutPanel";
            this._TableLayoutPanel.RowCount = 5;
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._TableLayoutPanel.Size = new System.Drawing.Size(676, 237);
            this._TableLayoutPanel.TabIndex = 0;
            // 
            // _LayerDirectoryChooser
            // 
            this._LayerDirectoryChooser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._TableLayoutPanel.SetColumnSpan(this._LayerDirectoryChooser, 3);
            this._LayerDirectoryChooser.Label = "Layer Path:";
            this._LayerDirectoryChooser.Location = new System.Drawing.Point(3, 3);
            this._LayerDirectoryChooser.MinimumSize = new System.Drawing.Size(128, 30);
            this._LayerDirectoryChooser.Name = "_LayerDirectoryChooser";
            this._LayerDirectoryChooser.Size = new System.Drawing.Size(670, 32);
            this._LayerDirectoryChooser.TabIndex = 0;
            this._LayerDirectoryChooser.PathChanged += new System.EventHandler(this._LayerDirectoryChooser_PathChanged);
            // 
            // _DividerPanel
            // 
            this._DividerPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._DividerPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._TableLayoutPanel.SetColumnSpan(this._DividerPanel, 3);
            this._DividerPanel.Location = new System.Drawing.Point(3, 105);
            this._DividerPanel.Name = "_DividerPanel";
            this._DividerPanel.Size = new System.Drawing.Size(670, 4);
            this._DividerPanel.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this._TableLayoutPanel.SetColumnSpan(this.label1, 3);
            this.label1.Location = new System.Drawing.Point(3, 151);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(590, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Tip: You can add multiple layers by dragging and dropping files from Windows Explo" +
    "rer directly onto the Map Layers window.";
            // 
            // AddLayerForm
            // 
            this.AcceptButton = this._OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this._CancelButton;
            this.ClientSize = new System.Drawing.Size(676, 237);
            this.ControlBox = false;
            this.Controls.Add(this._TableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AddLayerForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Layer Form";
            this.TopMost = true;
            this._TableLayoutPanel.ResumeLayout(false);
            this._TableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
