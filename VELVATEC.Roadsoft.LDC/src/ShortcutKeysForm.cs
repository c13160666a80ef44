/*
 * Builds a read-only, docked reference panel of keyboard shortcut descriptions inside a
 * third-party property grid. The constructor creates the grid through InitializeComponent, stores
 * the manager and locks the grid against input, but adds no entries. The designer code wires the
 * form's Shown event to ShortcutKeysForm_Shown, which calls PopulateGrid. PopulateGrid empties the
 * grid and appends categories in a fixed order: Map/GPS first, then at most one Road category,
 * then one category for each asset type whose DBInfo flag is set. Each entry's label is a key
 * combination and its string value is the action text; the entries only describe keys and bind
 * none of them.
 */
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using System;
using VisualHint.SmartPropertyGrid;
using DALRINOR.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC
{
    /// <summary>
    /// Read-only docked panel listing shortcut keys. The Map/GPS group is always listed; a Road
    /// group is added for RALLANEX or when road data is present, and each other asset group only when
    /// its data is present in the open database.
    /// </summary>
    public class ShortcutKeysForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// Supplies the RALLANEX flag and the DBInfo presence flags that decide which groups
        /// PopulateGrid adds.
        /// </summary>
        private LDCManager _LDCManager;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Created in InitializeComponent and docked to fill the whole form, so the grid is the
        /// form's only visible content. Its rows are rebuilt on each PopulateGrid call.
        /// </summary>
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;

        /// <summary>
        /// InitializeComponent must run first because it creates _SmartPropertyGrid, which the next
        /// lines use. The grid is left empty here, and ldcManager is not checked. A null manager
        /// fails only later, when PopulateGrid reads its flags.
        /// </summary>
        public ShortcutKeysForm( LDCManager ldcManager )
        {
            InitializeComponent();
            this._LDCManager = ldcManager;

            // SetStyle comes from SmartPropertyGridExtensions. Together with Enabled = false on
            // the next line, the grid shows its rows but accepts no edits or input.
            // InitializeComponent sets DisabledForeColor to RoyalBlue, and that property belongs
            // to this disabled state.
            this._SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.ReadOnlyWithoutComments);
            this._SmartPropertyGrid.Enabled = false;
        }

        /// <summary>
        /// Reads the manager's flags at call time, so the categories match the database as it is
        /// then, not as it was when the form was constructed. Display order is the order of the
        /// Append calls below, and each entry passes an empty final argument. Because every call
        /// appends to the grid, Clear must come first; without it, a second call would add each
        /// category again.
        /// </summary>
        void PopulateGrid()
        {
            // Clear all properties (in case this form is opened again after data is enabled for editing)
            _SmartPropertyGrid.Clear();

            //Add extra PropertyGrid content at run-time :
            PropertyEnumerator enumeratorRoot;
            // Used only inside the Sign category, where it holds each of the two nested lists in
            // turn.
            PropertyEnumerator enumeratorSubCategory;

            // enumeratorRoot is reassigned for every category. Each entry is appended under
            // whichever category it currently points to, so a category's entries must come right
            // after its AppendRootCategory and before the next one reassigns it.
            enumeratorRoot = _SmartPropertyGrid.AppendRootCategory( 0, "Map/GPS Shortcut Keys" );
            {
                // The label column holds the key combination and the value column holds the
                // action. The type is string for every entry, so the grid treats each row as plain
                // text.
                _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl G", typeof ( string ), "GPS On/Off",
                    "" );
                _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Z", typeof ( string ),
                    "Zoom to Selection", "" );
                _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Shift Z", typeof ( string ),
                    "Zoom to GPS", "" );
                // A single row stands for two keys, Ctrl + and Ctrl -. Ranges such as "Ctrl 0-9"
                // further down work the same way, with one row for a whole run of keys.
                _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl +/-", typeof ( string ),
                    "Zoom In/Out", "" );

                _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Arrow", typeof ( string ), "Pan",
                    "" );
            }

            // IsRALLANEX takes priority over IsRoadDataPresent. With both true, only this shorter Road
            // list is shown, which lacks Ctrl Shift Enter and the Ctrl B, D and R ratings.
            if ( this._LDCManager.IsRALLANEX )
            {
                // This branch and the road-data branch use the same category title and are
                // exclusive. At most one "Road Shortcut Keys" category appears, and it may be
                // neither if both flags are false. Ctrl L is listed as a second key for the same
                // Lock/Unlock action as Ctrl Space.
                enumeratorRoot = _SmartPropertyGrid.AppendRootCategory( 0, "Road Shortcut Keys" );
                {
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Enter", typeof ( string ),
                        "Submit Rating", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Space", typeof ( string ),
                        "Lock/Unlock Segment", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl L", typeof ( string ),
                        "Lock/Unlock Segment", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl 0-9", typeof ( string ),
                        "Surface Rating 1 through 10", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Shift +/-", typeof ( string ),
                        "Increase/Decrease Surface Rating", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Shift 1-9", typeof ( string ),
                        "Number of Lanes 1 through 9", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl S", typeof ( string ),
                        "Toggle Next Surface Type", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Shift S", typeof ( string ),
                        "Toggle Previous Surface Type", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Alt S", typeof ( string ),
                        "Split Segment", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Alt A", typeof ( string ),
                        "Adjust Split Milepoint", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Alt D", typeof ( string ),
                        "Delete(Merge) Segment Split", "" );
                }
            }

            else if ( this._LDCManager.DBInfo.IsRoadDataPresent )
            {
                // Reached only when IsRALLANEX is false. This list has 15 entries against 11 in
                // the RALLANEX list; the four extra are Ctrl Shift Enter and Ctrl B, D and R. The
                // two lists are written out separately, so a change to a shared entry has to be
                // made in both.
                enumeratorRoot = _SmartPropertyGrid.AppendRootCategory( 0, "Road Shortcut Keys" );
                {
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Enter", typeof ( string ),
                        "Submit Rating", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Shift Enter", typeof ( string ),
                        "Submit Inventory Changes", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Space", typeof ( string ),
                        "Lock/Unlock Segment", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl L", typeof ( string ),
                        "Lock/Unlock Segment", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl 0-9", typeof ( string ),
                        "Surface Rating 1 through 10", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Shift +/-", typeof ( string ),
                        "Increase/Decrease Surface Rating", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Shift 1-9", typeof ( string ),
                        "Number of Lanes 1 through 9", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl S", typeof ( string ),
                        "Toggle Next Surface Type", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Shift S", typeof ( string ),
                        "Toggle Previous Surface Type", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl B", typeof ( string ),
                        "Base Rating", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl D", typeof ( string ),
                        "Drainage Rating", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl R", typeof ( string ),
                        "Ride Rating", "" );

                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Alt S", typeof ( string ),
                        "Split Segment", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Alt A", typeof ( string ),
                        "Adjust Split Milepoint", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Alt D", typeof ( string ),
                        "Delete(Merge) Segment Split", "" );
                }
            }

            // Each asset check from here on is its own if, independent of the Road branch and of
            // the others. Any combination can show, always in this order. For example, a RALLANEX
            // database holding sign and culvert data shows Map/GPS, the shorter Road list, Sign
            // and then Culvert.
            if ( this._LDCManager.DBInfo.IsSignDataPresent )
            {
                enumeratorRoot = _SmartPropertyGrid.AppendRootCategory( 0, "Sign Shortcut Keys" );
                {
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Enter", typeof ( string ),
                        "Save Sign and Support Data", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl A", typeof ( string ),
                        "Add New Support", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Shift A", typeof ( string ),
                        "Add New Sign to Support", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl L", typeof ( string ),
                        "Open Sign Library", "" );
                    // Nests a list under the Sign category for the retro rating form. The same
                    // keys mean different things there than at the Sign level; Ctrl L opens the
                    // library, while Ctrl S and Ctrl R toggle values in the form.
                    enumeratorSubCategory = _SmartPropertyGrid.AppendSubCategory( enumeratorRoot, 0,
                        "Retro Rating Form Shortcut Keys" );
                    {
                        _SmartPropertyGrid.AppendManagedProperty( enumeratorSubCategory, 0, "Ctrl Space", typeof ( string ),
                            "Submit Retro Ratings", "" );
                        _SmartPropertyGrid.AppendManagedProperty( enumeratorSubCategory, 0, "Ctrl S", typeof ( string ),
                            "Toggle Side of Street", "" );
                        _SmartPropertyGrid.AppendManagedProperty( enumeratorSubCategory, 0, "Ctrl R", typeof ( string ),
                            "Toggle Retro Rating", "" );
                        _SmartPropertyGrid.AppendManagedProperty( enumeratorSubCategory, 0, "Ctrl F", typeof ( string ),
                            "Toggle Sign Facing", "" );
                        _SmartPropertyGrid.AppendManagedProperty( enumeratorSubCategory, 0, "Ctrl O", typeof ( string ),
                            "Open Full Rating", "" );
                        _SmartPropertyGrid.AppendManagedProperty( enumeratorSubCategory, 0, "Ctrl 1-9", typeof ( string ),
                            "Select Sign Key", "" );
                        _SmartPropertyGrid.AppendManagedProperty( enumeratorSubCategory, 0, "Ctrl Down Arrow ", typeof ( string ),
                            "Move to next Support", "" );
                        _SmartPropertyGrid.AppendManagedProperty( enumeratorSubCategory, 0, "Ctrl Up Arrow ", typeof ( string ),
                            "Move to previous Support", "" );
                    }

                    // enumeratorSubCategory now points at this second nested list, so the entries
                    // below land here and not in the retro rating list. The two lists share most
                    // labels but differ in actions, and this one has no Ctrl F row.
                    enumeratorSubCategory = _SmartPropertyGrid.AppendSubCategory( enumeratorRoot, 0,
                        "Collect Inspections Form Shortcut Keys" );
                    {
                        _SmartPropertyGrid.AppendManagedProperty( enumeratorSubCategory, 0, "Ctrl Space", typeof ( string ),
                            "Submit Condition Data", "" );
                        _SmartPropertyGrid.AppendManagedProperty( enumeratorSubCategory, 0, "Ctrl S", typeof ( string ),
                            "Toggle Side of Street", "" );
                        _SmartPropertyGrid.AppendManagedProperty( enumeratorSubCategory, 0, "Ctrl R", typeof ( string ),
                            "Toggle Rating (Condition)", "" );
                        _SmartPropertyGrid.AppendManagedProperty( enumeratorSubCategory, 0, "Ctrl O", typeof ( string ),
                            "Open Full Inspection", "" );
                        _SmartPropertyGrid.AppendManagedProperty( enumeratorSubCategory, 0, "Ctrl 1-9", typeof ( string ),
                            "Select Sign Key", "" );
                        _SmartPropertyGrid.AppendManagedProperty( enumeratorSubCategory, 0, "Ctrl Down Arrow ", typeof ( string ),
                            "Move to next Support", "" );
                        _SmartPropertyGrid.AppendManagedProperty( enumeratorSubCategory, 0, "Ctrl Up Arrow ", typeof ( string ),
                            "Move to previous Support", "" );
                    }
                }
            }

            // Culvert, Driveway, Guardrail, Point Mark and Traffic Count each list only a save key
            // (Ctrl Enter) and an add key (Ctrl A), with wording specific to the asset.
            if ( this._LDCManager.DBInfo.IsCulvertDataPresent )
            {
                enumeratorRoot = _SmartPropertyGrid.AppendRootCategory( 0, "Culvert Shortcut Keys" );
                {
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Enter", typeof ( string ),
                        "Save Culvert Data", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl A", typeof ( string ),
                        "Add New Culvert", "" );
                }
            }

            if ( this._LDCManager.DBInfo.IsDrivewayDataPresent )
            {
                enumeratorRoot = _SmartPropertyGrid.AppendRootCategory( 0, "Driveway Shortcut Keys" );
                {
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Enter", typeof ( string ),
                        "Save Driveway Data", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl A", typeof ( string ),
                        "Add New Driveway", "" );
                }
            }

            if ( _LDCManager.DBInfo.IsGuardrailDataPresent )
            {
                enumeratorRoot = _SmartPropertyGrid.AppendRootCategory( 0, "Guardrail Shortcut Keys" );
                {
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Enter", typeof ( string ),
                        "Save Guardrail Data", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl A", typeof ( string ),
                        "Add New Guardrail", "" );
                }
            }

            // Besides save, this list repeats the Road segment keys (lock/unlock, split, adjust,
            // merge) and adds mark-specific rows. Ctrl Enter and Ctrl Shift Enter are both
            // described as "Save".
            if ( _LDCManager.DBInfo.IsLinearPavementMarkDataPresent )
            {
                enumeratorRoot = _SmartPropertyGrid.AppendRootCategory( 0, "Linear Pavement Mark Shortcut Keys" );
                {
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Enter", typeof ( string ), "Save",
                        "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Shift Enter", typeof ( string ),
                        "Save", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Space", typeof ( string ),
                        "Lock/Unlock Segment", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl L", typeof ( string ),
                        "Lock/Unlock Segment", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl R", typeof ( string ),
                        "Use Last Marks For Current Segment", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Alt S", typeof ( string ),
                        "Split Segment", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Alt A", typeof ( string ),
                        "Adjust Split Milepoint", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Alt D", typeof ( string ),
                        "Delete(Merge) Segment Split", "" );
                    // The value text states the rule for the numbered keys: the digit picks a mark
                    // type by its position in the add box, not by a fixed type.
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Control 1-9", typeof ( string ),
                        "Add Mark To Segment, number will be applied based on the order of mark types in the add box", "" );
                }
            }

            if ( _LDCManager.DBInfo.IsPointPavementMarkDataPresent )
            {
                enumeratorRoot = _SmartPropertyGrid.AppendRootCategory( 0, "Point Mark Shortcut Keys" );
                {
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Enter", typeof ( string ),
                        "Save Point Mark Data", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl A", typeof ( string ),
                        "Add New Point Mark", "" );
                }
            }

            if ( _LDCManager.DBInfo.IsSidewalkDataPresent )
            {
                enumeratorRoot = _SmartPropertyGrid.AppendRootCategory( 0, "Sidewalk Shortcut Keys" );
                {
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Enter", typeof ( string ),
                        "Save Sidewalk Data", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl A", typeof ( string ),
                        "Add New Sidewalk", "" );
                    // Alt S is also listed in the Road and Linear Pavement Mark categories for
                    // splitting segments. Each category's text describes what the key does for
                    // that category's asset.
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Alt S", typeof(string),
                        "Split Sidewalk", "");
                }
            }

            // Appended last, so when traffic count data is present it sits at the bottom of the
            // panel.
            if ( _LDCManager.DBInfo.IsTrafficCountDataPresent )
            {
                enumeratorRoot = _SmartPropertyGrid.AppendRootCategory( 0, "Traffic Count Shortcut Keys" );
                {
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl Enter", typeof ( string ),
                        "Save Traffic Count Station Data", "" );
                    _SmartPropertyGrid.AppendManagedProperty( enumeratorRoot, 0, "Ctrl A", typeof ( string ),
                        "Add New Traffic Count Station", "" );
                }
            }
        }

        /// <summary>
        /// Filling the grid here rather than in the constructor means the presence flags are read
        /// when the form is shown. The designer code attaches this handler to the Shown event.
        /// </summary>
        private void ShortcutKeysForm_Shown( object sender, EventArgs e )
        {
            PopulateGrid();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            // disposing is true only for an explicit Dispose call, not for finalization.
            // InitializeComponent never assigns components, so it stays null unless other code
            // sets it, and the null check then skips this block.
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            // Runs on both paths so that the form's own resources are always released. The grid is
            // a child in Controls, so it is disposed here along with the form, as WinForms does
            // for child controls.
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ShortcutKeysForm ) );
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            ( (System.ComponentModel.ISupportInitialize)( this._SmartPropertyGrid ) ).BeginInit();
            this.SuspendLayout();
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.ForeColor = System.Drawing.SystemColors.ControlText;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.LabelColumnWidthRatio = 0.33D;
            this._SmartPropertyGrid.Location = new System.Drawing.Point( 0, 0 );
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size( 335, 469 );
            this._SmartPropertyGrid.TabIndex = 1;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = ( (VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes)( ( VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabels | VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnValues ) ) );
            // 
            // ShortcutKeysForm
            // 
            this.AutoHidePortion = 0.35D;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size( 335, 469 );
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add( this._SmartPropertyGrid );
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.Name = "ShortcutKeysForm";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockLeft;
            this.TabText = "Shortcut Keys";
            this.Text = "Shortcut Keys";
            this.Shown += new System.EventHandler( this.ShortcutKeysForm_Shown );
            ( (System.ComponentModel.ISupportInitialize)( this._SmartPropertyGrid ) ).EndInit();
            this.ResumeLayout( false );
        }

        #endregion
    }
}
