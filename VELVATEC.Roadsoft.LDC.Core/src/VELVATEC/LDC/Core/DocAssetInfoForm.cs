using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;
using DALRINOR.Common;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Shared.FileStore;
using DALRINOR.Roadsoft.Shared.PCL;
using System.Threading;
using DALRINOR.Common.PCL.UtilityTypes;
using DALRINOR.Common.PCL.Gui;

namespace VELVATEC.LDC.Core
{
    public partial class DocAssetInfoForm : RSLDCBaseForm
    {
        internal BindingList<LDCDocStoreFile> _Files;
        private LDCDocStoreFile _current;
        internal LDCPhotoStoreManager _FileManager;
        internal RoadsoftModuleType _currentModule;
        private MemoryStream ms;
        private Size check_resize;

        public LDCDocStoreFile CurrentFile
        {
            get
            {
                return _current;
            }
        }

        /// <summary>
        /// Gets the list of shown photos at the time this form is shown. Modifying the 
        /// list you return will not change the list of photos the form is using
        /// </summary>
        public List<LDCDocStoreFile> Files
        {
            get
            {
                // Returns a copy, so callers cannot change the form's list.
                return _Files.ToList();
            }
        }

        /// <summary>
        /// Gets the file store manager being used by this form
        /// </summary>
        public FileStoreManager FileStoreManager
        {
            get
            {
                // This is null when the manager is not a FileStoreManager.
                return this._FileManager as FileStoreManager;
            }
        }

        /// <summary>
        /// Initializes a new instance of the DocAssetInfoForm class
        /// </summary>
        /// <param name="files">The files this form shows</param>
        /// <param name="FileManager">The file manager to use. Deleting files will only delete them from
        /// this file manager, and to save them to the database, the file manager will have to be flushed</param>
        public DocAssetInfoForm(List<LDCDocStoreFile> files, LDCPhotoStoreManager FileManager, RoadsoftModuleType module)
        {
            InitializeComponent();

            _FileManager = FileManager;
            // BindingList wraps the caller's list without copying it, so removals here also change
            // the list passed in.
            _Files = new BindingList<LDCDocStoreFile>(files);

            _currentModule = module;
        }

