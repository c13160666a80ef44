/*
 * Shows the current support of a SignDataManager in a docked SmartPropertyGrid, and rebuilds the
 * grid whenever that manager raises its sign-selection or maintenance event. The constructor
 * builds and styles the grid, then assigns the manager, whose setter hooks both events; Dispose
 * sets the manager back to null so the setter unhooks them. PopulateSupportGrid clears the grid
 * and, for a positive support ID, appends only the rows enabled in the LDC manager's SupportFields
 * settings, bound to the current support and sign objects, and finishes with a delete hyperlink.
 * Clicking that link and confirming raises Delete, leaving the actual removal to its subscribers.
 */
#region Using Directives
using System;
using System.Linq;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using System.Diagnostics;

using VisualHint.SmartPropertyGrid;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.SmartPropertyGrid;
using DALRINOR.Common.Utils;
using VELVATEC.Tatuk;
using System.Windows.Forms;
#endregion

namespace VELVATEC.Roadsoft.LDC.Sign
{
    class SupportForm : RSLDCBaseDockableForm
    {
        private MapLayer _SignLayer;
        private SignDataManager _SignDataManager;
        /// <summary>
        /// Keeps the subscriptions paired with the field. The old manager's two handlers are
        /// removed before the field changes, and the new manager's are added after it. The form
        /// therefore listens to at most one manager, and assigning the same instance again does
        /// nothing rather than subscribing twice.
        /// </summary>
        private SignDataManager SignDataManager
        {
            get { return _SignDataManager; }
            set
            {
                if (_SignDataManager != value)
                {
                    if (_SignDataManager != null)
                    {
                        // A freshly created delegate still removes the earlier subscription,
                        // because delegates compare equal by target and method.
                        _SignDataManager.SignSelectionChanged -= new EventHandler(_SignDataManager_SupportSelectionChanged);
                        _SignDataManager.MaintenanceChanged -= new EventHandler(_SignDataManager_MaintenanceChanged);
                    }
                    _SignDataManager = value;
                    if (_SignDataManager != null)
                    {
                        // A sign-selection change is routed to the support handler, so every
                        // selection change rebuilds the support grid.
                        _SignDataManager.SignSelectionChanged += new EventHandler(_SignDataManager_SupportSelectionChanged);
                        _SignDataManager.MaintenanceChanged += new EventHandler(_SignDataManager_MaintenanceChanged);
                    }
                }
            }
        }

        public event UpdateSupportEventHandler SignUpdatedEvent;
        /// <summary>
        /// Wraps the details in UpdateSupportEventArgs. Handlers receive only that argument and no
        /// sender.
        /// </summary>
        void OnSignUpdated(SupportDetails supportDetails)
        {
            UpdateSupportEventArgs e = new UpdateSupportEventArgs(supportDetails);
            // Raising an event that has no subscribers would throw a NullReferenceException, hence
            // the check.
            if (SignUpdatedEvent != null)
            {
                SignUpdatedEvent(e);
            }
        }

        public event EventHandler Delete;
        void OnDelete()
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot leave the invocation target null.
            EventHandler handler = Delete;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        bool _STFU = false;

        private System.ComponentModel.IContainer components = null;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SupportSmartPropertyGrid;

        public SupportForm(SignDataManager signDataManager)
        {
            InitializeComponent();
            _SupportSmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            _SupportSmartPropertyGrid.SetTabStopOnUnits();
            SignDataManager = signDataManager;
        }

