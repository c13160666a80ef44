/*
 * Provides a WinForms control that lets the user pick an existing photo-store album from a
 * dropdown or fill in a name and description for a new one. Setting PSManager, IncludeCreateNew or
 * IncludeUndefined rebuilds the dropdown through PopulateListBox, which reads the album list from
 * the store. A selection change shows the new-album panel only for the create-new entry and raises
 * SelectedAlbumInfoChanged. CreateAlbum, called by the Create button or by a host, validates the
 * name, creates the album, reloads the list inside a HushHelper scope and then selects the new
 * album.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Extensions.PCL;

using VELVATEC.Roadsoft.Shared.FileStore;

namespace VELVATEC.Roadsoft.Shared
{
	/// <summary>
	/// Makes SelectedAlbumInfoChanged the event the designer wires up when the control is
	/// double-clicked.
	/// </summary>
	[DefaultEvent("SelectedAlbumInfoChanged")]
	public class PhotoStoreAlbumChooserCreator : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Groups the designer-visible properties under one heading in the property grid.
		/// </summary>
		private const string CAT_CHOOSERCREATOR = "Album Chooser/Creator";
		public event PhotoStoreAlbumChooserEventHandler SelectedAlbumInfoChanged;

		private PhotoStoreManager _PhotoStoreManager;
		private bool _IncludeCreateNew;
		private bool _IncludeUndefined;
		private bool _ShowCreateButton;
		/// <summary>
		/// Rebuilt from scratch on every PopulateListBox call and bound as the combobox DataSource.
		/// </summary>
		private BindingList<PhotoStoreAlbumInfo> _AlbumInfoList;

		private IContainer components;
		private TableLayoutPanel _AlbumTableLayoutPanel;
		private ComboBox _AlbumCombobox;
		private TableLayoutPanel _NewAlbumTableLayoutPanel;
		private TextBox _NewAlbumDescriptionTextBox;
		private Label label9;
		private Label label8;
		private TextBox _NewAlbumNameTextbox;
		private Button _CreateButton;
		private ToolTip _Tooltips;

		private void OnSelectedAlbumInfoChanged(PhotoStoreAlbumInfo albumInfo)
		{
			// Copying the delegate to a local first means a handler removed between the null check
			// and the call cannot cause a null invocation.
			var eh = SelectedAlbumInfoChanged;
			if (eh != null)
			{
				var psaie = new PhotoStoreAlbumInfoEventArgs(albumInfo);
				eh(this, psaie);
			}
		}

		public PhotoStoreAlbumChooserCreator()
		{
			InitializeComponent();
			_CreateButton.Image = Properties.Resources.add;
			// The field would otherwise be false, and this keeps the runtime default in line with
			// DefaultValue(true); no list is built yet because PSManager is still null.
			_IncludeCreateNew = true;
		}

		[Category(CAT_CHOOSERCREATOR)]
		[Description("Indicates whether a 'Create New Album' will be included in the dropdown list.")]
		[DefaultValue(true)]
		public bool IncludeCreateNew
		{
			get { return _IncludeCreateNew; }
			set
			{
				if (_IncludeCreateNew != value)
				{
					_IncludeCreateNew = value;
					OnPropertyChanged("IncludeCreateNew");
					PopulateListBox();
				}
			}
		}

		[Category(CAT_CHOOSERCREATOR)]
		[Description("Indicates whether the undefined 'album' will be included in the dropdown list.")]
		[DefaultValue(false)]
		public bool IncludeUndefined
		{
			get { return _IncludeUndefined; }
			set
			{
				if (_IncludeUndefined != value)
				{
					_IncludeUndefined = value;
					OnPropertyChanged("IncludeUndefined");
					PopulateListBox();
				}
			}
		}


		/// <summary>
		/// Required to be set in order for the control to populate
		/// itself from the storage.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PhotoStoreManager PSManager
		{
			get { return _PhotoStoreManager; }
			// Unlike the other setters, this repopulates even when the same manager is assigned
			// again, so it also serves as a refresh.
			set
			{
				_PhotoStoreManager = value;
				PopulateListBox();
			}
		}

		/// <summary>
		/// Returns the PhotoStoreAlbumInfo object for the selected item
		/// in the album Combobox.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PhotoStoreAlbumInfo SelectedAlbumInfo
		{
			get { return _AlbumCombobox.SelectedItem as PhotoStoreAlbumInfo; }
		}

		[Category(CAT_CHOOSERCREATOR)]
		[DefaultValue(false)]
		public bool ShowCreateButton
		{
			get { return _ShowCreateButton; }
			set 
			{
				if (_ShowCreateButton != value)
				{
					_ShowCreateButton = value;
					// The button sits inside the new-album panel, so it is seen only when this
					// flag is true and create-new is selected.
					_CreateButton.Visible = value;
					OnPropertyChanged("ShowCreateButton");
				}
			}
		}

		private void _AlbumCombobox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Returns early while the combobox is hushed, as during the repopulation in
			// CreateAlbum, so no event is raised for those intermediate selections.
			if (HushHelper.IsKeyHushed(_AlbumCombobox)) return;
			
			var albumInfo = SelectedAlbumInfo;
			// A null selection, such as after DataSource is cleared, neither changes the panel nor
			// raises the event.
			if (albumInfo == default(PhotoStoreAlbumInfo))
				return;
			
			// The panel is shown exactly when create-new is the selected entry; the event below is
			// raised for that entry too.
			_NewAlbumTableLayoutPanel.Visible = (albumInfo == PhotoStoreAlbumInfo.CreateNewInfo);
			OnSelectedAlbumInfoChanged(albumInfo);
		}

		private void _CreateButton_Click(object sender, EventArgs e)
		{
			// The empty-name case is checked separately so the user gets its own message;
			// IsValidNewAlbum would also return false for it.
			if (_NewAlbumNameTextbox.Text.Trim().IsNullOrEmpty())
			{
				_Tooltips.Show("Specify a valid name.", _NewAlbumNameTextbox, 2000);
				return;
			}

			if (!IsValidNewAlbum())
			{
				_Tooltips.Show("Duplicate album name found. Please provide a different name.", _NewAlbumNameTextbox, 2000);
				return;
			}

			// The returned info is not needed here because CreateAlbum already selects the new
			// album, which raises SelectedAlbumInfoChanged.
			CreateAlbum();
		}

		/// <summary>
		/// Runs on both show and hide and overwrites whatever the user typed. The name becomes
		/// "Album " followed by year, abbreviated month, day and 12-hour time with AM/PM.
		/// </summary>
		private void _NewAlbumTableLayoutPanel_VisibleChanged(object sender, EventArgs e)
		{
			var now = DateTime.Now;
			_NewAlbumNameTextbox.Text = $"Album {now.ToString("yyyy-MMM-dd hh:mmtt")}";
			_NewAlbumDescriptionTextBox.Text = $"Photos imported on {now.ToString("yyyy-MMM-dd")} at {now.ToString("hh:mmtt")}";
		}

		/// <summary>
		/// Will create a new PhotoStoreAlbum using the properties specified 
		/// by the user (if 'Create-New' is specified in the Combobox).
		/// </summary>
		/// <exception>Will throw InvalidOperationException if 'Create-New' isn't selectd in the Combobox.</exception>
		/// <returns>The newly created PhotoStoreAlbumInfo</returns>
		public PhotoStoreAlbumInfo CreateAlbum()
		{
			// The checks run in this order, so a missing manager is reported before a wrong
			// selection, and an empty name also ends in the PhotoStoreException below.
			if (PSManager == null)
			{
				throw new InvalidOperationException("No PhotoStoreManager has been specified.");
			}

			// Determine if we're in-fact creating a new album...
			if (SelectedAlbumInfo != PhotoStoreAlbumInfo.CreateNewInfo)
			{
				throw new InvalidOperationException("Unable to create a new album when 'Create-New' isn't selected.");
			}

			if (!IsValidNewAlbum())
			{
				throw new PhotoStoreException("An album with that name already exists.");
			}

			var newAlbumName = _NewAlbumNameTextbox.Text.Trim();
			var newAlbumDescription = _NewAlbumDescriptionTextBox.Text.Trim();

			var psai = PhotoStoreAlbum.CreateAlbum(PSManager, newAlbumName, newAlbumDescription);

			// We populate the list box again; but specify that we don't
			// want to fire off any change events.
			using (new HushHelper(_AlbumCombobox))
			{
				PopulateListBox();
			}
			// Assigning the selection after the hush scope lets the normal selection handler run,
			// hiding the new-album panel and notifying subscribers.
			_AlbumCombobox.SelectedItem = psai;
			return psai;
		}

		/// <summary>
		/// Indicates whether 'Create-New' is selected and the album name named in the textbox is valid for a new album.
		/// </summary>
		/// <exception>Will throw InvalidOperationException if no PhotoStoreManager has been specified.</exception>
		/// <returns>Boolean</returns>
		public bool IsValidNewAlbum()
		{
			if (PSManager == null)
			{
				throw new InvalidOperationException("No PhotoStoreManager has been specified.");
			}

			// Any selection other than create-new yields false without querying the store;
			// otherwise the trimmed name must be non-empty and not already present.
			if (SelectedAlbumInfo == PhotoStoreAlbumInfo.CreateNewInfo)
			{
				var newAlbumName = _NewAlbumNameTextbox.Text.Trim();
				if (!newAlbumName.IsNullOrEmpty() && !PhotoStoreAlbum.AlbumExists(PSManager.ConnectionProvider, newAlbumName))
				{
					return true;
				}
			}
			return false;
		}

		private void PopulateListBox()
		{
			// Clearing DataSource first empties the combobox, and it stays empty when no manager
			// is set.
			_AlbumCombobox.DataSource = null;
			if (PSManager == null) return;

			var albums = PhotoStoreAlbum.GetAlbumInfos(PSManager.ConnectionProvider);
			_AlbumInfoList = new BindingList<PhotoStoreAlbumInfo>(albums.ToList());
			if (IncludeCreateNew)
				_AlbumInfoList.Insert(0, PhotoStoreAlbumInfo.CreateNewInfo);
			if (!IncludeUndefined)
				_AlbumInfoList.Remove(PhotoStoreAlbumInfo.EmptyInfo);
			_AlbumCombobox.DataSource = _AlbumInfoList;
			// Preselecting create-new raises SelectedIndexChanged, which shows the new-album panel
			// and refills its default text.
			_AlbumCombobox.SelectedItem = PhotoStoreAlbumInfo.CreateNewInfo;
		}

		/// <summary>
		/// Applies NonSerialized to the event's backing field rather than to the event itself.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			var eh = PropertyChanged;
			if (eh != null)
			{
				eh(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Places the combobox in row 0 and the new-album panel in row 1 of a one-column table. The
		/// panel and the Create button start hidden, and the panel's VisibleChanged handler is
		/// wired here.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			_AlbumTableLayoutPanel = new TableLayoutPanel();
			_AlbumCombobox = new ComboBox();
			_NewAlbumTableLayoutPanel = new TableLayoutPanel();
			_NewAlbumDescriptionTextBox = new TextBox();
			label9 = new Label();
			label8 = new Label();
			_NewAlbumNameTextbox = new TextBox();
			_CreateButton = new Button();
			_Tooltips = new ToolTip(components);
			_AlbumTableLayoutPanel.SuspendLayout();
			_NewAlbumTableLayoutPanel.SuspendLayout();
			SuspendLayout();
			// 
			// _AlbumTableLayoutPanel
			// 
			_AlbumTableLayoutPanel.AutoSize = true;
			_AlbumTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			_AlbumTableLayoutPanel.ColumnCount = 1;
			_AlbumTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			_AlbumTableLayoutPanel.Controls.Add(_AlbumCombobox, 0, 0);
			_AlbumTableLayoutPanel.Controls.Add(_NewAlbumTableLayoutPanel, 0, 1);
			_AlbumTableLayoutPanel.Dock = DockStyle.Fill;
			_AlbumTableLayoutPanel.Location = new Point(0, 0);
			_AlbumTableLayoutPanel.Name = "_AlbumTableLayoutPanel";
			_AlbumTableLayoutPanel.RowCount = 2;
			_AlbumTableLayoutPanel.RowStyles.Add(new RowStyle());
			_AlbumTableLayoutPanel.RowStyles.Add(new RowStyle());
			_AlbumTableLayoutPanel.Size = new Size(190, 149);
			_AlbumTableLayoutPanel.TabIndex = 9;
			// 
			// _AlbumCombobox
			// 
			_AlbumCombobox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			_AlbumCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
			_AlbumCombobox.FormattingEnabled = true;
			_AlbumCombobox.Location = new Point(3, 3);
			_AlbumCombobox.Name = "_AlbumCombobox";
			_AlbumCombobox.Size = new Size(184, 21);
			_AlbumCombobox.TabIndex = 1;
			_AlbumCombobox.SelectedIndexChanged += new EventHandler(_AlbumCombobox_SelectedIndexChanged);
			// 
			// _NewAlbumTableLayoutPanel
			// 
			_NewAlbumTableLayoutPanel.ColumnCount = 2;
			_NewAlbumTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			_NewAlbumTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			_NewAlbumTableLayoutPanel.Controls.Add(_NewAlbumDescriptionTextBox, 1, 1);
			_NewAlbumTableLayoutPanel.Controls.Add(label9, 0, 1);
			_NewAlbumTableLayoutPanel.Controls.Add(label8, 0, 0);
			_NewAlbumTableLayoutPanel.Controls.Add(_NewAlbumNameTextbox, 1, 0);
			_NewAlbumTableLayoutPanel.Controls.Add(_CreateButton, 0, 2);
			_NewAlbumTableLayoutPanel.Dock = DockStyle.Fill;
			_NewAlbumTableLayoutPanel.Location = new Point(3, 30);
			_NewAlbumTableLayoutPanel.Name = "_NewAlbumTableLayoutPanel";
			_NewAlbumTableLayoutPanel.RowCount = 3;
			_NewAlbumTableLayoutPanel.RowStyles.Add(new RowStyle());
			_NewAlbumTableLayoutPanel.RowStyles.Add(new RowStyle());
			_NewAlbumTableLayoutPanel.RowStyles.Add(new RowStyle());
			_NewAlbumTableLayoutPanel.Size = new Size(184, 116);
			_NewAlbumTableLayoutPanel.TabIndex = 2;
			_NewAlbumTableLayoutPanel.Visible = false;
			_NewAlbumTableLayoutPanel.VisibleChanged += new EventHandler(_NewAlbumTableLayoutPanel_VisibleChanged);
			// 
			// _NewAlbumDescriptionTextBox
			// 
			_NewAlbumDescriptionTextBox.Dock = DockStyle.Fill;
			_NewAlbumDescriptionTextBox.Location = new Point(72, 29);
			_NewAlbumDescriptionTextBox.Multiline = true;
			_NewAlbumDescriptionTextBox.Name = "_NewAlbumDescriptionTextBox";
			_NewAlbumDescriptionTextBox.Size = new Size(109, 48);
			_NewAlbumDescriptionTextBox.TabIndex = 4;
			// 
			// label9
			// 
			label9.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			label9.AutoSize = true;
			label9.Location = new Point(3, 29);
			label9.Margin = new Padding(3);
			label9.Name = "label9";
			label9.Size = new Size(63, 13);
			label9.TabIndex = 3;
			label9.Text = "Description:";
			// 
			// label8
			// 
			label8.Anchor = AnchorStyles.Right;
			label8.AutoSize = true;
			label8.Location = new Point(28, 6);
			label8.Name = "label8";
			label8.Size = new Size(38, 13);
			label8.TabIndex = 1;
			label8.Text = "Name:";
			// 
			// _NewAlbumNameTextbox
			// 
			_NewAlbumNameTextbox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			_NewAlbumNameTextbox.Location = new Point(72, 3);
			_NewAlbumNameTextbox.MaxLength = 255;
			_NewAlbumNameTextbox.Name = "_NewAlbumNameTextbox";
			_NewAlbumNameTextbox.Size = new Size(109, 20);
			_NewAlbumNameTextbox.TabIndex = 2;
			// 
			// _CreateButton
			// 
			_CreateButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			_CreateButton.AutoSize = true;
			_CreateButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			_NewAlbumTableLayoutPanel.SetColumnSpan(_CreateButton, 2);
			_CreateButton.Location = new Point(79, 83);
			_CreateButton.Name = "_CreateButton";
			_CreateButton.Padding = new Padding(3);
			_CreateButton.Size = new Size(102, 29);
			_CreateButton.TabIndex = 5;
			_CreateButton.Text = "Create Album";
			_CreateButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			_CreateButton.UseVisualStyleBackColor = true;
			_CreateButton.Visible = false;
			_CreateButton.Click += new EventHandler(_CreateButton_Click);
			// 
			// PhotoStoreAlbumChooserCreator
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(_AlbumTableLayoutPanel);
			MinimumSize = new Size(190, 0);
			Name = "PhotoStoreAlbumChooserCreator";
			Size = new Size(190, 149);
			_AlbumTableLayoutPanel.ResumeLayout(false);
			_NewAlbumTableLayoutPanel.ResumeLayout(false);
			_NewAlbumTableLayoutPanel.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
