/*
 * A dialog for one framework map correction request: it shows the request's map image on the left
 * and a property grid on the right, where the user fills in a title, a submission description and
 * personal notes. The constructor stores the request, loads its bitmap and builds the grid. The
 * grid rows are appended against that same request object, so the OK handler reads the user's
 * edits straight from it. OK saves only when the title and the description are non-empty. Cancel
 * closes through its designer-set DialogResult and never calls Save.
 */
using DALRINOR.SmartPropertyGrid;
using System;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Shared.OM;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.Shared
{
    public class FWChangeAddForm : RSLDCBaseForm
    {
        /// <summary>
        /// The request being edited; grid rows are bound to it and OK validates and saves it.
        /// </summary>
        private FWChange _FWChange;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button _OKButton;
        private System.Windows.Forms.Button _CancelButton;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private TatukGIS.NDK.WinForms.TGIS_ViewerWnd _Viewer;
        private System.Windows.Forms.PictureBox _MapPicture;

        /// <summary>
        /// Create frame correct form for setting up the PR frame attribute.
        /// </summary>
        /// <param name="fwChange">The framework map correction request to edit.</param>
        public FWChangeAddForm(FWChange fwChange)
            :base()
        {
            // Must run first, because the lines below use the buttons, picture box and grid it
            // creates.
            InitializeComponent();

            this._CancelButton.Image = Properties.Resources.cancel;
            this._OKButton.Image = Properties.Resources.accept;

            _FWChange = fwChange;

            //Set image
            this._MapPicture.Image = fwChange.GetBitmap();

            //Setup the spg
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            // Runs after SetStyle so the rows are added to a grid that already has its style.
            PopulateSmartPropertyGrid();
        }

        /// <summary>
        /// Clears the grid first, so calling this again rebuilds the rows instead of duplicating
        /// them. Date, version, latitude and longitude are always read-only, and Title,
        /// SubmissionDescription and PersonalNotes are the only editable rows.
        /// </summary>
        private void PopulateSmartPropertyGrid()
        {
            //Clear all items from spg.
            _SmartPropertyGrid.Clear();

            //Add CreateData to spg.
            PropertyEnumerator root = _SmartPropertyGrid.AppendRootCategory(0, "Framework Map Correction Request Data");
            PropertyEnumerator prop;

            string strSPGDisplayName, strSPGComment;
            // The lambda names the property. The call fills the two out strings, which are reused
            // for every row below.
            SharedUtils.SmartPropertyGridInformation(out strSPGDisplayName, out strSPGComment, () => _FWChange.CreatedDate);
            prop = _SmartPropertyGrid.AppendProperty(root, 0, strSPGDisplayName, _FWChange, strSPGComment, "Date and time when the request was created.");
            // The designer sets tab navigation to skip read-only properties, so Tab moves past
            // rows like this one.
            prop.Property.Value.ReadOnly = true;

            SharedUtils.SmartPropertyGridInformation(out strSPGDisplayName, out strSPGComment, () => _FWChange.FrameworkVersion);
            prop = _SmartPropertyGrid.AppendProperty(root, 0, strSPGDisplayName, _FWChange, strSPGComment, "The current framework base map version.");
            prop.Property.Value.ReadOnly = true;

            SharedUtils.SmartPropertyGridInformation(out strSPGDisplayName, out strSPGComment, () => _FWChange.Latitude);
            prop = _SmartPropertyGrid.AppendProperty(root, 0, strSPGDisplayName, _FWChange, strSPGComment, "The latitude for the center point of the image.");
            prop.Property.Value.ReadOnly = true; ;

            SharedUtils.SmartPropertyGridInformation(out strSPGDisplayName, out strSPGComment, () => _FWChange.Longitude);
            prop = _SmartPropertyGrid.AppendProperty(root, 0, strSPGDisplayName, _FWChange, strSPGComment, "The longitude for the center point of the image.");
            prop.Property.Value.ReadOnly = true;


            // With no PR number, the PR number and road name rows are left out entirely rather
            // than shown empty.
            if(_FWChange.PRNo != null)
            {
                SharedUtils.SmartPropertyGridInformation(out strSPGDisplayName, out strSPGComment, () => _FWChange.PRNo);
                prop = _SmartPropertyGrid.AppendProperty(root, 0, strSPGDisplayName, _FWChange, strSPGComment, "The PR number for the currently selected PR.");
                prop.Property.Value.ReadOnly = true;

                SharedUtils.SmartPropertyGridInformation(out strSPGDisplayName, out strSPGComment, () => _FWChange.RoadName);
                prop = _SmartPropertyGrid.AppendProperty(root, 0, strSPGDisplayName, _FWChange, strSPGComment, "The road name for the currently selected PR.");
                prop.Property.Value.ReadOnly = true;
            }
           
            SharedUtils.SmartPropertyGridInformation(out strSPGDisplayName, out strSPGComment, () => _FWChange.Title);
            prop = _SmartPropertyGrid.AppendProperty(root, 0, strSPGDisplayName, _FWChange, strSPGComment,
                "This title is submitted with the framework base map correction request to the Center for Shared Solutions (CSS) [required].");
            // Bounds the title's string length at 100. The yellow background and bold font mark
            // this row and the description as required.
            prop.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorStringLength(100);
            prop.Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            prop.Property.Font = new System.Drawing.Font(prop.Property.Font, System.Drawing.FontStyle.Bold);

            SharedUtils.SmartPropertyGridInformation(out strSPGDisplayName, out strSPGComment, () => _FWChange.SubmissionDescription);
            prop = _SmartPropertyGrid.AppendProperty(root, 0, strSPGDisplayName, _FWChange, strSPGComment,
                "This description is used to indicate a summary of what needs to be changed/updated and is submitted with the framework base map correction request to the Center for Shared Solutions (CSS) [required].",
                new System.ComponentModel.EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));
            // A multiline editor with a row height of four, so longer descriptions can be typed
            // and read in place.
            prop.Property.Look = new PropertyMultilineEditLook();
            prop.Property.HeightMultiplier = 4;
            prop.Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            prop.Property.Font = new System.Drawing.Font(prop.Property.Font, System.Drawing.FontStyle.Bold);

            // Notes get no highlight and no check in the OK handler, so they may be left empty.
            SharedUtils.SmartPropertyGridInformation(out strSPGDisplayName, out strSPGComment, () => _FWChange.PersonalNotes);
            prop = _SmartPropertyGrid.AppendProperty(root, 0, strSPGDisplayName, _FWChange, strSPGComment,
                "Personal notes are not submitted with the framework base map correction request to the Center for Shared Solutions (CSS).",
                new System.ComponentModel.EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));
            prop.Property.Look = new PropertyMultilineEditLook();
            prop.Property.HeightMultiplier = 4;

        }

        /// <summary>
        /// Checks the title, then the description. Either one empty shows a message and returns
        /// with the dialog still open and nothing saved. Only when both pass are Save,
        /// DialogResult.OK and Close run.
        /// </summary>
        private void _OKButton_Click(object sender, EventArgs e)
        {
            //Check for entries
            if(_FWChange.Title.Length == 0)
            {
                MessageBox.Show(this, "Please enter a title.", "Enter Title", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (_FWChange.SubmissionDescription.Length == 0)
            {
                MessageBox.Show(this, "Please enter a submission description.", "Enter Submission Description", 
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            //Save the data.
            _FWChange.Save();

            //Signal ok
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A two-column table with the viewer and picture box in a fill column and the grid in a
        /// fixed 328-pixel column. A 40-pixel button row spans both columns. The buttons flow right
        /// to left, so Cancel sits rightmost. Only OK has a Click handler.
        /// </summary>
        private void InitializeComponent()
        {
            TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem unknownCoordinateSystem = new TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FWChangeAddForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._Viewer = new TatukGIS.NDK.WinForms.TGIS_ViewerWnd();
            this._MapPicture = new System.Windows.Forms.PictureBox();
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this._CancelButton = new System.Windows.Forms.Button();
            this._OKButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this._Viewer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._MapPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 328F));
            this.tableLayoutPanel1.Controls.Add(this._Viewer, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._SmartPropertyGrid, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(808, 464);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // _Viewer
            // 
            this._Viewer.AllowDrop = true;
            this._Viewer.BackColor = System.Drawing.SystemColors.Window;
            this._Viewer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._Viewer.Controls.Add(this._MapPicture);
            this._Viewer.Copyright = "TatukGIS Developer Kernel. 10.42.0.15400  (c)2000-2016 TatukGIS. ALL RIGHTS RESERVED.";
            unknownCoordinateSystem.DescriptionEx = null;
            unknownCoordinateSystem.ReversedCoordinates = false;
            this._Viewer.CS = unknownCoordinateSystem;
            this._Viewer.Cursor = System.Windows.Forms.Cursors.Default;
            this._Viewer.CursorForDrag = System.Windows.Forms.Cursors.Default;
            this._Viewer.CursorForEdit = System.Windows.Forms.Cursors.Default;
            this._Viewer.CursorForSelect = System.Windows.Forms.Cursors.Default;
            this._Viewer.CursorForUserDefined = System.Windows.Forms.Cursors.Default;
            this._Viewer.CursorForZoom = System.Windows.Forms.Cursors.Default;
            this._Viewer.CursorForZoomEx = System.Windows.Forms.Cursors.Default;
            this._Viewer.Device = TatukGIS.NDK.TGIS_Device.Window;
            this._Viewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Viewer.FullPaint = true;
            this._Viewer.Location = new System.Drawing.Point(3, 3);
            this._Viewer.MultiUserMode = TatukGIS.NDK.TGIS_MultiUser.Default;
            this._Viewer.Name = "_Viewer";
            this._Viewer.PrinterModeForceBitmap = false;
            this._Viewer.PrinterTileSize = 1024;
            this._Viewer.PrintFooter = null;
            this._Viewer.PrintFooterFont = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Viewer.PrintFooterFontColor = System.Drawing.SystemColors.WindowText;
            this._Viewer.PrintSubtitle = null;
            this._Viewer.PrintSubtitleFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Viewer.PrintSubtitleFontColor = System.Drawing.SystemColors.WindowText;
            this._Viewer.PrintTitle = null;
            this._Viewer.PrintTitleFont = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Viewer.PrintTitleFontColor = System.Drawing.SystemColors.WindowText;
            this._Viewer.RotationAngle = 0D;
            this._Viewer.ScaleAsFloat = 1D;
            this._Viewer.ScaleAsText = "1:1";
            this._Viewer.SelectionColor = System.Drawing.Color.White;
            this._Viewer.SelectionPattern = null;
            this._Viewer.Size = new System.Drawing.Size(474, 418);
            this._Viewer.TabIndex = 6;
            this._Viewer.TemporaryScaleInternal = 0D;
            this._Viewer.View3D = false;
            this._Viewer.ViewportOffset = new System.Drawing.Point(0, 0);
            this._Viewer.Zoom = 0D;
            this._Viewer.ZoomEx = 0D;
            // 
            // _MapPicture
            // 
            this._MapPicture.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._MapPicture.Dock = System.Windows.Forms.DockStyle.Fill;
            this._MapPicture.Location = new System.Drawing.Point(0, 0);
            this._MapPicture.Name = "_MapPicture";
            this._MapPicture.Size = new System.Drawing.Size(470, 414);
            this._MapPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._MapPicture.TabIndex = 2;
            this._MapPicture.TabStop = false;
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 90;
            this._SmartPropertyGrid.CommentsVisibility = true;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.LabelColumnWidthRatio = 0.35D;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(483, 3);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.ArrowKeys;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.Color.WhiteSmoke;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.ShowAdditionalIndentation = true;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(322, 418);
            this._SmartPropertyGrid.TabIndex = 5;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.TabKeySkipReadonlyProperties;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnValuesAndLabels;
            // 
            // flowLayoutPanel1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel1, 2);
            this.flowLayoutPanel1.Controls.Add(this._CancelButton);
            this.flowLayoutPanel1.Controls.Add(this._OKButton);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 427);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.flowLayoutPanel1.Size = new System.Drawing.Size(802, 34);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // _CancelButton
            // 
            this._CancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._CancelButton.AutoSize = true;
            this._CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._CancelButton.Location = new System.Drawing.Point(727, 3);
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this._CancelButton.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this._CancelButton.Size = new System.Drawing.Size(72, 29);
            this._CancelButton.TabIndex = 9;
            this._CancelButton.Text = "&Cancel";
            this._CancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this._CancelButton.UseVisualStyleBackColor = true;
            // 
            // _OKButton
            // 
            this._OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._OKButton.AutoSize = true;
            this._OKButton.Location = new System.Drawing.Point(667, 3);
            this._OKButton.Name = "_OKButton";
            this._OKButton.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this._OKButton.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._OKButton.Size = new System.Drawing.Size(54, 29);
            this._OKButton.TabIndex = 8;
            this._OKButton.Text = "&OK";
            this._OKButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._OKButton.UseVisualStyleBackColor = true;
            this._OKButton.Click += new System.EventHandler(this._OKButton_Click);
            // 
            // FWChangeAddForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(808, 464);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FWChangeAddForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Framework Map Correction Request";
            this.tableLayoutPanel1.ResumeLayout(false);
            this._Viewer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._MapPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
