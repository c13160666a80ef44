/*
 * Lists the documents and photos attached to the data manager's current feature in a grid, and
 * lets the user add, open, delete, rename and inspect them. Feature changes, the form's Load event
 * and store deletions all go through PopulateData, which empties the grid and then builds one row
 * per stored file. _Dictonary links each row to its store file, and every context menu action
 * looks its files up there. Photo rows also go into _LoadLater, and backgroundWorker fills their
 * thumbnails when it finishes. Renaming lays temporary text boxes over the name cell, and Rename
 * either saves the new name or drops the edit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL.UtilityTypes;
using DALRINOR.Common.Utils;
using DALRINOR.Entity.View.WinForms;
using VELVATEC.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.FileStore;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// Clear empties the grid, the icon cache and both row maps together, so no row from an earlier
    /// feature stays behind as a key.
    /// </summary>
    public class DocsForm : BindingDockContent
    {
        private readonly IModuleDataManager _DataManager;
        /// <summary>
        /// The keys are the grid's own DataGridViewRow objects, so a lookup needs a row from the
        /// current grid; after a reload, older row references find nothing.
        /// </summary>
        private readonly Dictionary<DataGridViewRow, LDCDocStoreFile> _Dictonary;
        /// <summary>
        /// Photo rows that still need their thumbnail. Until backgroundWorker completes, each shows
        /// the icon it was added with.
        /// </summary>
        private readonly Dictionary<DataGridViewRow, LDCPhotoStoreFile> _LoadLater;
        private DocAssetInfoForm _AssetForm;
        /// <summary>
        /// The rename overlay fields exist only while a rename is in progress; Rename sets both
        /// back to null.
        /// </summary>
        private TextBox _EditFileName;
        private TextBox _EditBackground;
        private IContainer components;
        private Button _AddNew;
        private TableLayoutPanel tableLayoutPanel1;
        private ImageList imageList;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem toolStripMenuItemOpen;
        private ToolStripMenuItem toolStripMenuItemDelete;
        private ToolStripMenuItem toolStripMenuItemRename;
        private ToolStripMenuItem toolStripMenuItemDetails;
        private DALRINOR.WinForms.Controls.SearchTextBox _SearchTextBox;
        private DataGridView dataGrid;
        private PictureBox SelectedIcon;
        private Label SelectedLabel;
        private BackgroundWorker backgroundWorker;
        private CheckBox _EntireSelectionCheckbox;
        private DataGridViewImageColumn ImageColumn;
        private DataGridViewTextBoxColumn NameColumn;

        /// <summary>
        /// FileManager is cast to FileStoreManager here and in several methods, so a data manager
        /// whose FileManager is another type throws InvalidCastException on that cast.
        /// </summary>
        public DocsForm(IModuleDataManager dataManager) : base(null)
        {
            // InitializeComponent runs first because the lines below use controls that it creates.
            InitializeComponent();
            _AddNew.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.add;
            // Hooked to Opening so the row under the pointer is selected before the menu shows.
            contextMenuStrip.Opening += CellRightClickSelect;
            _DataManager = dataManager;
            _Dictonary = new Dictionary<DataGridViewRow, LDCDocStoreFile>();
            _LoadLater = new Dictionary<DataGridViewRow, LDCPhotoStoreFile>();

            _DataManager.CurrentDataChanged += _DataManager_CurrentDataChanged;
            ((FileStoreManager)_DataManager.FileManager).FileDeleted += _DataManager_FileDeleted;
        }

        /// <summary>
        /// Every chosen path is stored and listed before UpdateFeature runs. The menu is then
        /// enabled because the grid may now have rows.
        /// </summary>
        private void _AddNew_Click(Object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog myOpenFileDialog = new OpenFileDialog
                    {
                        Title = "Browse for File to Associate with this feature",
                        Filter = "Formats Allowed|*.pdf;*.doc;*.docx;*.txt;*.rtf;*.odt;*.md;*.xls;*.xlsx;*.csv;*.ods;*.ppt;*.pptx;*.odp;*.jpg;*.jpeg;*.png;*.gif;*.bmp;*.tiff;*.svg;*.webp;*.zip;*.rar;*.7z;*.tar;*.gz;*.dwg;*.dxf",
                        Multiselect = true
                    })
                {
                    // Cancel returns before anything is stored.
                    if (myOpenFileDialog.ShowDialog(this) == DialogResult.Cancel)
                        return;
                    AddItems(myOpenFileDialog.FileNames);
                    _DataManager.UpdateFeature();
                    contextMenuStrip.Enabled = true;
                    contextMenuStrip.Update();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Makes a right-click select the row under the pointer. Row rectangles are in grid
        /// coordinates, so the grid's Location is added and RectangleToScreen converts the result
        /// for comparison with Cursor.Position. A row that is already selected is skipped, so a
        /// multi-row selection survives a right-click on one of its rows. The comparisons are
        /// strict, so a point on a row's edge matches no row.
        /// </summary>
        private void CellRightClickSelect(object sender, EventArgs e)
        {
            var position = Cursor.Position;
            foreach (DataGridViewRow row in dataGrid.Rows)
            {
                var recr = dataGrid.GetRowDisplayRectangle(row.Index, true);
                recr.X = recr.X + dataGrid.Location.X;
                recr.Y = recr.Y + dataGrid.Location.Y;
                recr = RectangleToScreen(recr);

                if (position.X > recr.X && position.X < recr.X + recr.Width
                    && position.Y > recr.Y && position.Y < recr.Y + recr.Height
                    && !row.Selected)
                {
                    dataGrid.ClearSelection();
                    row.Selected = true;
                    dataGrid.CurrentCell = row.Cells[0];
                    return;
                }
            }
        }

        /// <summary>
        /// Reuses the Open handler, which opens every selected row, not just the clicked cell.
        /// </summary>
        private void DataGrid_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                ToolStripMenuItemOpen_Click(sender, e);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// The Add button is enabled only while a feature is selected, and the list is rebuilt or
        /// emptied to match.
        /// </summary>
        private void _DataManager_CurrentDataChanged(object sender, EventArgs e)
        {
            try
            {
                if (_DataManager.HasSelection())
                {
                    PopulateData();
                    _AddNew.Enabled = true;
                }
                else
                {
                    Clear();
                    _AddNew.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Any deletion reported by the store reloads the whole list and updates the feature.
        /// </summary>
        private void _DataManager_FileDeleted(object sender, FileStoreEventArgs e)
        {
            try
            {
                PopulateData();
                _DataManager.UpdateFeature();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void DocsForm_Load(object sender, EventArgs e)
        {
            try
            {
                PopulateData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Enter commits the edit; Leave below also commits, and Rename detaches both handlers so
        /// only one of them runs.
        /// </summary>
        private void _EditFileName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode.Equals(Keys.Return))
                Rename();
        }

        private void _EditFileName_Leave(object sender, EventArgs e)
        {
            Rename();
        }

        /// <summary>
        /// Hides every listed row, then shows each row whose lowercased name contains the filter or
        /// is contained in it. An empty filter matches every name, and the filter "report.pdf" also
        /// shows a row named "report". The selected label and icon are reset first.
        /// </summary>
        private void _SearchTextBox_Search(object sender, EventArgs e)
        {
            try
            {
                SelectedLabel.ResetText();
                SelectedIcon.Image = SelectedIcon.InitialImage;
                string searchfilter = ((TextBox)_SearchTextBox).Text.ToSafeString().ToLower();
                _Dictonary.Keys.ToList().ForEach(row =>
                {
                    row.Visible = false;
                });
                foreach (DataGridViewRow row in _Dictonary.Keys)
                {
                    if (row.Cells[NameColumn.Name].Value.ToSafeString().ToLower().Contains(searchfilter) |
                       searchfilter.Contains(row.Cells[NameColumn.Name].Value.ToSafeString().ToLower()))
                    {
                        row.Visible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Only rows that are both visible and selected count, so rows hidden by the search are
        /// left out. With none, the method returns early, but the finally still reloads the list.
        /// </summary>
        private void ToolStripMenuItemDetails_Click(object sender, EventArgs e)
        {
            try
            {
                var analysisylist = new List<LDCDocStoreFile>();
                foreach (DataGridViewRow row in _Dictonary.Keys)
                {
                    if (row.Visible && row.Selected)
                    {
                        analysisylist.Add(_Dictonary[row]);
                    }
                }

                if (analysisylist.Count == 0)
                    return;

                // _AssetForm keeps the dialog reference; the using block disposes the dialog when
                // it closes.
                using (var assetform = _AssetForm = new DocAssetInfoForm(analysisylist, _DataManager.FileManager, _DataManager.ModuleType))
                    assetform.ShowDialog(this);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
            finally
            {
                PopulateData();
            }
        }

        /// <summary>
        /// Gets a fresh copy of each selected file from the store, writes them all to the temp docs
        /// folder, and only then starts each one by its original file name. Each file then opens in
        /// the program the system associates with it.
        /// </summary>
        private void ToolStripMenuItemOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // The folder is created on demand, so a missing temp folder does not make
                // WriteFile fail.
                string dir = CoreUtils.TempDocsPath;
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);

                List<LDCDocStoreFile> files = new List<LDCDocStoreFile>();
                foreach (DataGridViewRow row in dataGrid.SelectedRows)
                {
                    var file = _DataManager.FileManager.GetFile(_Dictonary[row].FSID, _Dictonary[row].Module, _Dictonary[row].FeatureID);
                    files.Add((LDCDocStoreFile)file);
                }
                foreach (LDCDocStoreFile file in files)
                {
                    file.WriteFile(dir, true);
                }
                foreach (LDCDocStoreFile file in files)
                {
                    Process.Start(Path.Combine(dir, file.OriginalFilename));
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// A single confirmation covers the whole selection; No leaves every row untouched.
        /// </summary>
        private void ToolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show(this, "Remove the selected document from the database?", "Delete Document",
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                // Deleting a document reloads the list with new rows, so each file is found again
                // by its FSID.
                foreach (var fsid in dataGrid.SelectedRows.Cast<DataGridViewRow>().Select(row => _Dictonary[row].FSID).ToList())
                    DeleteDoc(_Dictonary.Keys.First(row => _Dictonary[row].FSID == fsid));
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Runs only when exactly one row is selected. A borderless TextBox is placed over the name
        /// cell, on top of a read-only white TextBox that hides the cell text. The grid's menu
        /// stays disabled until Rename turns it back on.
        /// </summary>
        protected virtual void toolStripMenuItemRename_Click(object sender, EventArgs e)
        {
            if (dataGrid.SelectedRows.Count == 1)
            {
                dataGrid.ContextMenuStrip.Enabled = false;

                _EditFileName = new TextBox();
                Controls.Add(_EditFileName);
                _EditFileName.BorderStyle = BorderStyle.None;
                _EditFileName.Text = dataGrid.SelectedRows[0].Cells[1].Value.ToSafeString();
                _EditFileName.Size = new Size(NameColumn.Width, dataGrid.SelectedRows[0].Height);
                // The offset is measured from the bottom of the header: Index times this row's
                // height, then centred in the row. With header 23, row 22, index 2 and box height
                // 13, it gives 23 + 11 - 6 + 44 = 72 below the grid's top.
                _EditFileName.Location = new Point(
                    dataGrid.Location.X + ImageColumn.Width + 3,
                    dataGrid.Location.Y + dataGrid.ColumnHeadersHeight
                    + (dataGrid.SelectedRows[0].Height / 2) - _EditFileName.Height / 2
                    + (dataGrid.SelectedRows[0].Index * dataGrid.SelectedRows[0].Height));

                _EditBackground = new TextBox();
                Controls.Add(_EditBackground);
                _EditBackground.ReadOnly = true;
                _EditBackground.MinimumSize = new Size(NameColumn.Width, dataGrid.SelectedRows[0].Height);
                _EditBackground.Location = new Point(
                    dataGrid.Location.X + ImageColumn.Width + 1,
                    dataGrid.Location.Y + dataGrid.ColumnHeadersHeight
                    + (dataGrid.SelectedRows[0].Index * dataGrid.SelectedRows[0].Height));
                _EditBackground.BackColor = Color.White;
                _EditBackground.BringToFront();

                _EditFileName.BringToFront();
                Refresh();

                _EditFileName.Focus();
                // Selects the name up to the first dot, so typing replaces only the part before
                // it. For "a.b.pdf" only "a" is selected, and a name with no dot is selected
                // whole.
                int dotIndex = _EditFileName.Text.IndexOf('.');
                _EditFileName.Select(0, dotIndex >= 0 ? dotIndex : _EditFileName.Text.Length);

                _EditFileName.Leave += _EditFileName_Leave;
                _EditFileName.KeyDown += _EditFileName_KeyDown;
            }
        }

        #region PublicFunctions

        public string PersistString
        {
            get { return this.GetPersistString(); }
        }

        #endregion

        #region HelperFunctions

        /// <summary>
        /// Always clears first. With no data manager or no selection, it returns and leaves the
        /// list empty. Otherwise it lists every stored file for the module and current data,
        /// enables the menu only if there is at least one, and starts thumbnail loading for the
        /// queued photos.
        /// </summary>
        private void PopulateData()
        {
            Clear();

            if (_DataManager == null)
                return;

            if (!_DataManager.HasSelection())
                return;

            _AddNew.Visible = true;
            var list = _DataManager.FileManager.GetFiles(_DataManager.ModuleType, _DataManager.CurrentData);
            AddItems(list.ToArray());
            if (list.Count() > 0)
            {
                contextMenuStrip.Enabled = true;
                contextMenuStrip.Update();
            }
            // RunWorkerAsync throws while the worker is busy; a reload during thumbnail loading
            // lists its rows anyway and the running load's completion fills their thumbnails.
            if (!backgroundWorker.IsBusy)
                backgroundWorker.RunWorkerAsync(_LoadLater.Values.ToList());
        }

        /// <summary>
        /// Lists files that are already stored; nothing is written to the store.
        /// </summary>
        private void AddItems(LDCDocStoreFile[] fileStoreFiles)
        {
            foreach (LDCDocStoreFile file in fileStoreFiles)
                AddItem_helper(file);
        }

        /// <summary>
        /// imageList keeps one icon per extension. Only the first file with a given extension reads
        /// FileIcon; later files with that extension keep SystemIcons.WinLogo for their row image.
        /// </summary>
        private void AddItem_helper(LDCDocStoreFile file)
        {
            Icon icon = SystemIcons.WinLogo;
            FileInfo fi = new FileInfo(file.OriginalFilename);
            if (!imageList.Images.ContainsKey(fi.Extension))
            {
                icon = file.FileIcon;
                imageList.Images.Add(fi.Extension, icon);
            }

            int index;
            if (PhotoDecider(fi))
            {
                // Photos are fetched again as photo store files, so their thumbnails can be loaded
                // later through _LoadLater.
                var photo = (LDCPhotoStoreFile)_DataManager.FileManager.GetPhoto(file.FSID, file.Module, file.FeatureID);
                index = dataGrid.Rows.Add(icon.ToBitmap(), fi.Name);
                _LoadLater.Add(dataGrid.Rows[index], photo);
            }
            else
            { index = dataGrid.Rows.Add(icon.ToBitmap(), fi.Name); }

            _Dictonary.Add(dataGrid.Rows[index], file);
        }

        /// <summary>
        /// Unlike the overload above, this one writes each chosen path into the store.
        /// </summary>
        private void AddItems(string[] fileNames)
        {
            foreach (string fileName in fileNames)
                AddItem_helper(fileName);
        }

        /// <summary>
        /// Adds the file on disk to the store, as a photo if its extension is an image extension
        /// and as a document otherwise. A row is added only when the returned FSID is not already
        /// listed, so a store that returns an existing FSID gets no duplicate row. Photo rows get
        /// their 32 by 32 thumbnail right away, so they never enter _LoadLater.
        /// </summary>
        private void AddItem_helper(string fileName)
        {
            var fileToAdd = new FileInfo(fileName);
            Icon icon = SystemIcons.WinLogo;
            // The row always gets the file's own associated icon; imageList registers it only once
            // per extension.
            icon = Icon.ExtractAssociatedIcon(fileToAdd.FullName);
            if (!imageList.Images.ContainsKey(fileToAdd.Extension))
            {
                icon = Icon.ExtractAssociatedIcon(fileToAdd.FullName);
                imageList.Images.Add(fileToAdd.Extension, icon);
            }
            LDCDocStoreFile file = null;

            int index;

            if (PhotoDecider(fileToAdd))
            {
                var tmp = (LDCPhotoStoreFile)_DataManager.FileManager.AddPhoto(_DataManager.ModuleType, _DataManager.CurrentData, fileToAdd.FullName);
                if (!_Dictonary.Values.Select(val => val.FSID).Contains(tmp.FSID))
                {
                    index = dataGrid.Rows.Add(tmp.ToImage().GetThumbnailImage(32, 32, null, IntPtr.Zero), tmp.OriginalFilename);
                    file = tmp;
                    _Dictonary.Add(dataGrid.Rows[index], file);
                }
            }
            else
            {
                file = (LDCFileStoreFile)((FileStoreManager)_DataManager.FileManager).AddFile(_DataManager.ModuleType, _DataManager.CurrentData,
                                                                          fileToAdd.FullName, "");
                if (!_Dictonary.Values.Select(val => val.FSID).Contains(file.FSID))
                {
                    index = dataGrid.Rows.Add(icon.ToBitmap(), ((LDCFileStoreFile)file).OriginalFilename);
                    _Dictonary.Add(dataGrid.Rows[index], file);
                }
            }
        }

        /// <summary>
        /// Compares FileInfo.Extension, which keeps its leading dot and is empty for names without
        /// one, against PhotoStoreManager.ImageExtensions, ignoring case.
        /// </summary>
        private bool PhotoDecider(FileInfo file)
        {
            return PhotoStoreManager.ImageExtensions.Contains(file.Extension, new CaselessStringComparer());
        }

        /// <summary>
        /// Leaves _AddNew as it is; callers set its state.
        /// </summary>
        private void Clear()
        {
            SelectedLabel.ResetText();
            SelectedIcon.Image = SelectedIcon.InitialImage;
            dataGrid.Rows.Clear();
            imageList.Images.Clear();
            _Dictonary.Clear();
            _LoadLater.Clear();
            contextMenuStrip.Enabled = false;
            contextMenuStrip.Update();
        }

        /// <summary>
        /// Keeps deleting the first row until the grid is empty; each DeleteDoc call removes
        /// exactly one row from the grid.
        /// </summary>
        public void DeleteAllDocs()
        {
            while (dataGrid.Rows.Count > 0)
            {
                DeleteDoc(dataGrid.Rows[0]);
            }
        }

        /// <summary>
        /// The row is removed from the grid first, but it stays a key in both maps, so the lookups
        /// below still work. Photos are fetched again by FSID under the current module type and
        /// deleted as photos, while other files go to DeleteFile. The row leaves the maps only
        /// after the store call and UpdateFeature succeed.
        /// </summary>
        private void DeleteDoc(DataGridViewRow row)
        {
            dataGrid.Rows.Remove(row);
            FileInfo fi = new FileInfo(_Dictonary[row].OriginalFilename);
            if (PhotoDecider(fi))
            {
                var photo = (LDCPhotoStoreFile)_DataManager.FileManager.GetPhoto(_Dictonary[row].FSID, _DataManager.ModuleType, _Dictonary[row].FeatureID);
                _DataManager.FileManager.DeletePhoto(photo);
            }
            else
                ((FileStoreManager)_DataManager.FileManager).DeleteFile(_Dictonary[row]);

            _DataManager.UpdateFeature();
            _Dictonary.Remove(row);
            _LoadLater.Remove(row);

            dataGrid.Update();

        }

        /// <summary>
        /// Commits or drops the inline edit. Both handlers are detached first, so hiding the
        /// focused box cannot fire Leave and run Rename again on fields that have been set to null.
        /// A change is offered only when the text differs from the cell and does not start with a
        /// dot, so ".pdf" is ignored. On Yes, the new name is saved to the store and written to the
        /// cell. In every case both overlay boxes are hidden and released.
        /// </summary>
        private void Rename()
        {
            _EditFileName.Leave -= _EditFileName_Leave;
            _EditFileName.KeyDown -= _EditFileName_KeyDown;
            dataGrid.ContextMenuStrip.Enabled = true;
            if (!dataGrid.SelectedRows[0].Cells[1].Value.Equals(_EditFileName.Text)
                && !_EditFileName.Text.StartsWith(@"."))
            {
                if (MessageBox.Show(@"Change file name to " + _EditFileName.Text + @"?", @"Change File Name?",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question).Equals(DialogResult.Yes))
                {
                    // The file is looked up through the selected row, which is the same row the
                    // edit was opened on.
                    var file = (FileStoreFile)_Dictonary[dataGrid.SelectedRows[0]];
                    file.OriginalFilename = _EditFileName.Text;
                    ((FileStoreManager)_DataManager.FileManager).Save(file);
                    dataGrid.SelectedRows[0].Cells[1].Value = _EditFileName.Text;
                }
            }
            _EditBackground.Hide();
            _EditBackground = null;
            _EditFileName.Hide();
            _EditFileName = null;
        }

        #endregion region

        #region Background Loading

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs on the worker thread over the photos listed when it started, since the UI
                // thread may clear and refill _LoadLater meanwhile, and discards the results.
                // RunWorkerCompleted calls ToThumbnailImage again on the UI thread to fill the cells.
                foreach (LDCPhotoStoreFile photo in (List<LDCPhotoStoreFile>)e.Argument)
                    photo.ToThumbnailImage();
            }
            catch (Exception ex)
            {
                // Because the exception is caught here, RunWorkerCompleted still runs and fills
                // thumbnails for the rows then in _LoadLater.
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Runs on the UI thread and uses the current _LoadLater. Each photo row gets a 32 by 32
        /// thumbnail and its name from OriginalFilename, and rows stay in the map afterwards.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                foreach (DataGridViewRow row in _LoadLater.Keys)
                {
                    var fi = new FileInfo(_LoadLater[row].OriginalFilename);
                    row.SetValues(
                        _LoadLater[row].ToThumbnailImage().GetThumbnailImage(32, 32, null, IntPtr.Zero), fi.Name);
                }
                dataGrid.Refresh();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        #endregion

        #region Dispose

        /// Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // components holds contextMenuStrip and imageList, which InitializeComponent created
            // with it as their container.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocsForm));
            this._AddNew = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._EntireSelectionCheckbox = new System.Windows.Forms.CheckBox();
            this.SelectedLabel = new System.Windows.Forms.Label();
            this.SelectedIcon = new System.Windows.Forms.PictureBox();
            this._SearchTextBox = new DALRINOR.WinForms.Controls.SearchTextBox();
            this.dataGrid = new System.Windows.Forms.DataGridView();
            this.ImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRename = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SelectedIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _AddNew
            // 
            this.tableLayoutPanel1.SetColumnSpan(this._AddNew, 2);
            this._AddNew.Location = new System.Drawing.Point(0, 0);
            this._AddNew.Margin = new System.Windows.Forms.Padding(0);
            this._AddNew.Name = "_AddNew";
            this._AddNew.Size = new System.Drawing.Size(75, 50);
            this._AddNew.TabIndex = 0;
            this._AddNew.Text = "Add File";
            this._AddNew.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._AddNew.UseVisualStyleBackColor = true;
            this._AddNew.Visible = false;
            this._AddNew.Click += new System.EventHandler(this._AddNew_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this._EntireSelectionCheckbox, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this._AddNew, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.SelectedLabel, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.SelectedIcon, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.dataGrid, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(516, 533);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // _EntireSelectionCheckbox
            // 
            this._EntireSelectionCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._EntireSelectionCheckbox.AutoSize = true;
            this._EntireSelectionCheckbox.Location = new System.Drawing.Point(78, 30);
            this._EntireSelectionCheckbox.Name = "_EntireSelectionCheckbox";
            this._EntireSelectionCheckbox.Size = new System.Drawing.Size(144, 17);
            this._EntireSelectionCheckbox.TabIndex = 1;
            this._EntireSelectionCheckbox.Text = "Apply to entire selection?";
            this._EntireSelectionCheckbox.UseVisualStyleBackColor = true;
            this._EntireSelectionCheckbox.Visible = false;
            // 
            // SelectedLabel
            // 
            this.SelectedLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.SelectedLabel.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.SelectedLabel, 2);
            this.SelectedLabel.Location = new System.Drawing.Point(27, 514);
            this.SelectedLabel.Margin = new System.Windows.Forms.Padding(3);
            this.SelectedLabel.Name = "SelectedLabel";
            this.SelectedLabel.Size = new System.Drawing.Size(27, 13);
            this.SelectedLabel.TabIndex = 4;
            this.SelectedLabel.Text = "asdf";
            this.SelectedLabel.Visible = false;
            // 
            // SelectedIcon
            // 
            this.SelectedIcon.InitialImage = null;
            this.SelectedIcon.Location = new System.Drawing.Point(2, 511);
            this.SelectedIcon.Margin = new System.Windows.Forms.Padding(2);
            this.SelectedIcon.Name = "SelectedIcon";
            this.SelectedIcon.Size = new System.Drawing.Size(20, 20);
            this.SelectedIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.SelectedIcon.TabIndex = 1;
            this.SelectedIcon.TabStop = false;
            this.SelectedIcon.Visible = false;
            // 
            // _SearchTextBox
            // 
            this._SearchTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.SetColumnSpan(this._SearchTextBox, 3);
            this._SearchTextBox.Location = new System.Drawing.Point(3, 486);
            this._SearchTextBox.Name = "_SearchTextBox";
            this._SearchTextBox.SearchPrompt = "Find field...";
            this._SearchTextBox.Size = new System.Drawing.Size(510, 20);
            this._SearchTextBox.TabIndex = 8;
            this._SearchTextBox.Search += new System.EventHandler(this._SearchTextBox_Search);
            // 
            // dataGrid
            // 
            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AllowUserToResizeColumns = false;
            this.dataGrid.AllowUserToResizeRows = false;
            this.dataGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ImageColumn,
            this.NameColumn});
            this.tableLayoutPanel1.SetColumnSpan(this.dataGrid, 3);
            this.dataGrid.ContextMenuStrip = this.contextMenuStrip;
            this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid.Location = new System.Drawing.Point(3, 53);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.RowHeadersVisible = false;
            this.dataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGrid.Size = new System.Drawing.Size(510, 427);
            this.dataGrid.TabIndex = 9;
            this.dataGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGrid_CellContentDoubleClick);
            // 
            // ImageColumn
            // 
            this.ImageColumn.HeaderText = "Preview";
            this.ImageColumn.Name = "ImageColumn";
            this.ImageColumn.Width = 51;
            // 
            // NameColumn
            // 
            this.NameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.NameColumn.DataPropertyName = "FileName";
            this.NameColumn.HeaderText = "File Name";
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.AllowMerge = false;
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemOpen,
            this.toolStripMenuItemDelete,
            this.toolStripMenuItemRename,
            this.toolStripMenuItemDetails});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(110, 70);
            // 
            // toolStripMenuItemOpen
            // 
            this.toolStripMenuItemOpen.Name = "toolStripMenuItemOpen";
            this.toolStripMenuItemOpen.Size = new System.Drawing.Size(109, 22);
            this.toolStripMenuItemOpen.Text = "Open";
            this.toolStripMenuItemOpen.Click += new System.EventHandler(this.ToolStripMenuItemOpen_Click);
            // 
            // toolStripMenuItemDelete
            // 
            this.toolStripMenuItemDelete.Name = "toolStripMenuItemDelete";
            this.toolStripMenuItemDelete.Size = new System.Drawing.Size(109, 22);
            this.toolStripMenuItemDelete.Text = "Delete";
            this.toolStripMenuItemDelete.Click += new System.EventHandler(this.ToolStripMenuItemDelete_Click);
            // 
            // toolStripMenuItemRename
            // 
            this.toolStripMenuItemRename.Name = "toolStripMenuItemRename";
            this.toolStripMenuItemRename.Size = new System.Drawing.Size(109, 22);
            this.toolStripMenuItemRename.Text = "Rename";
            this.toolStripMenuItemRename.Click += new System.EventHandler(this.toolStripMenuItemRename_Click);
            // 
            // toolStripMenuItemDetails
            // 
            this.toolStripMenuItemDetails.Name = "toolStripMenuItemDetails";
            this.toolStripMenuItemDetails.Size = new System.Drawing.Size(109, 22);
            this.toolStripMenuItemDetails.Text = "Details";
            this.toolStripMenuItemDetails.Click += new System.EventHandler(this.ToolStripMenuItemDetails_Click);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(20, 20);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // DocsForm
            // 
            this.AutoHidePortion = 0.45;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(516, 533);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DocsForm";
            this.TabText = "Documents";
            this.Text = "Documents";
            this.Load += new System.EventHandler(this.DocsForm_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SelectedIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
