/*
 * Collects a new user-defined sign in a property grid and inserts it into the SIGN_MUTCD table.
 * The constructor that takes the current MUTCD fills the grid through PopulateGrid, which keys
 * each row by a SignLibraryFields id, and the save handler reads values back by those same ids, so
 * both must agree on ids and value types. On save, the handler checks the required text and
 * rejects a duplicate code. It then shrinks the image to fit 350 by 350 and serializes it as BMP,
 * storing null when the result's hash matches the default empty image. After a successful insert
 * NewSign holds the created item and the form closes; any failure is shown to the user and the
 * form stays open.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Linq;
using System.Drawing.Imaging;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL.Security;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using static VELVATEC.Common.DB.DALUtils;
using VELVATEC.Roadsoft.LDC.Sign.Properties;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using VisualHint.SmartPropertyGrid;
using System.Drawing;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Sign
{
    /// <summary>Dialog that saves a new user-defined sign to the sign library database.</summary>
    public class AddSignLibraryItemForm : RSLDCBaseForm
    {
        public AddSignLibraryItemForm()
        {
            this.InitializeComponent();

            //button images
            this._CancelButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.cancel;
            this._SaveButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.accept;

            //set look on grid
            this._SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);

            //this is the hash of an empty sign image used to determine if user chose a new image for the sign to null them before saving to DB.
            using (MemoryStream memoryStream = new MemoryStream())
            {
                byte[] bytes = null;
                // The default image is serialized as BMP, the same format the save handler uses
                // for the chosen image, so identical pictures give identical hashes.
                Resources.EmptySignImage.Save(memoryStream, ImageFormat.Bmp);
                bytes = memoryStream.ToArray();
                this._EmptySignImageHash = Security.CreateHashString(bytes);
            }
        }

        /// <summary>Constructor that stores the currently selected MUTCD and fills the grid</summary>
        public AddSignLibraryItemForm(string currentSelection)
            : this()
        {
            // Replaced with the new code after a successful insert.
            this._CurrentMutcd = currentSelection;
            // The grid must be filled before Save is pressed; the parameterless constructor leaves
            // it empty and the save handler depends on its rows.
            this.PopulateGrid();
        }

        #region Properties

        /// <summary>returns the new sign</summary>
        internal SignLibraryItemWindows NewSign
        {
            // Null until an insert succeeds; callers read it after the dialog closes to get the
            // saved sign.
            get { return this._NewSign; }
        }

        #endregion

        #region Events

        /// <summary>Saves new sign and adds to lib</summary>
        private void _SaveButton_Click(object sender, EventArgs e)
        {
            // Any exception, including the wrapped database error, reaches the outer catch and is
            // shown to the user. Close is then skipped, so the entered values stay editable.
            try
            {
                //get mutcd from smart property grid
                string customMutcd = this._SmartPropertyGrid.FindProperty((int)SignLibraryFields.Mutcd).Property.Value.GetValue().ToSafeString().Trim();
                string description = this._SmartPropertyGrid.FindProperty((int)SignLibraryFields.Description).Property.Value.GetValue().ToSafeString().Trim();

                //required fields
                if (customMutcd.IsNullOrEmpty() || description.IsNullOrEmpty())
                {
                    MessageBox.Show(this, "MUTCD and description must be filled.", "Missing Data", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                //test existence
                if (SignLibraryItem.MutcdExists(customMutcd))
                {
                    MessageBox.Show(this, "MUTCD already exists.", "Duplicate Sign", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                //functional category
                FunctionalClass functionalCategory = (FunctionalClass)this._SmartPropertyGrid.FindProperty((int)SignLibraryFields.FuncCategory).Property.Value.GetValue();

                BackgroundColor functionalColor = (BackgroundColor)this._SmartPropertyGrid.FindProperty((int)SignLibraryFields.BackgroundColor).Property.Value.GetValue();
                LegendColor legendColor =  (LegendColor)this._SmartPropertyGrid.FindProperty((int)SignLibraryFields.LegendColor).Property.Value.GetValue();


                //sheet shape
                SheetShape sheetShape = (SheetShape)this._SmartPropertyGrid.FindProperty((int)SignLibraryFields.SheetShape).Property.Value.GetValue();
                //bold symbol
                bool boldSymbol = (bool)this._SmartPropertyGrid.FindProperty((int)SignLibraryFields.BoldSymbol).Property.Value.GetValue();
                LegendColor AuxColor1 = (LegendColor)this._SmartPropertyGrid.FindProperty((int)SignLibraryFields.AuxColor1).Property.Value.GetValue();
                LegendColor AuxColor2 = (LegendColor)this._SmartPropertyGrid.FindProperty((int)SignLibraryFields.AuxColor2).Property.Value.GetValue();

                //get image
                Image signImage = (Image)this._SmartPropertyGrid.FindProperty((int)SignLibraryFields.Image).Property.Value.GetValue();
                //check size
                signImage = this.GetResizedImage(signImage);
                //get bytes from image to store on sign
                byte[] imageData = null;
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // BMP here and in the constructor keeps the hash comparison below meaningful.
                    signImage.Save(memoryStream, ImageFormat.Bmp);
                    imageData = memoryStream.ToArray();
                }

                //if user didn't choose a different image, save null image to db so it is rendered using VML text symbols
                if (Security.CreateHashString(imageData) == this._EmptySignImageHash)
                {
                    imageData = null;
                }

                try
                {
                    //save sign in the database
                    VELVATEC.Common.DB.DALUtils.DAL.Inline.ExecuteNonQuery(VELVATEC.Roadsoft.Sign.PCL.OM.DAL.OMDAL.ConnectionProvider, true, @"INSERT INTO SIGN_MUTCD (Code, Description, SignType, FuncCat, SignImage, BackgroundColor,LegendColor, AuxColor1, AuxColor2, BoldSymbol, SheetShape, bCommon) 
		                                 VALUES (@MUTCD, @Descr, @SignType, @FuncCat, @SignImage, @BackColor, @LegColor, @AuxColor1, @AuxColor2, @BoldSymbol, @SheetShape, 0)", "@MUTCD", customMutcd, "@Descr", description, "@SignType", (int)SignType.Regulatory, "@FuncCat", functionalCategory, "@SignImage", imageData, "@BackColor", functionalColor, "@LegColor", legendColor, "@AuxColor1", AuxColor1, "@AuxColor2", AuxColor2, "@BoldSymbol", boldSymbol, "@SheetShape", sheetShape);
                    _CurrentMutcd = customMutcd;

                    //return new sign
                    this._NewSign = new SignLibraryItemWindows(imageData, customMutcd, description, SignType.Regulatory, functionalCategory, functionalColor, legendColor, AuxColor1, AuxColor2, boldSymbol, sheetShape);

                }
                catch (Exception ex)
                {
                    // Wraps any failure from the insert or from building the item with a message
                    // saying the code was not saved; the outer catch displays it.
                    throw new SignOMException("Error saving user-defined MUTCD code. MUTCD Code not saved.", ex);
                }


                // Reached only when the insert and the NewSign assignment both succeeded.
                this.Close();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        #endregion

        #region Methods

        /// <summary>Mantain the autoresize code for images put in by user</summary>
        private Image GetResizedImage(Image image)
        {
            // Example: a 700 by 350 image gives a width factor of 0.5 and a height factor of 1.0;
            // the smaller, 0.5, yields 350 by 175. A 400 by 1000 image gives 0.875 and 0.35, so
            // 140 by 350.
            int treshHoldWidth = 350;
            int treshHoldHeight = 350;

            // Images within both limits are returned as the same instance, neither copied nor
            // disposed.
            if ((image.Width <= treshHoldWidth) && (image.Height <= treshHoldHeight))
            {
                //thumbnail image fits within specified size
                return image;
            }

            //calculate ratio of size exceeded for height and width to be used for scaling down
            double scalingFactorForWidth = (double)treshHoldWidth / (double)image.Width;
            double scalingFactorForHeight = (double)treshHoldHeight / (double)image.Height;

            //decide on the scaling ratio to be used by choosing the minimum of the width and height ratio
            double scalingFactor = (scalingFactorForWidth < scalingFactorForHeight ? scalingFactorForWidth : scalingFactorForHeight);

            //calculate new height and width for thumbnail image with maintained aspect ratio
            int newThumbnailHeight = Convert.ToInt32(image.Height * scalingFactor);
            // Convert.ToInt32 rounds to the nearest whole pixel rather than truncating.
            int newThumbnailWidth = Convert.ToInt32(image.Width * scalingFactor);

            //create new thumbnail image
            Image imgScale = image.GetThumbnailImage(newThumbnailWidth, newThumbnailHeight, null, IntPtr.Zero);

            //re open modified thumbnail image through a memory stream
            using (MemoryStream memoryStream = new MemoryStream())
            {
                //save to memory stream
                imgScale.Save(memoryStream, ImageFormat.Png);
                //rewind
                memoryStream.Seek(0, SeekOrigin.Begin);
                //restore image from memory stream
                Image resizedImage;
                // An image decoded from a stream depends on that stream, so it is copied into a
                // new Bitmap before the stream is disposed.
                using (Image streamImage = Image.FromStream(memoryStream))
                {
                    resizedImage = new Bitmap(streamImage);
                }
                //release original sign image
                image.Dispose();
                // The stream is disposed when this block exits; the returned bitmap is a copy
                // that does not depend on it for later drawing or saving.
                return resizedImage;
            }
        }

        /// <summary>fills the grid with the fields of the new sign</summary>
        internal void PopulateGrid()
        {
            // Clearing first lets the method be called again without duplicating rows.
            this._SmartPropertyGrid.Clear();

            PropertyEnumerator rootsPE = this._SmartPropertyGrid.AppendRootCategory(0, "Enter New Sign to Add to Sign Library");

            // Each row's integer id is a SignLibraryFields value, and the save handler finds rows
            // by these ids and casts their values to the types declared here.
            this._SmartPropertyGrid.AppendManagedProperty(rootsPE, (int)SignLibraryFields.Mutcd, "MUTCD", typeof(string), "", "");

            PropertyEnumerator descriptionColumn = this._SmartPropertyGrid.AppendManagedProperty(rootsPE, (int)SignLibraryFields.Description, "Description", typeof(string), "", "");

            // A triple-height row with multiline look and feel lets the description span several
            // lines.
            descriptionColumn.Property.HeightMultiplier = 3;
            descriptionColumn.Property.Look = new PropertyMultilineEditLook();
            descriptionColumn.Property.Feel = this._SmartPropertyGrid.GetRegisteredFeel("multilineedit");

            this._SmartPropertyGrid.AppendManagedProperty(rootsPE, (int)SignLibraryFields.FuncCategory, "Functional Category", typeof(FunctionalClass), FunctionalClass.Regulatory, "");
            // A read-only display row whose value the save handler does not read.
            this._SmartPropertyGrid.AppendManagedProperty(rootsPE, (int)SignLibraryFields.SignType, "Sign Type", typeof(string), "User Defined", "").SetPropertyReadOnly();
            this._SmartPropertyGrid.AppendManagedProperty(rootsPE, (int)SignLibraryFields.BackgroundColor, "Background Color", typeof(BackgroundColor), BackgroundColor.Yellow, "");
            this._SmartPropertyGrid.AppendManagedProperty(rootsPE, (int)SignLibraryFields.LegendColor, "Legend Color", typeof(LegendColor), LegendColor.None, "");
            PropertyEnumerator boldSymbolPE = this._SmartPropertyGrid.AppendManagedProperty(rootsPE, (int)SignLibraryFields.BoldSymbol, "Bold Symbol", typeof(bool), false, "");
            boldSymbolPE.Property.Feel = this._SmartPropertyGrid.GetRegisteredFeel("checkbox");
            boldSymbolPE.Property.Look = new PropertyCheckboxLook();
            this._SmartPropertyGrid.AppendManagedProperty(rootsPE, (int)SignLibraryFields.SheetShape, "Sheet Shape", typeof(SheetShape), SheetShape.Rectangle, "");
            this._SmartPropertyGrid.AppendManagedProperty(rootsPE, (int)SignLibraryFields.AuxColor1, "Auxiliary Color 1", typeof(LegendColor), LegendColor.None, "");
            this._SmartPropertyGrid.AppendManagedProperty(rootsPE, (int)SignLibraryFields.AuxColor2, "Auxiliary Color 2", typeof(LegendColor), LegendColor.None, "");
            // A spacer row with a blank label and id 99, placed just before the image row.
            this._SmartPropertyGrid.AppendManagedProperty(rootsPE, (int)SignLibraryFields.BlankLine, "   ", typeof(System.String), "", "").SetPropertyReadOnly();
            // Defaults to the empty sign image, whose hash the save handler compares against.
            this._SmartPropertyGrid.AppendManagedProperty(rootsPE, (int)SignLibraryFields.Image, "Sign Image", typeof(Image), Resources.EmptySignImage, "");
            this._SmartPropertyGrid.AdjustLabelColumn();
        }

        #endregion

        #region Winform Designer generated code

        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._SmartPropertyGrid = new PropertyGrid();
            this._CancelButton = new Button();
            this._SaveButton = new Button();
            this._RootTableLayoutPanel = new TableLayoutPanel();
            this._ButtonsTableLayoutPanel = new TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this._RootTableLayoutPanel.SuspendLayout();
            this._ButtonsTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // _SmartPropertyGrid
            this._SmartPropertyGrid.BorderStyle = BorderStyle.FixedSingle;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 3);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = PropertyGrid.NavigationKeyModes.Enter;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(304, 253);
            this._SmartPropertyGrid.TabIndex = 4;
            this._SmartPropertyGrid.TabKeyNavigationMode = PropertyGrid.TabKeyNavigationModes.CellNavigation;
            this._SmartPropertyGrid.Text = "Add to Sign Library";
            this._SmartPropertyGrid.ToolTipMode = PropertyGrid.ToolTipModes.OverwritingToolTip;
            // _CancelButton
            this._CancelButton.Anchor = AnchorStyles.Right;
            this._CancelButton.AutoSize = true;
            this._CancelButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._CancelButton.DialogResult = DialogResult.Cancel;
            this._CancelButton.Location = new System.Drawing.Point(229, 3);
            this._CancelButton.MinimumSize = new Size(0, 60);
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.Padding = new Padding(3);
            this._CancelButton.Size = new System.Drawing.Size(72, 60);
            this._CancelButton.TabIndex = 8;
            this._CancelButton.Text = "&Cancel";
            this._CancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this._CancelButton.UseVisualStyleBackColor = true;
            // _SaveButton
            this._SaveButton.Anchor = AnchorStyles.Right;
            this._SaveButton.AutoSize = true;
            this._SaveButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._SaveButton.Location = new System.Drawing.Point(159, 3);
            this._SaveButton.MinimumSize = new Size(0, 60);
            this._SaveButton.Name = "_SaveButton";
            this._SaveButton.Padding = new Padding(3);
            this._SaveButton.Size = new System.Drawing.Size(64, 60);
            this._SaveButton.TabIndex = 9;
            this._SaveButton.Text = "&Save";
            this._SaveButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._SaveButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this._SaveButton.UseVisualStyleBackColor = true;
            this._SaveButton.Click += new EventHandler(this._SaveButton_Click);
            // _RootTableLayoutPanel
            this._RootTableLayoutPanel.ColumnCount = 1;
            this._RootTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this._RootTableLayoutPanel.Controls.Add(this._ButtonsTableLayoutPanel, 0, 1);
            this._RootTableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 0);
            this._RootTableLayoutPanel.Dock = DockStyle.Fill;
            this._RootTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RootTableLayoutPanel.Name = "_RootTableLayoutPanel";
            this._RootTableLayoutPanel.RowCount = 2;
            this._RootTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this._RootTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._RootTableLayoutPanel.Size = new System.Drawing.Size(310, 331);
            this._RootTableLayoutPanel.TabIndex = 10;
            // _ButtonsTableLayoutPanel
            this._ButtonsTableLayoutPanel.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this._ButtonsTableLayoutPanel.AutoSize = true;
            this._ButtonsTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._ButtonsTableLayoutPanel.ColumnCount = 2;
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._ButtonsTableLayoutPanel.Controls.Add(this._CancelButton, 1, 0);
            this._ButtonsTableLayoutPanel.Controls.Add(this._SaveButton, 0, 0);
            this._ButtonsTableLayoutPanel.Location = new System.Drawing.Point(3, 262);
            this._ButtonsTableLayoutPanel.Name = "_ButtonsTableLayoutPanel";
            this._ButtonsTableLayoutPanel.RowCount = 1;
            this._ButtonsTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._ButtonsTableLayoutPanel.Size = new System.Drawing.Size(304, 66);
            this._ButtonsTableLayoutPanel.TabIndex = 11;
            // AddSignLibraryItemForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(310, 331);
            this.Controls.Add(this._RootTableLayoutPanel);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(326, 370);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(326, 370);
            this.Name = "AddSignLibraryItemForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Add Sign to Library";
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this._RootTableLayoutPanel.ResumeLayout(false);
            this._RootTableLayoutPanel.PerformLayout();
            this._ButtonsTableLayoutPanel.ResumeLayout(false);
            this._ButtonsTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Integer ids of the grid rows; each must be unique, and the save handler relies on them
        /// matching the rows PopulateGrid creates.
        /// </summary>
        internal enum SignLibraryFields
        {
            Mutcd = 1,
            Description = 2,
            FuncCategory = 3,
            SignType = 4,
            Image = 5,
            BackgroundColor = 6,
            LegendColor = 7,
            BoldSymbol = 8,
            SheetShape = 9,
            AuxColor1 = 10,
            AuxColor2 = 11,
            BlankLine = 99,
        }

        private string _CurrentMutcd;
        private SignLibraryItemWindows _NewSign;
        /// <summary>
        /// Hash of the default image as BMP, computed once in the constructor.
        /// </summary>
        private string _EmptySignImageHash;
        private System.ComponentModel.IContainer components;
        public PropertyGrid _SmartPropertyGrid;
        private Button _CancelButton;
        private Button _SaveButton;
        private TableLayoutPanel _RootTableLayoutPanel;
        private TableLayoutPanel _ButtonsTableLayoutPanel;

        #endregion
    }
}
