/*
 * A WinForms ListView that shows photo-store files as 128x128 thumbnails and can split them into a
 * georeferenced and a non-georeferenced group. Photos enter through AddPhoto for one file or
 * SetPhotos for a full replacement, which clears the view and then calls AddPhoto per file; every
 * item and its thumbnail share the file's GUID string as key. Each of the three events has its own
 * husher key, so batch work can mute the per-item events and raise one summary event instead. User
 * selection changes are delayed and batched, while SelectPhotos mutes them and reports directly.
 * Changing either grouping property rebuilds the groups, and dragging an item hands its
 * photo-store file to the drag operation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DALRINOR.Common;
using DALRINOR.Common.PCL;
using DALRINOR.Common.WinForms.DragDrop;
using DALRINOR.Common.Extensions.PCL;

using System.ComponentModel;
using System.Linq;
using System.IO;
using VELVATEC.Tatuk;

namespace VELVATEC.Roadsoft.Shared.FileStore
{
    /// <summary>
    /// Displays photos stored as <see cref="PhotoStoreFile"/>s in a user friendly way!
    /// </summary>
    public class PhotoStoreListView : ListView, INotifyPropertyChanged
    {
        /// <summary>
        /// Designer category shared by every property and event below.
        /// </summary>
        private const string CAT = "PhotoStore ListView";

        /// <summary>
        /// The defaults also appear in DefaultValue attributes, so the designer treats these texts
        /// as unchanged and does not write them out.
        /// </summary>
        internal const string DEFAULT_GEO_HEADER = "Georeferenced Photos";
        internal const string DEFAULT_NONGEO_HEADER = "Non-Georeferenced Photos";

        /// <summary>
        /// Read only when CreateGroups builds the groups; setting a new text later does not rename
        /// groups that already exist.
        /// </summary>
        private string _GeoRefedGroupHeaderText = DEFAULT_GEO_HEADER;
        private string _NonRefedGroupHeaderText = DEFAULT_NONGEO_HEADER;

        /// <summary>
        /// Owned by this control: AddPhoto adds one thumbnail per photo under the GUID string key,
        /// and ClearPhotos disposes them.
        /// </summary>
        private ImageList _ImageList;

        /// <summary>
        /// False by default, so no groups exist until it is first set to true.
        /// </summary>
        private bool _ShowGroups;
        private bool _ShowNonTaggedGroupFirst;

        /// <summary>
        /// Both stay null until grouping is first enabled, and DeleteGroups sets them back to null,
        /// so AddPhoto only reads them while ShowGroups is true.
        /// </summary>
        private ListViewGroup _GeoRefedGroup;
        private ListViewGroup _NonRefedGroup;

        private DragDropHelper _DragDropHelper;

        #region Events

        /// <summary>
        /// Plain objects used only as keys: SetPhotos and SelectPhotos open a HushHelper on one of
        /// them, and the matching On… method checks IsKeyHushed before raising.
        /// </summary>
        private object _PhotosClearedHusher = new object();
        private object _PhotosAddedHusher = new object();
        private object _SelectionChangedHusher = new object();

        #region PhotosCleared [Event]
        /// <summary>
        /// Raised when the photos on the map are cleared.
        /// </summary>
        [Description("Raised when the photos on the map are cleared.")]
        [Category(CAT)]
        public event EventHandler PhotosCleared;

        /// <summary>
        /// Raises the <see cref="PhotosCleared"/> event.
        /// </summary>
        private void OnPhotosCleared()
        {
            // Muted while SetPhotos clears the view, so a replacement does not report an empty
            // list first.
            if (HushHelper.IsKeyHushed(_PhotosClearedHusher)) { return; }

            // The handler is copied to a local so a subscriber that leaves between the null check
            // and the call cannot cause a null dereference.
            EventHandler handler = this.PhotosCleared;
            if (handler != null) { handler(this, EventArgs.Empty); }
        }
        #endregion

        #region PhotosAdded [Event]
        /// <summary>
        /// Raised when new photos are added.
        /// </summary>
        [Description("Raised when new photos are added.")]
        [Category(CAT)]
        public event PhotoStoreFilesEventHandler PhotosAdded;

        /// <summary>
        /// Raises the <see cref="PhotosAdded"/> event.
        /// </summary>
        private void OnPhotosAdded(IEnumerable<IPhotoStoreFile> psFiles)
        {
            // Muted during the per-file AddPhoto calls in SetPhotos, so subscribers get one event
            // with the whole list instead of one per photo.
            if (HushHelper.IsKeyHushed(_PhotosAddedHusher)) { return; }

            PhotoStoreFilesEventHandler handler = this.PhotosAdded;
            if (handler != null) { PhotoStoreFilesEventArgs e = new PhotoStoreFilesEventArgs(psFiles); handler(this, e); }
        }
        #endregion

        #region SelectionChanged [Event]
        /// <summary>
        /// Raised when the user changes the selection in the list view.
        /// </summary>
        [Description("Raised when the user changes the selection in the list view.")]
        [Category(CAT)]
        public event PhotoStoreFilesEventHandler SelectionChanged;

        /// <summary>
        /// Raises the <see cref="SelectionChanged"/> event.
        /// </summary>
        private void OnSelectionChanged(IEnumerable<IPhotoStoreFile> files)
        {
            // Muted while SelectPhotos sets Selected on each matching item.
            if (HushHelper.IsKeyHushed(_SelectionChangedHusher)) { return; }

            PhotoStoreFilesEventHandler handler = this.SelectionChanged;
            if (handler != null) { PhotoStoreFilesEventArgs e = new PhotoStoreFilesEventArgs(files); handler(this, e); }
        }
        #endregion

        #endregion Events

        #region Constructor
        /// <summary/>
        public PhotoStoreListView() : base()
        {
            // ImageList scales every added thumbnail to this 128x128 size.
            this._ImageList = new ImageList()
            {
                ImageSize = new Size(128, 128),
                ColorDepth = ColorDepth.Depth24Bit
            };

            // Only LargeImageList is set, so thumbnails show in the large icon view.
            this.LargeImageList = this._ImageList;


            // Drag handling reacts to the left mouse button; the two request handlers below supply
            // the effect and the data.
            this._DragDropHelper = new DragDropHelper(this, MouseButtons.Left, true);
            this._DragDropHelper.DragStartDataRequest += ddh_DragStartDataRequest;
            this._DragDropHelper.MouseDownDataRequest += ddh_MouseDownDataRequest;
        }

        /// <summary>
        /// Every mouse down offers Copy as the drag effect.
        /// </summary>
        private void ddh_MouseDownDataRequest(DragDropDataRequestEventArgs e)
        {
            e.DragDropEffects = DragDropEffects.Copy;
        }

        private void ddh_DragStartDataRequest(DragDropDataRequestEventArgs e)
        {
            // Finds the item under the drag start point; when the drag starts on empty space the
            // result is null and e.Data is left unset.
            var item = this.GetItemAt(e.Location.X, e.Location.Y);

            if (item != null)
            {
                // The cast relies on every item being a PhotoStoreListViewItem, which AddPhoto
                // ensures.
                PhotoStoreListViewItem psItem = (PhotoStoreListViewItem)item;
                e.Data = psItem.PhotoStoreFile;
            }
        }
        #endregion Constructor

        #region Properties
        #region GeoRefedGroupHeaderText [Property: string]
        /// <summary>
        /// Specifies the header text for the geo-ref'd group - assuming ShowGroups is true.
        /// </summary>
        [Description("Specifies the header text for the geo-ref'd group - assuming ShowGroups is true.")]
        [Category(CAT)]
        [DefaultValue(DEFAULT_GEO_HEADER)]
        public string GeoRefedGroupHeaderText
        {
            [DebuggerStepThrough]
            get { return _GeoRefedGroupHeaderText; }
            set
            {
                // The equality check keeps a no-op assignment from raising PropertyChanged.
                if (_GeoRefedGroupHeaderText != value)
                {
                    _GeoRefedGroupHeaderText = value;
                    OnPropertyChanged("GeoRefedGroupHeaderText");
                }
            }
        }
        #endregion

        #region NonRefedGroupHeaderText [Property: string]
        /// <summary>
        /// Specifies the header text for the non-geo-ref'd group - assuming ShowGroups is true.
        /// </summary>
        [Description("Specifies the header text for the non-geo-ref'd group - assuming ShowGroups is true.")]
        [Category(CAT)]
        [DefaultValue(DEFAULT_NONGEO_HEADER)]
        public string NonRefedGroupHeaderText
        {
            [DebuggerStepThrough]
            get { return _NonRefedGroupHeaderText; }
            set
            {
                if (_NonRefedGroupHeaderText != value)
                {
                    _NonRefedGroupHeaderText = value;
                    OnPropertyChanged("NonRefedGroupHeaderText");
                }
            }
        }
        #endregion

        #region ShowGroups [Property: bool]
        /// <summary>
        /// Indicates whether the items in the ListView will be displayed divided into geo-tagged/non-tagged groups.
        /// </summary>
        [Description("Indicates whether the items in the ListView will be divided into geo-tagged/non-tagged groups.")]
        [Category(CAT)]
        public bool ShowGroups
        {
            [DebuggerStepThrough]
            get { return _ShowGroups; }
            // Groups are rebuilt before PropertyChanged is raised, so listeners already see the
            // new layout.
            set { if (_ShowGroups != value) { _ShowGroups = value; UpdateGroups(); OnPropertyChanged("ShowGroups"); } }
        }
        #endregion

        #region ShowNonTaggedGroupFirst [Property: bool]
        /// <summary>
        /// Indicates whether the non-geotagged group will be displayed first in the ListView - ShowGroups is true!
        /// </summary>
        [Description("Indicates whether the non-geotagged group will be displayed first in the ListView - ShowGroups is true!")]
        [Category(CAT)]
        public bool ShowNonTaggedGroupFirst
        {
            [DebuggerStepThrough]
            get { return _ShowNonTaggedGroupFirst; }
            // Rebuilds the groups so the new order applies; with ShowGroups false, UpdateGroups
            // only runs DeleteGroups, which does nothing when no groups exist.
            set { if (_ShowNonTaggedGroupFirst != value) { _ShowNonTaggedGroupFirst = value; UpdateGroups(); OnPropertyChanged("ShowNonTaggedGroupFirst"); } }
        }
        #endregion
        #endregion Properties

        #region Methods
        #region Public
        #region AddPhoto
        /// <summary/>
        public void AddPhoto(IPhotoStoreFile psFile)
        {
            // Each shorter overload fills in the defaults for any delegate it leaves out: the file
            // name without extension as label, unchecked, and the GUID string as tag.
            this.AddPhoto(psFile, this.DefaultLabelMaker, this.DefaultCheckedMaker, this.DefaultTagMaker);
        }

        /// <summary/>
        public void AddPhoto(IPhotoStoreFile psFile, Func<PhotoStoreListViewItem, string> labelMaker)
        {
            this.AddPhoto(psFile, labelMaker, this.DefaultCheckedMaker, this.DefaultTagMaker);
        }

        /// <summary/>
        public void AddPhoto(IPhotoStoreFile psFile, Func<PhotoStoreListViewItem, bool> checkedDecider)
        {
            this.AddPhoto(psFile, this.DefaultLabelMaker, checkedDecider, this.DefaultTagMaker);
        }

        /// <summary/>
        public void AddPhoto(IPhotoStoreFile psFile, Func<PhotoStoreListViewItem, object> tagMaker)
        {
            this.AddPhoto(psFile, this.DefaultLabelMaker, this.DefaultCheckedMaker, tagMaker);
        }

        /// <summary/>
        public void AddPhoto(IPhotoStoreFile psFile, Func<PhotoStoreListViewItem, string> labelMaker, Func<PhotoStoreListViewItem, object> tagMaker)
        {
            this.AddPhoto(psFile, labelMaker, this.DefaultCheckedMaker, tagMaker);
        }

        /// <summary/>
        public void AddPhoto(IPhotoStoreFile psFile, Func<PhotoStoreListViewItem, string> labelMaker, Func<PhotoStoreListViewItem, bool> checkedDecider)
        {
            this.AddPhoto(psFile, labelMaker, checkedDecider, this.DefaultTagMaker);
        }

        /// <summary/>
        public void AddPhoto(IPhotoStoreFile psFile, Func<PhotoStoreListViewItem, bool> checkedDecider, Func<PhotoStoreListViewItem, object> tagMaker)
        {
            this.AddPhoto(psFile, this.DefaultLabelMaker, checkedDecider, tagMaker);
        }

        /// <summary/>
        public void AddPhoto(IPhotoStoreFile psFile, Func<PhotoStoreListViewItem, string> labelMaker, Func<PhotoStoreListViewItem, bool> checkedDecider, Func<PhotoStoreListViewItem, object> tagMaker)
        {
            // All three delegates are required, because the full overload calls each one once.
            if (psFile == null) { throw new ArgumentNullException("psFile", "Parameter 'psFile' can not be null."); }
            if (labelMaker == null) { throw new ArgumentNullException("labelMaker", "Parameter 'labelMaker' can not be null."); }
            if (checkedDecider == null) { throw new ArgumentNullException("checkedDecider", "Parameter 'checkedDecider' can not be null."); }
            if (tagMaker == null) { throw new ArgumentNullException("tagMaker", "Parameter 'tagMaker' can not be null."); }

            // The thumbnail is stored under the GUID string so the item can refer to it through
            // ImageKey instead of an index that would shift.
            this._ImageList.Images.Add(psFile.GUID.ToString(), psFile.ToThumbnailImage());

            PhotoStoreListViewItem psItem = new PhotoStoreListViewItem(psFile);
            psItem.Name = psFile.GUID.ToString();
            // Order matters for custom delegates: checkedDecider sees only Name set, labelMaker
            // also sees Checked and ImageKey, and tagMaker runs last and sees Text and ToolTipText
            // as well.
            psItem.Checked = checkedDecider(psItem);
            psItem.ImageKey = psFile.GUID.ToString();
            psItem.Text = labelMaker(psItem);
            // Y comes first, then X, each with three decimals, then the original file name on its
            // own line; for example Y = 47.12345 shows as "47.123°".
            psItem.ToolTipText = $"{psFile.Location.Y:0.000}°{Environment.NewLine}{psFile.Location.X:0.000}°{Environment.NewLine}{psFile.OriginalFilename}";
            psItem.Tag = tagMaker(psItem);


            // A group is assigned only while grouping is on, since the group fields are null
            // otherwise.
            if (this.ShowGroups)
            {
                // Coordinate2D.Empty means the photo has no location; CreateGroups uses the same
                // test, and the two must stay in step.
                if (psFile.Location == Coordinate2D.Empty)
                {
                    psItem.Group = this._NonRefedGroup;
                }
                else
                {
                    psItem.Group = this._GeoRefedGroup;
                }
            }

            this.Items.Add(psItem);


            // Raised once per photo, except when SetPhotos has muted it.
            OnPhotosAdded(new[] { psFile });
        }
        #endregion AddPhoto

        #region ClearPhotos
        /// <summary/>
        public void ClearPhotos()
        {
            // Items are removed first, so no remaining item refers to a thumbnail that is about to
            // be disposed.
            this.Items.Clear();

            // The images are gathered into a list, then the collection is cleared, and only then
            // is each gathered image disposed.
            var imgs = new List<Image>(this._ImageList.Images.Count);
            foreach (Image img in this._ImageList.Images)
            {
                imgs.Add(img);
            }
            this._ImageList.Images.Clear();
            imgs.ForEach(img => img.Dispose());
            
            // Muted when SetPhotos calls this.
            OnPhotosCleared();
        }
        #endregion ClearPhotos
        #region Private
        /// <summary>
        /// Builds both groups from the current header texts and places every existing item in one
        /// of them; UpdateGroups calls it only after any earlier groups have been removed.
        /// </summary>
        private void CreateGroups()
        {
            this._GeoRefedGroup = new ListViewGroup(this.GeoRefedGroupHeaderText) { HeaderAlignment = HorizontalAlignment.Left };
            this._NonRefedGroup = new ListViewGroup(this.NonRefedGroupHeaderText) { HeaderAlignment = HorizontalAlignment.Left };

            // The order of insertion sets the display order of the two groups.
            if (this.ShowNonTaggedGroupFirst)
            {
                this.Groups.Add(this._NonRefedGroup);
                this.Groups.Add(this._GeoRefedGroup);
            }
            else
            {
                this.Groups.Add(this._GeoRefedGroup);
                this.Groups.Add(this._NonRefedGroup);
            }


            // Items added before grouping was enabled are sorted into groups here using the same
            // location test as AddPhoto.
            foreach (PhotoStoreListViewItem psItem in this.Items.Cast<PhotoStoreListViewItem>())
            {
                if (psItem.PhotoStoreFile.Location == Coordinate2D.Empty)
                {
                    psItem.Group = this._NonRefedGroup;
                }
                else
                {
                    psItem.Group = this._GeoRefedGroup;
                }
            }
        }

        /// <summary>
        /// Items are detached before Groups is cleared, and the fields are set to null so that
        /// later code sees that no groups exist.
        /// </summary>
        private void DeleteGroups()
        {
            foreach (PhotoStoreListViewItem psItem in this.Items.Cast<PhotoStoreListViewItem>())
            {
                psItem.Group = null;
            }

            this.Groups.Clear();
            this._GeoRefedGroup = null;
            this._NonRefedGroup = null;
        }

        /// <summary/>
        public PhotoStoreListViewItem GetListViewItem(IPhotoStoreFile psFile)
        {
            // Linear search using reference equality on the file object; returns null when no item
            // holds that file.
            return this.Items.Cast<PhotoStoreListViewItem>().FirstOrDefault(pslvi => pslvi.PhotoStoreFile == psFile);
        }

        /// <summary/>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // The base call comes first, so the standard SelectedIndexChanged event still fires
            // even when the photo event is muted.
            base.OnSelectedIndexChanged(e);

            // Exits while SelectPhotos is muted, so no delayed event is scheduled for its changes.
            if (HushHelper.IsKeyHushed(_SelectionChangedHusher)) { return; }

            string key = "LV_SelectedIndexChangedd";
            // A new delayed callback is scheduled only when DelayedEvent reports none pending for
            // this key, so a burst of index changes, such as a shift-click over many items, leads
            // to one SelectionChanged.
            if (!DelayedEventHandler.DelayedEvent(this, key))
            {
                // The current synchronization context is passed along with a delay of 500 for the
                // callback that reads the selection.
                DelayedEventHandler.DelayedEvent(this, key, SynchronizationContext.Current, 500, () =>
                {
                    // The selection is read when the callback runs, not at the first change, so it
                    // reflects the final state after the burst.
                    List<IPhotoStoreFile> sFiles = this.SelectedItems.Cast<PhotoStoreListViewItem>().Select(pslvi => pslvi.PhotoStoreFile).ToList();
                    OnSelectionChanged(sFiles);
                }, true);
            }
        }

        /// <summary>
        /// Layout is suspended while groups are swapped, and finally resumes it even when creating
        /// the groups throws.
        /// </summary>
        private void UpdateGroups()
        {
            try
            {
                this.SuspendLayout();

                if (this.ShowGroups)
                {
                    // Existing groups are deleted before new ones are built, so changing
                    // ShowNonTaggedGroupFirst while grouped reorders them by a full rebuild.
                    if (this._GeoRefedGroup != null || this._NonRefedGroup != null) { this.DeleteGroups(); }
                    this.CreateGroups();
                }
                else
                {
                    this.DeleteGroups();
                }
            }
            finally
            {
                this.ResumeLayout();
            }
        }
        #endregion Private
        #endregion Public

        #region SelectPhotos
        /// <summary/>
        public void SelectPhotos(IEnumerable<IPhotoStoreFile> psFiles)
        {
            this.SelectPhotos(psFiles, true);
        }

        /// <summary/>
        public void SelectPhotos(IEnumerable<IPhotoStoreFile> psFiles, bool ensureLastIsVisible)
        {
            // A null sequence throws ArgumentNullException; an empty one selects nothing but still
            // raises SelectionChanged with an empty list.
            if (psFiles == null) { throw new ArgumentNullException("files", "Parameter 'files' can not be null."); }

            // Items are only set to selected, never deselected, so earlier selections remain;
            // files with no item in the view are skipped.
            List<PhotoStoreListViewItem> lvItems = this.Items.Cast<PhotoStoreListViewItem>().ToList();
            List<IPhotoStoreFile> photosToBeSelected = new List<IPhotoStoreFile>();

            // While muted, each Selected change still reaches OnSelectedIndexChanged but returns
            // there without scheduling the delayed event.
            using (new HushHelper(this._SelectionChangedHusher))
            {
                foreach (IPhotoStoreFile psFile in psFiles)
                {
                    var psLvi = lvItems.FirstOrDefault(lvi => lvi.PhotoStoreFile == psFile);
                    if (psLvi != null)
                    {
                        psLvi.Selected = true;
                        // Holds only the matched files in input order; a file given twice appears
                        // twice.
                        photosToBeSelected.Add(psLvi.PhotoStoreFile);
                    }
                }
            }



            // The last entry of SelectedIndices also covers items selected before this call, so it
            // is not necessarily the last file passed in.
            if (ensureLastIsVisible && this.SelectedIndices.Count > 0)
            {
                this.Items[this.SelectedIndices[this.SelectedIndices.Count - 1]].EnsureVisible();
            }

            // Raised after the mute ends and lists only the files this call matched, not items
            // that were already selected.
            OnSelectionChanged(photosToBeSelected);
        }
        #endregion SelectPhotos
        #region SetPhotos
        /// <summary>
        /// For example, an OriginalFilename of "C:\photos\IMG_0012.JPG" yields the label
        /// "IMG_0012".
        /// </summary>
        private string DefaultLabelMaker(PhotoStoreListViewItem psLvi)
        {
            return Path.GetFileNameWithoutExtension(psLvi.PhotoStoreFile.OriginalFilename);
        }

        private bool DefaultCheckedMaker(PhotoStoreListViewItem psLvi)
        {
            return false;
        }

        /// <summary>
        /// The default tag is the same GUID string used as Name and ImageKey.
        /// </summary>
        private object DefaultTagMaker(PhotoStoreListViewItem psLvi)
        {
            return psLvi.PhotoStoreFile.GUID.ToString();
        }

        /// <summary/>
        public void SetPhotos(PhotoStoreAlbum album)
        {
            // A null album throws; otherwise its Photos go through the default-delegate overload.
            if (album == null) { throw new ArgumentNullException("album", "Parameter 'album' can not be null."); }

            this.SetPhotos(album.Photos);
        }

        /// <summary/>
        public void SetPhotos(IEnumerable<IPhotoStoreFile> psFiles)
        {
            this.SetPhotos(psFiles, this.DefaultLabelMaker, this.DefaultCheckedMaker, this.DefaultTagMaker);
        }

        /// <summary/>
        public void SetPhotos(IEnumerable<IPhotoStoreFile> psFiles, Func<PhotoStoreListViewItem, string> labelMaker)
        {
            this.SetPhotos(psFiles, labelMaker, this.DefaultCheckedMaker, this.DefaultTagMaker);
        }

        /// <summary/>
        public void SetPhotos(IEnumerable<IPhotoStoreFile> psFiles, Func<PhotoStoreListViewItem, bool> checkedDecider)
        {
            this.SetPhotos(psFiles, this.DefaultLabelMaker, checkedDecider, this.DefaultTagMaker);
        }

        /// <summary/>
        public void SetPhotos(IEnumerable<IPhotoStoreFile> psFiles, Func<PhotoStoreListViewItem, object> tagMaker)
        {
            this.SetPhotos(psFiles, this.DefaultLabelMaker, this.DefaultCheckedMaker, tagMaker);
        }

        /// <summary/>
        public void SetPhotos(IEnumerable<IPhotoStoreFile> psFiles, Func<PhotoStoreListViewItem, string> labelMaker, Func<PhotoStoreListViewItem, object> tagMaker)
        {
            this.SetPhotos(psFiles, labelMaker, this.DefaultCheckedMaker, tagMaker);
        }

        /// <summary/>
        public void SetPhotos(IEnumerable<IPhotoStoreFile> psFiles, Func<PhotoStoreListViewItem, string> labelMaker, Func<PhotoStoreListViewItem, bool> checkedDecider)
        {
            this.SetPhotos(psFiles, labelMaker, checkedDecider, this.DefaultTagMaker);
        }

        /// <summary/>
        public void SetPhotos(IEnumerable<IPhotoStoreFile> psFiles, Func<PhotoStoreListViewItem, bool> checkedDecider, Func<PhotoStoreListViewItem, object> tagMaker)
        {
            this.SetPhotos(psFiles, this.DefaultLabelMaker, checkedDecider, tagMaker);
        }

        /// <summary/>
        public void SetPhotos(IEnumerable<IPhotoStoreFile> psFiles, Func<PhotoStoreListViewItem, string> labelMaker, Func<PhotoStoreListViewItem, bool> checkedDecider, Func<PhotoStoreListViewItem, object> tagMaker)
        {
            // The checks run before anything is cleared, so invalid arguments leave the current
            // photos in place.
            if (psFiles == null) { throw new ArgumentNullException("psFiles", "Parameter 'psFiles' can not be null."); }
            if (labelMaker == null) { throw new ArgumentNullException("labelMaker", "Parameter 'labelMaker' can not be null."); }
            if (checkedDecider == null) { throw new ArgumentNullException("checkedDecider", "Parameter 'checkedDecider' can not be null."); }
            if (tagMaker == null) { throw new ArgumentNullException("tagMaker", "Parameter 'tagMaker' can not be null."); }



            // Clearing is muted so that subscribers learn of the replacement only through
            // PhotosAdded.
            using (new HushHelper(this._PhotosClearedHusher)) { this.ClearPhotos(); }
            // The foreach casts each element to PhotoStoreFile, so every file must be that
            // concrete type; the sequence is enumerated again for the event below.
            using (new HushHelper(this._PhotosAddedHusher)) { foreach (PhotoStoreFile psFile in psFiles) { this.AddPhoto(psFile, labelMaker, checkedDecider, tagMaker); } }


            // One event carries the whole input sequence, and it is raised even when the sequence
            // is empty.
            OnPhotosAdded(psFiles);
        }
        #endregion SetPhotos
        #endregion Methods

        #region INotifyPropertyChanged
        /// <summary/>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary/>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Same local-copy pattern as the other raisers, with the property name passed
            // unchanged.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null) { handler(this, new PropertyChangedEventArgs(propertyName)); }
        }

        /// <summary>
        /// The explicit interface event forwards to the public one, so subscribing through either
        /// reaches the same handlers.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            [DebuggerStepThrough]
            add { this.PropertyChanged += value; }
            [DebuggerStepThrough]
            remove { this.PropertyChanged -= value; }
        }
        #endregion INotifyPropertyChanged
    }
}
