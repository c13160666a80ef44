using System;
using System.Drawing;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Road.OM;
using VisualHint.SmartPropertyGrid;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Shared;

namespace VELVATEC.Roadsoft.LDC.Road
{
    /// <summary>
    /// Docking panel that edits the left and right shoulders of the road data manager's current
    /// segment, and keeps a set of default shoulder values that can be applied to other segments.
    /// </summary>
    public class ShoulderForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// Grid Property IDs
        /// </summary>
        enum PropertyIDs
        {
            LeftShoulder1 = -1,
            RightShoulder1 = -2,
            LeftWidth1 = -3,
            RightWidth1 = -4,
            LeftToRight = -5,
            RightToLeft = -6,
            LeftBelow = -7,
            LeftAbove = -8,
            RightBelow = -19,
            RightAbove = -10
        }

        #region Declarations

        private RoadDataManager _RoadDataManager;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel _TableLayoutPanel;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private System.Windows.Forms.Button _CarryForward;
        private System.Windows.Forms.Button _CopyDataAsDefault;

        #endregion

        #region Constructor

        public ShoulderForm(RoadDataManager roadDataManager)
        {
            InitializeComponent();

            _CarryForward.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.accept;
            _CopyDataAsDefault.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.disk;

            _RoadDataManager = roadDataManager;
            // The panel rebuilds itself whenever the selected segment changes. Dispose removes
            // this handler so the manager does not keep a closed form alive.
            _RoadDataManager.SegmentSelectionChanged += new EventHandler(_RoadDataManager_SegmentSelectionChanged);
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);
        }

        #endregion

        #region Methods

        #region _SmartPropertyGrid_HyperLinkPropertyClicked

        /// <summary>
        /// Runs the copy links in the grid. Each copy asks for confirmation, and a No answer leaves
        /// the data untouched. Any exception, including one raised when no segment is selected, is
        /// shown to the user rather than thrown.
        /// </summary>
        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                switch (e.PropertyEnum.Property.Id)
                {
                    case (int)PropertyIDs.LeftToRight:
                        if (MessageBox.Show("Copy Left Values to Right Shoulder?", "Copy Left Values",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                                return;
                        // Both layers move together: layer 1 goes to layer 1 and layer 2 goes to
                        // layer 2, so a side copy never mixes the layers.
                        Shoulder.CopyValues(_RoadDataManager.CurrentSegment.Shoulders.Left1, _RoadDataManager.CurrentSegment.Shoulders.Right1);
                        Shoulder.CopyValues(_RoadDataManager.CurrentSegment.Shoulders.Left2, _RoadDataManager.CurrentSegment.Shoulders.Right2);
                            break;
                    case (int)PropertyIDs.RightToLeft:
						if (MessageBox.Show("Copy Right Values to Left Shoulder?", "Copy Right Values",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                                return;
                        Shoulder.CopyValues(_RoadDataManager.CurrentSegment.Shoulders.Right1, _RoadDataManager.CurrentSegment.Shoulders.Left1);
                        Shoulder.CopyValues(_RoadDataManager.CurrentSegment.Shoulders.Right2, _RoadDataManager.CurrentSegment.Shoulders.Left2);
                            break;
                    case (int)PropertyIDs.LeftBelow:
						if (MessageBox.Show("Copy Left Type1 and Width1 to Left Type2 and Width2?", "Copy Upper Left",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                                return;
						// Despite the id name "Below", this copies layer 1 into layer 2, which
						// matches the prompt text.
						Shoulder.CopyValues(_RoadDataManager.CurrentSegment.Shoulders.Left1, _RoadDataManager.CurrentSegment.Shoulders.Left2);
                            break;
                    case (int)PropertyIDs.LeftAbove:
						if (MessageBox.Show("Copy Left Type2 and Width2 to Left Type1 and Width1?", "Copy Lower Left",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                                return;
                        // This runs in the opposite direction: layer 2 is copied into layer 1.
                        Shoulder.CopyValues(_RoadDataManager.CurrentSegment.Shoulders.Left2, _RoadDataManager.CurrentSegment.Shoulders.Left1);
                            break;
                    case (int)PropertyIDs.RightBelow:
						if (MessageBox.Show("Copy Right Type1 and Width1 to Right Type2 and Width2?", "Copy Upper Right",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                                return;
                        Shoulder.CopyValues(_RoadDataManager.CurrentSegment.Shoulders.Right1, _RoadDataManager.CurrentSegment.Shoulders.Right2);
                            break;
                    case (int)PropertyIDs.RightAbove:
						if (MessageBox.Show("Copy Right Type2 and Width2 to Right Type1 and Width1?", "Copy Lower Right",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                                return;
                        Shoulder.CopyValues(_RoadDataManager.CurrentSegment.Shoulders.Right2, _RoadDataManager.CurrentSegment.Shoulders.Right1);
                            break;
				}
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        #endregion

        #region Button Events

        /// <summary>
        /// Applies the stored defaults to the current segment, replacing all four shoulder entries.
        /// </summary>
        private void _CarryForward_Click(object sender, EventArgs e)
        {
            if (_RoadDataManager.CurrentSegment == null)
                return;
            if (_RoadDataManager.PreviousShoulders == null)
            {
                MessageBox.Show("Default Shoulder Data is empty.", "No Shoulder Defaults Found",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The overwrite prompt appears only when a Type 1 entry on either side differs from
            // lookup entry 0. The Type 2 entries are not checked, so existing layer 2 data can be
            // replaced without a prompt.
            if (_RoadDataManager.CurrentSegment.Shoulders.Left1.Type != Lookups.ShoulderTypeLookup.GetByID(0)
                || _RoadDataManager.CurrentSegment.Shoulders.Right1.Type != Lookups.ShoulderTypeLookup.GetByID(0))
            {
                if (MessageBox.Show("Overwrite existing data. Continue?", "Overwrite Data?",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    return;
            }
            // Type, Width and WidthString are copied one field at a time. The grid binds to
            // WidthString, so that field must come along with Width or the shown width would not
            // match.
            _RoadDataManager.CurrentSegment.Shoulders.Left1.Type =
                _RoadDataManager.PreviousShoulders.Left1.Type;
            _RoadDataManager.CurrentSegment.Shoulders.Left1.Width =
                _RoadDataManager.PreviousShoulders.Left1.Width;
            _RoadDataManager.CurrentSegment.Shoulders.Left1.WidthString =
                _RoadDataManager.PreviousShoulders.Left1.WidthString;
            _RoadDataManager.CurrentSegment.Shoulders.Left2.Type =
                _RoadDataManager.PreviousShoulders.Left2.Type;
            _RoadDataManager.CurrentSegment.Shoulders.Left2.Width =
                _RoadDataManager.PreviousShoulders.Left2.Width;
            _RoadDataManager.CurrentSegment.Shoulders.Left2.WidthString =
                _RoadDataManager.PreviousShoulders.Left2.WidthString;

            _RoadDataManager.CurrentSegment.Shoulders.Right1.Type =
                _RoadDataManager.PreviousShoulders.Right1.Type;
            _RoadDataManager.CurrentSegment.Shoulders.Right1.Width =
                _RoadDataManager.PreviousShoulders.Right1.Width;
            _RoadDataManager.CurrentSegment.Shoulders.Right1.WidthString =
                _RoadDataManager.PreviousShoulders.Right1.WidthString;
            _RoadDataManager.CurrentSegment.Shoulders.Right2.Type =
                _RoadDataManager.PreviousShoulders.Right2.Type;
            _RoadDataManager.CurrentSegment.Shoulders.Right2.Width =
                _RoadDataManager.PreviousShoulders.Right2.Width;
            _RoadDataManager.CurrentSegment.Shoulders.Right2.WidthString =
                _RoadDataManager.PreviousShoulders.Right2.WidthString;
            // The grid is rebuilt so it shows the values just assigned.
            PopulateData();
        }

        /// <summary>
        /// Makes the current segment's shoulder data the defaults, then rebuilds the grid so the
        /// default section appears.
        /// </summary>
        private void _CopyDataAsDefault_Click(object sender, EventArgs e)
        {
            if (_RoadDataManager.CurrentSegment == null)
                return;
            // The defaults are a copy of the segment's values, so later edits to this segment do
            // not change them, and the default rows do not edit the segment.
            _RoadDataManager.PreviousShoulders = new Shoulders(0, 0, 0, 0, 0, 0, 0, 0);
            Shoulder.CopyValues(_RoadDataManager.CurrentSegment.Shoulders.Left1, _RoadDataManager.PreviousShoulders.Left1);
            Shoulder.CopyValues(_RoadDataManager.CurrentSegment.Shoulders.Left2, _RoadDataManager.PreviousShoulders.Left2);
            Shoulder.CopyValues(_RoadDataManager.CurrentSegment.Shoulders.Right1, _RoadDataManager.PreviousShoulders.Right1);
            Shoulder.CopyValues(_RoadDataManager.CurrentSegment.Shoulders.Right2, _RoadDataManager.PreviousShoulders.Right2);
            PopulateData();
        }

        #endregion

        #region Form Events


        private void ShoulderForm_Load(object sender, EventArgs e)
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

        #endregion

        #region _RoadDataManager_SegmentSelectionChanged

        private void _RoadDataManager_SegmentSelectionChanged(object sender, EventArgs e)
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

        #endregion

        #region _SmartPropertyGrid_PropertyChanged

        /// <summary>
        /// Only the two Type 1 rows react here. When their value changes to an ID between 1 and
        /// 254, the Width 1 row is expanded to show the layer 2 rows and an unsaved change is
        /// reported. IDs of 0, 255 and above do neither of these.
        /// </summary>
        private void _SmartPropertyGrid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyEnum.Property.Id)
                {
                    case (int)PropertyIDs.LeftShoulder1:
                        if (_RoadDataManager.CurrentSegment.Shoulders.Left1.Type.ID > 0 && _RoadDataManager.CurrentSegment.Shoulders.Left1.Type.ID < 255)
                        {
                            // The Type 1 and Width 1 rows are siblings, and the layer 2 rows hang
                            // under Width 1. That is why the Width row is expanded here rather
                            // than the Type row.
                            PropertyEnumerator shoulder1 = _SmartPropertyGrid.FindProperty((int)PropertyIDs.LeftWidth1);

                            _SmartPropertyGrid.ExpandProperty(shoulder1, true);
                            _RoadDataManager.OnUnsavedChangeIndicated();
                        }
                        break;
                    case (int)PropertyIDs.RightShoulder1:
                        if (_RoadDataManager.CurrentSegment.Shoulders.Right1.Type.ID > 0 && _RoadDataManager.CurrentSegment.Shoulders.Right1.Type.ID < 255)
                        {
                            PropertyEnumerator shoulder2 = _SmartPropertyGrid.FindProperty((int)PropertyIDs.RightWidth1);

                            _SmartPropertyGrid.ExpandProperty(shoulder2, true);
                            _RoadDataManager.OnUnsavedChangeIndicated();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        #endregion

        #region PopulateData

        /// <summary>
        /// Rebuilds the whole grid from the current state. It is called on load, on segment change
        /// and after each button action, so every row is created again and no row handle outlives a
        /// call.
        /// </summary>
        private void PopulateData()
        {

            _SmartPropertyGrid.Clear();

            // With no segment selected, only a placeholder category is shown. The buttons and copy
            // links check for this themselves.
            if (_RoadDataManager.CurrentSegment == null)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No Segment Selected");
                return;
            }

            // The layer 2 rows use the segment ID as their property id instead of a PropertyIDs
            // value, so neither switch in this form is written to handle them.
            int segID = _RoadDataManager.CurrentSegment.ID;

            PropertyEnumerator LeftRoot;
            PropertyEnumerator Left1;


            LeftRoot = _SmartPropertyGrid.AppendRootCategory(0, "Left Shoulder");

            _SmartPropertyGrid.AppendHyperLinkProperty(LeftRoot, (int)PropertyIDs.LeftToRight,
                "Copy Left Values to Right...", "");

            _SmartPropertyGrid.AppendProperty(LeftRoot, (int)PropertyIDs.LeftShoulder1,
                "Type 1", _RoadDataManager.CurrentSegment.Shoulders.Left1, "Type", "",
                new Attribute[]{new PropertyValueDisplayedAsAttribute(false, Lookups.ShoulderTypeLookup.ToArray())});

            Left1 = _SmartPropertyGrid.AppendProperty(LeftRoot, (int)PropertyIDs.LeftWidth1,
                    "Width 1", _RoadDataManager.CurrentSegment.Shoulders.Left1, "WidthString", "");
            // Width entries are limited to the range 0 to 999.99. The same limit is applied to
            // every width row, including the default rows.
            Left1.Property.Value.Validator = new PropertyValidatorMinMaxEx(0m, 999.99m);
            _SmartPropertyGrid.AppendHyperLinkProperty(Left1, (int)PropertyIDs.LeftBelow,
                "Copy from Left 1 to Left 2...", "");

            _SmartPropertyGrid.AppendProperty(Left1, segID,
                "Type 2", _RoadDataManager.CurrentSegment.Shoulders.Left2, "Type", "",
                new Attribute[]
                {
                    new PropertyValueDisplayedAsAttribute(false,
                        Lookups.ShoulderTypeLookup.ToArray())
                });

            _SmartPropertyGrid.AppendProperty(Left1, segID,
                "Width 2", _RoadDataManager.CurrentSegment.Shoulders.Left2, "WidthString", "").Property.Value.Validator =
                                            new PropertyValidatorMinMaxEx(0m, 999.99m);
            // The layer 2 rows start expanded only when Type 1 has an ID between 1 and 254, which
            // is the same rule the PropertyChanged handler uses.
            if (_RoadDataManager.CurrentSegment.Shoulders.Left1.Type.ID > 0 && _RoadDataManager.CurrentSegment.Shoulders.Left1.Type.ID < 255)
            {
                _SmartPropertyGrid.ExpandProperty(Left1, true);
            }

            // This link is added after the layer 2 rows, so it appears below them. The "Copy from
            // Left 1 to Left 2" link is added before them and so appears above.
            _SmartPropertyGrid.AppendHyperLinkProperty(Left1, (int)PropertyIDs.LeftAbove,
                "Copy from Left 2 to Left 1...", "");

            PropertyEnumerator RightRoot;
            PropertyEnumerator Right1;

            // The right side is built the same way as the left, using the Right PropertyIDs
            // values.
            RightRoot = _SmartPropertyGrid.AppendRootCategory(0, "Right Shoulder");

            _SmartPropertyGrid.AppendHyperLinkProperty(RightRoot, (int)PropertyIDs.RightToLeft,
                "Copy Right Values to Left...", "");

            _SmartPropertyGrid.AppendProperty(RightRoot, (int)PropertyIDs.RightShoulder1,
                "Type 1", _RoadDataManager.CurrentSegment.Shoulders.Right1, "Type", "",
                new Attribute[]{new PropertyValueDisplayedAsAttribute(false,
                    Lookups.ShoulderTypeLookup.ToArray())});

            Right1 = _SmartPropertyGrid.AppendProperty(RightRoot, (int)PropertyIDs.RightWidth1,
                    "Width 1", _RoadDataManager.CurrentSegment.Shoulders.Right1, "WidthString", "");
            Right1.Property.Value.Validator = new PropertyValidatorMinMaxEx(0m, 999.99m);
            _SmartPropertyGrid.AppendHyperLinkProperty(Right1, (int)PropertyIDs.RightBelow,
                "Copy from Right 1 to Right 2...", "");
            _SmartPropertyGrid.AppendProperty(Right1, segID,
                "Type 2", _RoadDataManager.CurrentSegment.Shoulders.Right2, "Type", "",
                new Attribute[]
                {
                    new PropertyValueDisplayedAsAttribute(false,
                        Lookups.ShoulderTypeLookup.ToArray())
                });

            _SmartPropertyGrid.AppendProperty(Right1, segID,
                "Width 2", _RoadDataManager.CurrentSegment.Shoulders.Right2, "WidthString", "").Property.Value.Validator =
                                            new PropertyValidatorMinMaxEx(0m, 999.99m);
            if (_RoadDataManager.CurrentSegment.Shoulders.Right1.Type.ID > 0 && _RoadDataManager.CurrentSegment.Shoulders.Right1.Type.ID < 255)
            {
                _SmartPropertyGrid.ExpandProperty(Right1, true);
            }

            _SmartPropertyGrid.AppendHyperLinkProperty(Right1, (int)PropertyIDs.RightAbove,
                "Copy from Right 2 to Right 1...", "");
            // The default section is drawn in dark red with a bold header so it is not mistaken
            // for the segment's own values.
            Color fColor = Color.DarkRed;

            PropertyEnumerator rootDefaults = _SmartPropertyGrid.AppendRootCategory(0, "Default Shoulder Data");
            rootDefaults.Property.ForeColor = fColor;
            rootDefaults.Property.Font = new Font(this.Font, FontStyle.Bold);

	        // With no stored defaults, only a notice row is added and the method stops here. Apply
	        // Default Data shows a message for the same case.
	        if (_RoadDataManager.PreviousShoulders == null)
	        {
		        _SmartPropertyGrid.AppendSubCategory(rootDefaults, 0, "Default Shoulder Data Not Found");
		        return;
	        }

	        PropertyEnumerator left1TypeDefault;
	        PropertyEnumerator left1Default;
	        PropertyEnumerator left2TypeDefault;
	        PropertyEnumerator left2Default;

            // All default rows share the id -100. No handler switches on that id, so edits to the
            // default rows do not trigger an expand or an unsaved-change notice.
            left1TypeDefault = _SmartPropertyGrid.AppendProperty(rootDefaults, -100, "Left 1 Type",
                _RoadDataManager.PreviousShoulders.Left1, "Type", "", new Attribute[]
                {
                    new PropertyValueDisplayedAsAttribute(false,
                        Lookups.ShoulderTypeLookup.ToArray())
                });
            left1TypeDefault.Property.ForeColor = fColor;
            left1Default = _SmartPropertyGrid.AppendProperty(left1TypeDefault, -100, "Left 1 Width",
                _RoadDataManager.PreviousShoulders.Left1, "WidthString", "");
			left1Default.Property.Value.Validator = new PropertyValidatorMinMaxEx(0m, 999.99m);
			// The default rows are always expanded, whatever their type ID. This differs from the
			// segment rows.
			_SmartPropertyGrid.ExpandProperty(left1TypeDefault, true);
            left1Default.Property.ForeColor = fColor;
            left2TypeDefault = _SmartPropertyGrid.AppendProperty(rootDefaults, -100, "Left 2 Type",
                _RoadDataManager.PreviousShoulders.Left2, "Type", "", new Attribute[]
                {
                    new PropertyValueDisplayedAsAttribute(false,
                        Lookups.ShoulderTypeLookup.ToArray())
                });
            left2TypeDefault.Property.ForeColor = fColor;
	        left2Default = _SmartPropertyGrid.AppendProperty(left2TypeDefault, -100, "Left 2 Width",
		        _RoadDataManager.PreviousShoulders.Left2, "WidthString", "");
	        left2Default.Property.Value.Validator = new PropertyValidatorMinMaxEx(0m, 999.99m);
	        _SmartPropertyGrid.ExpandProperty(left2TypeDefault, true);
	        left2Default.Property.ForeColor = fColor;

	        PropertyEnumerator right1TypeDefault;
	        PropertyEnumerator right1Default;
	        PropertyEnumerator right2TypeDefault;
	        PropertyEnumerator right2Default;

	        right1TypeDefault = _SmartPropertyGrid.AppendProperty(rootDefaults, -100, "Right 1 Type",
		        _RoadDataManager.PreviousShoulders.Right1, "Type", "", new Attribute[]
		        {
			        new PropertyValueDisplayedAsAttribute(false,
				        Lookups.ShoulderTypeLookup.ToArray())
		        });
	        right1TypeDefault.Property.ForeColor = fColor;
	        right1Default = _SmartPropertyGrid.AppendProperty(right1TypeDefault, -100, "Right 1 Width",
		        _RoadDataManager.PreviousShoulders.Right1, "WidthString", "");
	        right1Default.Property.Value.Validator = new PropertyValidatorMinMaxEx(0m, 999.99m);
	        _SmartPropertyGrid.ExpandProperty(right1TypeDefault, true);
	        right1Default.Property.ForeColor = fColor;
	        right2TypeDefault = _SmartPropertyGrid.AppendProperty(rootDefaults, -100, "Right 2 Type",
		        _RoadDataManager.PreviousShoulders.Right2, "Type", "", new Attribute[]
		        {
			        new PropertyValueDisplayedAsAttribute(false,
				        Lookups.ShoulderTypeLookup.ToArray())
		        });
	        right2TypeDefault.Property.ForeColor = fColor;
	        right2Default = _SmartPropertyGrid.AppendProperty(right2TypeDefault, -100, "Right 2 Width",
		        _RoadDataManager.PreviousShoulders.Right2, "WidthString", "");
	        right2Default.Property.Value.Validator = new PropertyValidatorMinMaxEx(0m, 999.99m);
	        _SmartPropertyGrid.ExpandProperty(right2TypeDefault, true);
	        right2Default.Property.ForeColor = fColor;
        }
        #endregion

        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }

                // Unhooking is wrapped in a try so that a failure while removing the handler
                // cannot stop base.Dispose. The exception is only written to the trace.
                try
                {
                    if (_RoadDataManager != null)
                    {
                        // A new delegate for the same target and method compares equal, so this
                        // removes the handler that was added in the constructor.
                        _RoadDataManager.SegmentSelectionChanged -= new System.EventHandler(this._RoadDataManager_SegmentSelectionChanged);
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Unhooking _RoadDataManager events: " + ex.ToString(), this.GetType().Name);
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this._TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._CarryForward = new System.Windows.Forms.Button();
            this._CopyDataAsDefault = new System.Windows.Forms.Button();
            this._TableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _TableLayoutPanel
            // 
            this._TableLayoutPanel.ColumnCount = 2;
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._TableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 1);
            this._TableLayoutPanel.Controls.Add(this._CarryForward, 0, 0);
            this._TableLayoutPanel.Controls.Add(this._CopyDataAsDefault, 0, 2);
            this._TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._TableLayoutPanel.Name = "_TableLayoutPanel";
            this._TableLayoutPanel.RowCount = 3;
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.Size = new System.Drawing.Size(307, 385);
            this._TableLayoutPanel.TabIndex = 12;
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._TableLayoutPanel.SetColumnSpan(this._SmartPropertyGrid, 2);
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 30);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.TabKey;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(301, 325);
            this._SmartPropertyGrid.TabIndex = 6;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.TabKeyWithAutoFocus;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabelsAndValues;
            this._SmartPropertyGrid.PropertyChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(this._SmartPropertyGrid_PropertyChanged);
            this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
            // 
            // _CarryForward
            // 
            this._CarryForward.AutoSize = true;
            this._CarryForward.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._CarryForward.Location = new System.Drawing.Point(0, 0);
            this._CarryForward.Margin = new System.Windows.Forms.Padding(0);
            this._CarryForward.Name = "_CarryForward";
            this._CarryForward.Padding = new System.Windows.Forms.Padding(2);
            this._CarryForward.Size = new System.Drawing.Size(183, 27);
            this._CarryForward.TabIndex = 9;
            this._CarryForward.Text = "Apply Default Data to Segment";
            this._CarryForward.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._CarryForward.UseVisualStyleBackColor = true;
            this._CarryForward.Click += new System.EventHandler(this._CarryForward_Click);
            // 
            // _CopyDataAsDefault
            // 
            this._CopyDataAsDefault.AutoSize = true;
            this._CopyDataAsDefault.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._CopyDataAsDefault.Location = new System.Drawing.Point(0, 358);
            this._CopyDataAsDefault.Margin = new System.Windows.Forms.Padding(0);
            this._CopyDataAsDefault.Name = "_CopyDataAsDefault";
            this._CopyDataAsDefault.Padding = new System.Windows.Forms.Padding(2);
            this._CopyDataAsDefault.Size = new System.Drawing.Size(150, 27);
            this._CopyDataAsDefault.TabIndex = 10;
            this._CopyDataAsDefault.Text = "Copy Current As Default";
            this._CopyDataAsDefault.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._CopyDataAsDefault.UseVisualStyleBackColor = true;
            this._CopyDataAsDefault.Click += new System.EventHandler(this._CopyDataAsDefault_Click);
            // 
            // ShoulderForm
            // 
            this.AutoHidePortion = 0.75D;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(307, 385);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this._TableLayoutPanel);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)((((((WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight)
                        | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop)
                        | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom)
                        | WeifenLuo.WinFormsUI.Docking.DockAreas.Document))));
            this.Icon = VELVATEC.Roadsoft.LDC.Road.Properties.Resources.bullet_yellow_icon;
            this.Name = "ShoulderForm";
            this.Text = "Shoulder";
            this.Load += new System.EventHandler(this.ShoulderForm_Load);
            this._TableLayoutPanel.ResumeLayout(false);
            this._TableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #endregion
    }
}