        private void DocAssetInfoForm_ResizeEnd(object sender, EventArgs e)
        {
            try
            {
                //Makes sure that the form size has changed, otherwise, ignore everything
                if (check_resize == this.Size)
                {
                    return;
                }
                //Checks that the grid actually has stuff in it
                if (_ValuesGrid.Rows.Count <= 0)
                {
                    return;
                }
                //Checks if something is selected (something should be, but you never know)
                if (_ValuesGrid.SelectedRows.Count > 0)
                {
                    PopulateData();
                }
                check_resize = this.Size;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        protected void DocAssetInfoForm_Shown(object sender, EventArgs e)
        {
            // This replaces the designer's binding source with the file list.
            _ValuesGrid.DataSource = _Files;
            fetchDocsForModuleToolStripMenuItem.Text = "Get all " + this._currentModule.Description + " Docs";
        }

        /// <summary>
        /// Changes the current item being displayed (and all associated data)
        /// </summary>
        protected void _ValuesGrid_SelectionChanged(object sender, EventArgs e)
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

        protected void _InfoGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
        {
            //Timing/other delaying objects for the save process
            string method = "DocAssetInfoForm_SavePropertyChange";
            // The save is held per edited file, so selecting another file before it runs neither
            // saves that file instead nor folds its own edit into this one.
            LDCDocStoreFile file = _current;
            if (DelayedEventHandler.DelayedEvent(file, method, true))
                return;

            DelayedEventHandler.DelayedEvent(file, method, SynchronizationContext.Current, 500, delegate
            {
                file.Save();
            });
        }

        internal enum FileType
        {
            Photo, //0
            Doc,    //1
            PDF,    //2
            other   //3
        }

        protected void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            //Makes reference to the file that the database returns
            LDCDocStoreFile file = this._current;
            FileInfo fi = new FileInfo(file.OriginalFilename);
            byte[] data = file.File;

            //Decides which of the file types applies
            FileType decision = decider(fi);

            switch (decision)
            {
                case FileType.Doc: PrepPopulateNonPhoto();
                    break;
                case FileType.Photo: PrepPopulatePhoto();
                    break;
                // PDF and other files need no preparation here; the completed handler chooses what
                // they display.
                case FileType.PDF: break;
                case FileType.other: break;
            }
            //This sets the memory stream
            ms = new MemoryStream(data, false);
            e.Result = file;

        } // end backgroundWorker_DoWork

        protected void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Another file was selected while this one loaded: that one is loaded now instead.
                if (e.Error == null && e.Result != _current)
                {
                    backgroundWorker.RunWorkerAsync();
                    return;
                }
                PropertyEnumerator propenum = null;

                //Leverage the propenum
                propenum = _InfoGrid.AppendRootCategory(0, "Info");
                // Edits write to OriginalFilename on _current directly.
                _InfoGrid.AppendProperty(propenum, _current.FSID, "Filename", _current, "OriginalFilename", "");
                // This shows the form's module, not the file's, and it is read-only.
                _InfoGrid.AppendManagedProperty(propenum, _current.FSID, "Current Module", typeof(string), _currentModule.Description, "").SetPropertyReadOnly();

                StringBuilder modules = new StringBuilder();
                var _mods = _current.GetAllReferencedModules();
                if (_mods != null)
                {
                    foreach (var m in _mods)
                    {
                        modules.Append(m.Description).Append('\n');
                    }
                    if (modules.Length > 0)
                    {
                        // Drops the trailing newline. "Roads\nSigns\n" becomes "Roads\nSigns".
                        modules.Remove(modules.Length - 1, 1);
                    }
                }

                //Trying to break for newlines
                PropertyEnumerator pt = _InfoGrid.AppendProperty(propenum, _current.FSID, "Comment", _current, "Comment", "");
                // A multiline editor five rows tall lets the comment hold line breaks.
                pt.Property.Look = new PropertyMultilineEditLook();
                pt.Property.HeightMultiplier = 5;

                FileInfo fi = new FileInfo(this._current.OriginalFilename);

                //Decides which of the file types applies
                FileType decision = decider(fi);

                switch (decision)
                {
                    case FileType.Doc: PrepPopulateNonPhoto();
                        break;
                    // PDFs get only the icon. For "other", the picture box keeps whatever it last
                    // showed.
                    case FileType.PDF: PrepPopulateNonPhoto();
                        break;
                    // A photo that failed to load shows its error, not the previous file's stream.
                    case FileType.Photo: if (e.Error != null) throw e.Error;
                        PopulatePhoto();
                        break;
                    case FileType.other: break;
                }

            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }

        } // end backgroundWorker_RunWorkerCompleted

        protected void _display_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                string path = string.Empty;
                using (var dialog = new FolderBrowserDialog())
                {

                    // Cancel returns before anything is written.
                    if (dialog.ShowDialog(this) == DialogResult.Cancel)
                        return;

                    path = dialog.SelectedPath;
                }