        /// <summary>
        /// A null current support maps to -1, which PopulateSupportGrid treats as "no support" and
        /// shows the placeholder category for. Exceptions are shown to the user instead of
        /// propagating back into the manager's event raise.
        /// </summary>
        private void _SignDataManager_SupportSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (SignDataManager.CurrentSupport == null)
                {
                    PopulateSupportGrid(-1);
                    return;
                }
                PopulateSupportGrid(SignDataManager.CurrentSupport.ID);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Performs the same full rebuild as the selection handler, so maintenance changes appear
        /// by re-reading every row from the current support.
        /// </summary>
        private void _SignDataManager_MaintenanceChanged(object sender, EventArgs e)
        {
            try
            {
                if (SignDataManager.CurrentSupport == null)
                {
                    PopulateSupportGrid(-1);
                    return;
                }
                PopulateSupportGrid(SignDataManager.CurrentSupport.ID);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Delete is raised only for the delete link's ID (-1) followed by a Yes answer; clicks on
        /// any other hyperlink are ignored.
        /// </summary>
        private void _SupportSmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                if (e.PropertyEnum.Property.Id == (int)PropertyIDs.DeleteSupport && MessageBox.Show("Delete Support?", "Delete Support", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    OnDelete();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Refits the label column each time the pointer enters the grid, in addition to the fit
        /// done at the end of populating.
        /// </summary>
        private void _SupportSmartPropertyGrid_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                _SupportSmartPropertyGrid.AdjustLabelColumn();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// The negative values keep these synthetic row IDs apart from the support rows, which use
        /// the positive support ID. DeleteSupport is the only value this form assigns or checks.
        /// </summary>
        enum PropertyIDs
        {
            DeleteSupport = -1,
            EditLocation = -4,
            EditSupportMaterial = -5,
            EditBaseType = -6,
            EditSupportType = -7,
            EditLocaleType = -8
        }

        private void _SupportSmartPropertyGrid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Populates the property grid's properties with the given support.
        /// </summary>
        /// <param name="supportID">The <c>Support</c> to use to gather properties from.</param>
        public void PopulateSupportGrid(int supportID)
        {
            // Clearing first makes every call a rebuild from scratch, so repeated events never
            // append duplicate rows.
            _SupportSmartPropertyGrid.Clear();
            // Any ID of zero or below, including the -1 passed when no support is current, goes to
            // the placeholder branch.
            if (supportID > 0)
            {
                PropertyEnumerator cat = _SupportSmartPropertyGrid.AppendRootCategory(0, "Support Location");
                // Each optional row is appended only when its flag in SupportFields is set, so
                // those settings decide which rows appear and in what subset.
                if (SignDataManager.LDCManager.Settings.SupportFields.CityTwp)
                {
                    // City/Twp is bound to the current sign rather than the support, and uses the
                    // sign's ID as its property ID. It is made read-only after the 50-character
                    // validator is attached.
                    PropertyEnumerator signCity = _SupportSmartPropertyGrid.AppendProperty(cat, SignDataManager.CurrentSign.ID, "City/Twp", SignDataManager.CurrentSign, "CityTwp");
                    signCity.Property.Value.Validator = new PropertyValidatorStringLength(50);
                    signCity.SetPropertyReadOnly();
                }

                if (SignDataManager.LDCManager.Settings.SupportFields.IntersectionName)
                {
                    PropertyEnumerator enu = _SupportSmartPropertyGrid.AppendProperty(cat, supportID, "Reference Int.", SignDataManager.CurrentSupport, "IntersectionName");
                    enu.SetPropertyReadOnly();
                }

                if (SignDataManager.LDCManager.Settings.SupportFields.ReferenceDistance)
                {
                    // The reference distance is a managed string built once from two values. For
                    // example, ReferenceMiles 1.25 and ReferenceFeet 6600 give "1.25 mi. (6600
                    // ft.)". Because it is a snapshot, it changes only when the grid is rebuilt.
                    PropertyEnumerator enu = _SupportSmartPropertyGrid.AppendManagedProperty(cat, supportID, "Reference Dist.", typeof(string), SignDataManager.CurrentSupport.ReferenceMiles.ToString() + " mi. (" + SignDataManager.CurrentSupport.ReferenceFeet.ToString() + " ft.)");
                    enu.SetPropertyReadOnly();
                }

                if (SignDataManager.LDCManager.Settings.SupportFields.Milepoint)
                {
                    PropertyEnumerator milepoint = _SupportSmartPropertyGrid.AppendProperty(cat, supportID, "Milepoint", SignDataManager.CurrentSupport, "Milepoint");
                    // Milepoint gets the grid's registered Button feel instead of a plain edit.
                    milepoint.Property.Feel = _SupportSmartPropertyGrid.GetRegisteredFeel(PropertyGrid.FeelNames.Button);
                }

                if (SignDataManager.LDCManager.Settings.SupportFields.SideOfStreet)
                {
                    _SupportSmartPropertyGrid.AppendProperty(cat, supportID, "Side of St.", SignDataManager.CurrentSupport, "SideOfStreet");
                }

                if (SignDataManager.LDCManager.Settings.SupportFields.LatOffset)
                {
                    PropertyEnumerator latOffset = _SupportSmartPropertyGrid.AppendProperty(cat, supportID, "Lateral Offset", SignDataManager.CurrentSupport, "LatOffsetString");
                    // Lateral offset binds to the string form LatOffsetString, and its validator
                    // limits entries to the range 0 through 99.
                    latOffset.Property.Value.Validator = new PropertyValidatorMinMaxEx(0, 99);
                                }

                // gpsMapInfo holds whichever subcategory was created last, and is reused below for
                // the Misc subcategory.
                PropertyEnumerator gpsMapInfo = null;
                if (SignDataManager.LDCManager.Settings.SupportFields.GPSInformation)
                {
                    gpsMapInfo = _SupportSmartPropertyGrid.AppendSubCategory(cat, 0, "GPS Coordinates");
                    // GPS is displayed as Yes/No by pairing each value with its text in
                    // value-then-text order: true with "Yes", false with "No".
                    _SupportSmartPropertyGrid.AppendProperty(gpsMapInfo, supportID, "GPS Located", SignDataManager.CurrentSupport, "GPS").Property.Value.ResetDisplayedValues(true, new object[] { true, "Yes", false, "No" });
                    _SupportSmartPropertyGrid.AppendProperty(gpsMapInfo, supportID, "Latitude", SignDataManager.CurrentSupport, "Latitude");
                    _SupportSmartPropertyGrid.AppendProperty(gpsMapInfo, supportID, "Longitude", SignDataManager.CurrentSupport, "Longitude");
                }

                // Reassigning cat starts the second root category, so every later row attaches
                // there unless a subcategory is given.
                cat = _SupportSmartPropertyGrid.AppendRootCategory(0, "Support Information");
                if (SignDataManager.LDCManager.Settings.SupportFields.Description)
                {
                    PropertyEnumerator description = _SupportSmartPropertyGrid.AppendProperty(cat, supportID, "Description", SignDataManager.CurrentSupport, "Description");
                    description.Property.Value.Validator = new PropertyValidatorStringLength(50);
                    description.Property.Look = new PropertyMultilineEditLook();
                    description.Property.HeightMultiplier = 2;
                }

                // Support Type is the one row in this category that is added regardless of
                // settings. It is displayed through the SupportTypeLookup values.
                _SupportSmartPropertyGrid.AppendProperty(cat, supportID, "Support Type", SignDataManager.CurrentSupport, "Type", "", new PropertyValueDisplayedAsAttribute(false, Lookups.SupportTypeLookup.ToArray()));
                if (SignDataManager.LDCManager.Settings.SupportFields.Size)
                {
                    PropertyEnumerator size = _SupportSmartPropertyGrid.AppendProperty(cat, supportID, "Size", SignDataManager.CurrentSupport, "Size");
                    size.Property.Value.Validator = new PropertyValidatorStringLength(20);
                }
                if (SignDataManager.LDCManager.Settings.SupportFields.Length)
                {
                    // Length holds two values in one property. LengthString carries the amount,
                    // checked as a decimal from 0 to 9999, and the added "unit" value binds
                    // LengthUnit; both are edited through the unit look and feel.
                    PropertyEnumerator length = _SupportSmartPropertyGrid.AppendProperty(cat, supportID, "Length", SignDataManager.CurrentSupport, "LengthString");
                    length.Property.AddValue("unit", SignDataManager.CurrentSupport, "LengthUnit");
                    length.Property.Value.Validator = new PropertyValidatorMinMaxEx(0m, 9999m);
                    length.Property.Look = new PropertyUnitLook();
                    length.Property.Feel = _SupportSmartPropertyGrid.GetRegisteredFeel(PropertyGrid.FeelNames.EditUnit);
                }
                if (SignDataManager.LDCManager.Settings.SupportFields.NumberOfLegs)
                {
                    _SupportSmartPropertyGrid.AppendProperty(cat, supportID, "Num. of Legs", SignDataManager.CurrentSupport, "NumberOfLegs");
                }
                if (SignDataManager.LDCManager.Settings.SupportFields.Material)
                {
                    _SupportSmartPropertyGrid.AppendProperty(cat, supportID, "Material", SignDataManager.CurrentSupport, "Material", "", new PropertyValueDisplayedAsAttribute(false, Lookups.SupportMaterialLookup.ToArray()));
                }

                if (SignDataManager.LDCManager.Settings.SupportFields.BaseType)
                {
                    _SupportSmartPropertyGrid.AppendProperty(cat, supportID, "Base Type", SignDataManager.CurrentSupport, "BaseType", "", new PropertyValueDisplayedAsAttribute(false, Lookups.BaseTypeLookup.ToArray()));
                }
                if (SignDataManager.LDCManager.Settings.SupportFields.LocaleType)
                {
                    _SupportSmartPropertyGrid.AppendProperty(cat, supportID, "Locale Type", SignDataManager.CurrentSupport, "LocaleType", "", new PropertyValueDisplayedAsAttribute(false, Lookups.LocaleTypeLookup.ToArray()));
                }

                if (SignDataManager.LDCManager.Settings.SupportFields.PayCode)
                {
                    _SupportSmartPropertyGrid.AppendProperty(cat, supportID, "Pay Item Code", SignDataManager.CurrentSupport, "PayCode");
                }
                if (SignDataManager.LDCManager.Settings.SupportFields.LogJobNumber)
                {
                    _SupportSmartPropertyGrid.AppendProperty(cat, supportID, "Log Job Num.", SignDataManager.CurrentSupport, "LogJobNumber");
                }
                if (SignDataManager.LDCManager.Settings.SupportFields.Status)
                {
                    _SupportSmartPropertyGrid.AppendProperty(cat, supportID, "Status", SignDataManager.CurrentSupport, "Status");
                }
                if (SignDataManager.LDCManager.Settings.SupportFields.Memo)
                {
                    gpsMapInfo = _SupportSmartPropertyGrid.AppendSubCategory(cat, 0, "Misc");
                    // Memo uses TextBoxEditor as its UITypeEditor and three-line height, one line
                    // more than Description.
                    PropertyEnumerator memo = _SupportSmartPropertyGrid.AppendProperty(gpsMapInfo, supportID, "Memo", SignDataManager.CurrentSupport, "Memo", "", new System.Attribute[]{
                        new System.ComponentModel.EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor))
                     });
                    memo.Property.Look = new PropertyMultilineEditLook();
                    memo.Property.HeightMultiplier = 3;
                }

                // The link goes under LastProperty's parent. With Memo enabled, that is the Misc
                // subcategory; otherwise it is Support Information, which always holds at least
                // Support Type.
                _SupportSmartPropertyGrid.AppendHyperLinkProperty(_SupportSmartPropertyGrid.LastProperty.Parent, (int)PropertyIDs.DeleteSupport, "Delete Support...");
                // The label column is fitted and the grid repainted only after every row for this
                // support exists.
                _SupportSmartPropertyGrid.AdjustLabelColumn();
                _SupportSmartPropertyGrid.Refresh();
            }
            else
            {
                // Only a label category is shown, so the delete link cannot be clicked when no
                // support is selected.
                _SupportSmartPropertyGrid.AppendRootCategory(0, "No Support Selected");
            }
        }
        /// <summary>
        /// Clearing SignDataManager runs its setter, which unhooks both handlers so the manager
        /// stops calling into a disposed form. Any failure there is only traced, so base.Dispose
        /// still runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                try
                {
                    SignDataManager = null;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Unhooking _SignDataManager events: " + ex.ToString(), typeof(SupportForm).Name);
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// BeginInit/EndInit and SuspendLayout/ResumeLayout bracket the settings so the grid and
        /// form apply them as a batch. The grid fills the form, and the close button is turned off,
        /// so the user cannot close this pane.
        /// </summary>
        private void InitializeComponent()
        {
            this._SupportSmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            ((System.ComponentModel.ISupportInitialize)(this._SupportSmartPropertyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _SupportSmartPropertyGrid
            // 
            this._SupportSmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SupportSmartPropertyGrid.CommentsHeight = 70;
            this._SupportSmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SupportSmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SupportSmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SupportSmartPropertyGrid.LabelColumnWidthRatio = 0.25;
            this._SupportSmartPropertyGrid.Location = new System.Drawing.Point(0, 0);
            this._SupportSmartPropertyGrid.Name = "_SupportSmartPropertyGrid";
            this._SupportSmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.ArrowKeys;
            this._SupportSmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SupportSmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SupportSmartPropertyGrid.ReadOnlyForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this._SupportSmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SupportSmartPropertyGrid.Size = new System.Drawing.Size(247, 143);
            this._SupportSmartPropertyGrid.TabIndex = 23;
            this._SupportSmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.TabKeyWithAutoFocus;
            this._SupportSmartPropertyGrid.Text = "propertyGrid1";
            this._SupportSmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabelsAndValues;
            this._SupportSmartPropertyGrid.PropertyChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(this._SupportSmartPropertyGrid_PropertyChanged);
            this._SupportSmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SupportSmartPropertyGrid_HyperLinkPropertyClicked);
            // 
            // SupportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(247, 143);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this._SupportSmartPropertyGrid);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SupportForm";
            this.Text = "Support";
            ((System.ComponentModel.ISupportInitialize)(this._SupportSmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