                _current.WriteFile(path, true);
                // Opens the copy just written into the chosen folder with its associated
                // application.
                System.Diagnostics.Process.Start(System.IO.Path.Combine(path, _current.OriginalFilename));

            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        protected void _SearchTextBox_Search(object sender, EventArgs e)
        {
            try
            {
                //Suspend binding to keep the grid from becoming blank at any point
                (BindingContext[_ValuesGrid.DataSource] as CurrencyManager).SuspendBinding();

                //Hides every row before the search is applied
                _ValuesGrid.Rows.Cast<DataGridViewRow>().ToList().ForEach(delegate(DataGridViewRow row)
                {
                    // A DataGridView will not hide the row at the currency manager's position
                    // while binding is active, which is why binding is suspended first.
                    row.Visible = false;
                });

                //Makes the search string lower case
                var tosearch = _SearchTextBox.Text.ToSafeString().ToLower();

                //Iterates through rows. Based on a comparison between the cell in the grid and the string in the
                //textbox, the row is either kept or thrown out
                foreach (DataGridViewRow row in _ValuesGrid.Rows)
                {
                    // A match in either direction shows the row. Searching "road" shows
                    // "road.jpg", and so does "road.jpg.old". An empty search is contained in
                    // every name, so every row shows again. Cells[1] is the filename column,
                    // because column 0 is the hidden image column.
                    bool contains = row.Cells[1].Value.ToSafeString().ToLower().Contains(tosearch);
                    bool contained = tosearch.Contains(row.Cells[1].Value.ToSafeString().ToLower());
                    if (contains || contained)
                    {
                        row.Visible = true;
                    }
                }
                (BindingContext[_ValuesGrid.DataSource] as CurrencyManager).ResumeBinding();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        } // end _SearchTextBox_Search

        protected void DocAssetInfoForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (backgroundWorker.IsBusy)
            {
                backgroundWorker.CancelAsync();
            }
            backgroundWorker.Dispose();
            // Disposing the grid clears its selection, which must not select a row again.
            _ValuesGrid.SelectionChanged -= _ValuesGrid_SelectionChanged;

            // Files still loading are aborted so no load continues after the form is gone.
            foreach (FileStoreFile f in _Files)
            {
                if (f.WaitingOnLoad)
                {
                    f.AbortLoad();
                }
            }
        }

        protected virtual void _InfoGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                //Deletes a file from a given module
                if (e.PropertyEnum.Property.Comment.CompareTo("ModuleDelete") == 0)
                {
                    // This changes only the file manager, which has to be flushed for the change
                    // to reach the database. ClearSelection then lets PopulateData fall back to
                    // the first remaining row.
                    _FileManager.DeleteFromModule(_current, _currentModule);
                    _Files.Remove(_current);
                    _ValuesGrid.ClearSelection();
                    _pictureBox.Image = null;
                    PopulateData();
                } //end delete from module
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        } // end _InfoGrid_HyperlinkClick

        private void _ReplaceMapSelection_Click(object sender, EventArgs e)
        {
        }

        private void appendToMapSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void removeFromListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (_ValuesGrid.SelectedRows.Count == 0)
                {
                    return;
                }
                (BindingContext[_ValuesGrid.DataSource] as CurrencyManager).SuspendBinding();
                // Only the first selected row is removed, since the grid allows single selection
                // only.
                _Files.Remove((LDCDocStoreFile)_ValuesGrid.SelectedRows[0].DataBoundItem);
                (BindingContext[_ValuesGrid.DataSource] as CurrencyManager).ResumeBinding();
                PopulateData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void fetchDocsForModuleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Duplicates by FSID are dropped, keeping the first one. FSIDs 7, 7, 9 give 7, 9.
                var ret = _FileManager.GetFiles(_currentModule).GroupBy(q => q.FSID).Select(group => group.First());
                // This replaces the list rather than adding to it, so files removed earlier come
                // back, and Files and FormClosing see only the new list.
                _Files = new BindingList<LDCDocStoreFile>(ret.ToList());
                _ValuesGrid.DataSource = _Files;
                PopulateData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        } // end fetchDocsForModuleToolStripMenuItem_Click

        /// <summary>
        /// Changes what data is being shown in the table
        /// </summary>
        protected void PopulateData()
        {
            // The info grid is cleared before the empty check, so an empty list leaves it blank.
            _InfoGrid.Clear();
            using (ProgressHelper pHelper = new ProgressHelper("Loading File..."))
            {
                if (_ValuesGrid.Rows.Count == 0)
                {
                    return;
                }
                if (_ValuesGrid.SelectedRows.Count == 0)
                {
                    // Selecting a row raises SelectionChanged, which calls this method again
                    // before the next line runs.
                    _ValuesGrid.Rows[0].Selected = true;
                }
                _current = _ValuesGrid.SelectedRows[0].DataBoundItem as LDCDocStoreFile;
                
                // The run in progress still completes; its completed handler starts the worker
                // again when the file it loaded is no longer the selected one.
                if (backgroundWorker.IsBusy)
                {
                    if (!backgroundWorker.CancellationPending)
                    {
                        backgroundWorker.CancelAsync();
                        return;
                    }
                }
                else
                {
                    backgroundWorker.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Alters what kind of widget data is displayed in
        /// </summary>
        /// <param name="file">The file being decided</param>
        private FileType decider(FileInfo file)
        {
            //intializes return value
            FileType d = FileType.other;

            List<string> allowed_photo = new List<string> { ".jpg", ".jpe", ".jpeg", ".jfi", ".jfif", ".png", ".bmp", ".exif" };
            List<string> allowed_doc = new List<string> { ".doc", ".txt", ".odt" };
            List<string> allowed_pdf = new List<string> { ".pdf" };

            // The photo list is checked first. A name without an extension has an empty Extension
            // and stays "other".
            if (allowed_photo.Contains(file.Extension, new CaselessStringComparer()))
            {
                d = FileType.Photo; // Can use System.Drawing.Image
            }
            else if (allowed_doc.Contains(file.Extension, new CaselessStringComparer()))
            {
                d = FileType.Doc; // Can't use System.Drawing.Image
            }
            else if (allowed_pdf.Contains(file.Extension, new CaselessStringComparer()))
            {
                d = FileType.PDF; // Can't use System.Drawing.Image
            }
            return d;
        }

        /// <summary>
        /// populates the data into the width and height of the picturebox
        /// </summary>
        private void PopulatePhoto()
        {
            _pictureBox.Visible = true;

            // The thumbnail is drawn into a separate bitmap, so the picture box keeps nothing tied
            // to ms or to this image, which is disposed at the end of the block.
            using (Image image = Image.FromStream(ms))
            {
                // find the smallest amount to shrink the image
                int _x = Math.Min(image.Width, _pictureBox.Width);
                int _y = Math.Min(image.Height, _pictureBox.Height);

                // set the size of the image to that
                double scale = Math.Min((double)_pictureBox.Width / (double)image.Width, (double)_pictureBox.Height / (double)image.Height);

                // Scale can exceed 1, so small images are enlarged as well as shrunk. A 1200x800
                // image in a 406x294 box takes scale 0.338 and becomes about 406x270. A 100x50
                // image takes 4.06 and becomes 406x203.
                int width = (int)(scale * image.Width), height = (int)(scale * image.Height);
                Image thumb = new Bitmap(width, height);
                using (Graphics graphic = Graphics.FromImage(thumb))
                {
                    graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    graphic.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    graphic.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                    graphic.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

                    graphic.DrawImage(image, 0, 0, width, height); // (image, whitespace x, whitespace y, width, height)
                    _pictureBox.Image = thumb;
                }
            }
            _pictureBox.Refresh();
        } // end PopulatePhoto

        /// <summary>
        /// Checks that the file can be opened as a bitmap
        /// </summary>
        private void PrepPopulatePhoto()
        {
            try
            {
                this.DoOnUIThread(delegate { _pictureBox.Image = null; }, true); // clears the image, on the UI thread as the worker calls this

                MemoryStream ms = new MemoryStream(_current.File);
                // This only tests whether the bytes decode. The local ms hides the field, so the
                // stream PopulatePhoto uses is not touched.
                Image.FromStream(ms); //try the image
            }
            catch (Exception e)
            {
                throw new LDCCoreException("Stored file (" + _current.OriginalFilename + ") does not appear to be a valid image format.", e);
            }
        } // end PrepPopulatePhoto

        /// <summary>
        /// Changes the background to the appropriate image
        /// </summary>
        private void PrepPopulateNonPhoto() {
            Icon _ico = SystemIcons.WinLogo;
            _ico = _current.FileIcon;
            this.DoOnUIThread(delegate { _pictureBox.Image = _ico.ToBitmap(); }, true);
        }
    }
}
