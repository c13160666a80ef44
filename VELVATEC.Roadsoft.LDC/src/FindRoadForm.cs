/*
 * Searches road segments by name, lists the matches in a grid and moves the map to the ones the
 * user picks. The combo box sets the match mode field and the hint text. Pressing Enter or Search
 * reads that field and the typed text to build a SQL WHERE clause, runs it on the manager's
 * connection and binds the result table to the grid. The zoom handler runs from the button or a
 * grid double-click. It reads the hidden UID column of the selected rows and has the
 * framework-segment map layer zoom to and flash those shapes, so it has nothing to act on until a
 * search has filled the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DALRINOR.Common.Utils;
using DALRINOR.Common.PCL.Gui;
using DALRINOR.Common.WinForms;

using DALRINOR.Common.DB.PCL;

using DALRINOR.Common.Extensions.PCL;

using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.WinForms.Controls;

using VELVATEC.Roadsoft.Shared;

using VELVATEC.Tatuk;

using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.LDC.Properties;

namespace VELVATEC.Roadsoft.LDC
{
    public class FindRoadForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// Members take the values 0, 1 and 2 in this order, and the combo box index is cast to
        /// them, so reordering members changes which SQL clause each displayed option builds.
        /// </summary>
        public enum RoadNameSearchOption
        {
            Contains,
            ExactMatch,
            StartsWith
        }

        /// <summary>
        /// Display texts for the combo box; the order must match RoadNameSearchOption, since the
        /// selected index is cast straight to that enum.
        /// </summary>
        private static readonly List<string> ROADNAME_SEARCHOPTION_LIST = new List<string>
            (
                new string[]
                {
                    @"Contains",
                    @"Exact Match",
                    @"Starts With"
                }
            );

        /// <summary>
        /// Hint texts shown under the search row, indexed by the same selected index as the option
        /// list.
        /// </summary>
        private List<string> _SearchOptionHints = new List<string>()
            {
                @"Find all roads whose name contains the entered search name",
                @"Find all roads whose name matches the entered search name exactly",
                @"Find all roads whose name starts with the entered search name"
            };

        /// <summary>
        /// Match mode read by the search handler; before any selection change it holds Contains,
        /// the enum's zero value.
        /// </summary>
        private RoadNameSearchOption _SearchOption;

        /// <summary>
        /// Supplies the database connection for searches and the named map layers used for zooming.
        /// </summary>
        private LDCManager _LDCManager;

        private IContainer components;
        private TableLayoutPanel _TableLayoutPanel;
        private ComboBox _SearchOptionComboBox;
        private TextBox _SearchTextBox;
        private Button _SearchButton;
        private Label _SearchOptionHintLabel;
        private DataGridView _ResultsGrid;
        private Button _ZoomButton;
        private StatusStrip _StatusStrip;
        private ToolStripStatusLabel _StatusLabel;

        public FindRoadForm( LDCManager ldcManager )
        {
            InitializeComponent();

            _SearchButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.find_big;
            _ZoomButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.Zoom_to_Selection_Big;

            _ResultsGrid.SetDataGridViewDefaults();

            // Bound after InitializeComponent has attached SelectedIndexChanged, so any selection
            // change caused by binding already reaches the handler that sets the hint and mode.
            _SearchOptionComboBox.DataSource = ROADNAME_SEARCHOPTION_LIST;

            _LDCManager = ldcManager;

            // Trap the enter key while the user is typing in the search text box and perform
            // the search function instead of choosing OK on the form
            _SearchTextBox.KeyDown += ( o, e ) =>
                {
                    try
                    {
                        // If the user presses ENTER then perform the search
                        if (e.KeyCode == Keys.Return)
                        {
                            // Calls the button handler directly with the text box as sender; that
                            // handler does not use its arguments.
                            _SearchButton_Click( o, EventArgs.Empty );
                        }
                    }
                    catch( Exception ex )
                    {
                        ex.DisplayException( this );
                    }
                };
        }

        private void _SearchButton_Click( object sender, EventArgs e )
        {
            try
            {
                string searchName = _SearchTextBox.Text.ToSafeString();

                // An empty search returns before the grid is cleared, so the previous results and
                // the zoom button's state stay as they were.
                if(searchName.IsNullOrEmpty())
                {
                    return;
                }

                // Doubling single quotes keeps a name such as O'Neil inside the SQL string
                // literal, because the value is spliced into the query text rather than passed as
                // a parameter.
                searchName = searchName.Replace( "'", "''" );

                // Only single quotes are escaped, so in Contains and StartsWith mode a typed % or
                // _ still acts as a LIKE wildcard; with ExactMatch the = comparison treats them
                // literally.
                switch( _SearchOption )
                {
                    case RoadNameSearchOption.Contains:
                        // Example: "Main" becomes " NAME LIKE '%Main%' ", matching any name that
                        // contains Main.
                        searchName = " NAME LIKE '%" + searchName + "%' ";
                        break;
                    case RoadNameSearchOption.ExactMatch:
                        searchName = " NAME = '" + searchName + "' ";
                        break;
                    case RoadNameSearchOption.StartsWith:
                        // Example: "Main" becomes " NAME LIKE 'Main%' ", matching names that begin
                        // with Main.
                        searchName = " NAME LIKE '" + searchName + "%' ";
                        break;
                }

                // Example: "Main" with StartsWith gives "SELECT UID, Name, PRNo, Bmp, Emp FROM
                // TTK_FWSeg_FEA WHERE  NAME LIKE 'Main%'  ORDER BY Name, PRNo, Bmp, Emp", so rows
                // with the same name are listed together, ordered by the remaining columns.
                string sql = "SELECT UID, Name, PRNo, Bmp, Emp " +
                                           "FROM TTK_FWSeg_FEA WHERE " + searchName +
                                           " ORDER BY Name, PRNo, Bmp, Emp";

                // Clear out the grid data source first or you can not
                // change the grid data source
                _ResultsGrid.DataSource = null;

                // The grid and zoom button stay disabled until a query returns at least one row,
                // so a failed or empty search leaves nothing to zoom to.
                _ResultsGrid.Enabled = false;

                _ZoomButton.Enabled = false;

                DataTable dataTable = null;

                using( new ProgressHelper( "Searching...", this ) )
                {
                    // The query is given a 60-second timeout; the progress helper is disposed when
                    // the call returns or throws.
                    dataTable = DALUtils.Inline.GetDataTable( _LDCManager.ConnectionInfo, sql, 60, null );
                }

                // A null table leaves the grid unbound, and the grid and zoom button stay disabled
                // from the steps above.
                _ResultsGrid.DataSource = dataTable;

                if( dataTable != null )
                {
                    // UID is loaded only so the zoom handler can read it from the selected rows;
                    // it is hidden from the user.
                    _ResultsGrid.Columns[ "UID" ].Visible = false;

                    _ResultsGrid.Enabled = dataTable.Rows.Count > 0;

                    _ZoomButton.Enabled = _ResultsGrid.Enabled;
                }
            }
            catch( Exception ex)
            {
                ex.DisplayException( this );
            }
        }

        private void _SearchOptionComboBox_SelectedIndexChanged( object sender, EventArgs e )
        {
            // The index maps straight to both the hint list and the enum, so the three lists must
            // stay the same length and order.
            int index = _SearchOptionComboBox.SelectedIndex;

            _SearchOptionHintLabel.Text = _SearchOptionHints[ index ];

            _SearchOption = (RoadNameSearchOption)index;
        }

        /// <summary>
        /// Also wired to the grid's DoubleClick, so it may run with an empty selection; it returns
        /// early in that case.
        /// </summary>
        private void _ZoomButton_Click( object sender, EventArgs e )
        {
            try
            {
                // The UIDs gathered below are passed to this layer as shape ids for zooming and
                // flashing.
                MapLayer layer = _LDCManager.MapLayers[ SharedUtils.GetTatukLayerNameForLayer( RoadsoftLayerType.FrameworkSegment ) ];

                DataGridViewSelectedRowCollection rows = _ResultsGrid.SelectedRows;

                if( rows.Count == 0 )
                {
                    return;
                }

                // Capacity matches the selection, since each selected row adds exactly one id.
                List<int> uids = new List<int>( rows.Count );

                foreach( DataGridViewRow row in rows )
                {
                    // The UID cell is read as text and parsed; the value comes from the query's
                    // UID column.
                    int uid = int.Parse( row.Cells[ "UID" ].Value.ToString() );

                    uids.Add( uid );
                }

                // Zoom first and refresh the viewer so the map has redrawn at the new extent
                // before the shapes are flashed.
                layer.ZoomTo( uids, 20 );

                ( (Control)layer.TGISLayer.Viewer ).Refresh();

                layer.FlashShapes( uids );
            }
            catch( Exception ex )
            {
                ex.DisplayException( this );
            }
        }

        /// <summary>
        /// The designer container is released only on an explicit Dispose, when disposing is true,
        /// and before the base form runs its own cleanup.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds a four-column, five-row table. Row 0 holds the search text, the mode combo and
        /// the Search button, row 1 the hint label, and row 2 the grid. The grid's 100 percent row
        /// style gives it all remaining height. Row 3 holds the zoom button in the last column, and
        /// row 4 the status strip. The grid is read-only with full-row selection, so SelectedRows
        /// yields whole rows whose UID cell the zoom handler reads. The text box caps input at 255
        /// characters. Layout stays suspended until every control is placed.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
            _TableLayoutPanel = new TableLayoutPanel();
            _StatusStrip = new StatusStrip();
            _StatusLabel = new ToolStripStatusLabel();
            _ResultsGrid = new DataGridView();
            _SearchTextBox = new TextBox();
            _SearchOptionComboBox = new ComboBox();
            _SearchButton = new Button();
            _ZoomButton = new Button();
            _SearchOptionHintLabel = new Label();
            _TableLayoutPanel.SuspendLayout();
            _StatusStrip.SuspendLayout();
            ( (ISupportInitialize)_ResultsGrid ).BeginInit();
            this.SuspendLayout();
            //
            // _TableLayoutPanel
            //
            _TableLayoutPanel.ColumnCount = 4;
            _TableLayoutPanel.ColumnStyles.Add( new ColumnStyle( SizeType.Percent, 28.57143F ) );
            _TableLayoutPanel.ColumnStyles.Add( new ColumnStyle() );
            _TableLayoutPanel.ColumnStyles.Add( new ColumnStyle() );
            _TableLayoutPanel.ColumnStyles.Add( new ColumnStyle() );
            _TableLayoutPanel.Controls.Add( _StatusStrip, 0, 4 );
            _TableLayoutPanel.Controls.Add( _ResultsGrid, 0, 2 );
            _TableLayoutPanel.Controls.Add( _SearchTextBox, 0, 0 );
            _TableLayoutPanel.Controls.Add( _SearchOptionComboBox, 1, 0 );
            _TableLayoutPanel.Controls.Add( _SearchButton, 2, 0 );
            _TableLayoutPanel.Controls.Add( _ZoomButton, 3, 3 );
            _TableLayoutPanel.Controls.Add( _SearchOptionHintLabel, 0, 1 );
            _TableLayoutPanel.Dock = DockStyle.Fill;
            _TableLayoutPanel.Location = new Point( 0, 0 );
            _TableLayoutPanel.Name = "_TableLayoutPanel";
            _TableLayoutPanel.RowCount = 5;
            _TableLayoutPanel.RowStyles.Add( new RowStyle() );
            _TableLayoutPanel.RowStyles.Add( new RowStyle() );
            _TableLayoutPanel.RowStyles.Add( new RowStyle( SizeType.Percent, 100F ) );
            _TableLayoutPanel.RowStyles.Add( new RowStyle() );
            _TableLayoutPanel.RowStyles.Add( new RowStyle() );
            _TableLayoutPanel.Size = new Size( 502, 273 );
            _TableLayoutPanel.TabIndex = 0;
            //
            // _StatusStrip
            //
            _TableLayoutPanel.SetColumnSpan( _StatusStrip, 4 );
            _StatusStrip.Dock = DockStyle.Fill;
            _StatusStrip.Items.AddRange( new ToolStripItem[] { _StatusLabel } );
            _StatusStrip.Location = new Point( 0, 251 );
            _StatusStrip.Name = "_StatusStrip";
            _StatusStrip.Size = new Size( 502, 22 );
            _StatusStrip.TabIndex = 12;
            _StatusStrip.Text = "statusStrip1";
            //
            // _StatusLabel
            //
            _StatusLabel.Name = "_StatusLabel";
            _StatusLabel.Size = new Size( 0, 17 );
            //
            // _ResultsGrid
            //
            _ResultsGrid.AllowUserToAddRows = false;
            _ResultsGrid.AllowUserToDeleteRows = false;
            _ResultsGrid.AllowUserToResizeColumns = false;
            _ResultsGrid.AllowUserToResizeRows = false;
            _ResultsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            _ResultsGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeadersStyle.BackColor = SystemColors.Control;
            columnHeadersStyle.Font = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
            columnHeadersStyle.ForeColor = SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.False;
            _ResultsGrid.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            _ResultsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _TableLayoutPanel.SetColumnSpan( _ResultsGrid, 4 );
            _ResultsGrid.Dock = DockStyle.Fill;
            _ResultsGrid.EditMode = DataGridViewEditMode.EditProgrammatically;
            _ResultsGrid.Enabled = false;
            _ResultsGrid.Location = new Point( 3, 45 );
            _ResultsGrid.Name = "_ResultsGrid";
            _ResultsGrid.ReadOnly = true;
            _ResultsGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _ResultsGrid.Size = new Size( 496, 172 );
            _ResultsGrid.TabIndex = 10;
            _ResultsGrid.DoubleClick += new EventHandler( _ZoomButton_Click );
            //
            // _SearchTextBox
            //
            _SearchTextBox.Anchor = ( (AnchorStyles)( ( AnchorStyles.Left | AnchorStyles.Right ) ) );
            _SearchTextBox.Location = new Point( 3, 4 );
            _SearchTextBox.MaxLength = 255;
            _SearchTextBox.Name = "_SearchTextBox";
            _SearchTextBox.Size = new Size( 204, 20 );
            _SearchTextBox.TabIndex = 6;
            //
            // _SearchOptionComboBox
            //
            _SearchOptionComboBox.Anchor = AnchorStyles.Left;
            _SearchOptionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _SearchOptionComboBox.FormattingEnabled = true;
            _SearchOptionComboBox.Location = new Point( 213, 4 );
            _SearchOptionComboBox.Name = "_SearchOptionComboBox";
            _SearchOptionComboBox.Size = new Size( 118, 21 );
            _SearchOptionComboBox.TabIndex = 5;
            _SearchOptionComboBox.TabStop = false;
            _SearchOptionComboBox.SelectedIndexChanged += new EventHandler( _SearchOptionComboBox_SelectedIndexChanged );
            //
            // _SearchButton
            //
            _SearchButton.Anchor = AnchorStyles.Left;
            _SearchButton.AutoSize = true;
            _SearchButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _SearchButton.Location = new Point( 337, 3 );
            _SearchButton.Name = "_SearchButton";
            _SearchButton.Size = new Size( 51, 23 );
            _SearchButton.TabIndex = 7;
            _SearchButton.TabStop = false;
            _SearchButton.Text = "Search";
            _SearchButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            _SearchButton.UseVisualStyleBackColor = true;
            _SearchButton.Click += new EventHandler( _SearchButton_Click );
            //
            // _ZoomButton
            //
            _ZoomButton.AutoSize = true;
            _ZoomButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _ZoomButton.Enabled = false;
            _ZoomButton.Location = new Point( 394, 223 );
            _ZoomButton.Name = "_ZoomButton";
            _ZoomButton.Padding = new Padding( 1 );
            _ZoomButton.Size = new Size( 105, 25 );
            _ZoomButton.TabIndex = 11;
            _ZoomButton.Text = "Zoom to Selection";
            _ZoomButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            _ZoomButton.UseVisualStyleBackColor = true;
            _ZoomButton.Click += new EventHandler( _ZoomButton_Click );
            //
            // _SearchOptionHintLabel
            //
            _SearchOptionHintLabel.AutoSize = true;
            _TableLayoutPanel.SetColumnSpan( _SearchOptionHintLabel, 4 );
            _SearchOptionHintLabel.ForeColor = SystemColors.HotTrack;
            _SearchOptionHintLabel.Location = new Point( 3, 29 );
            _SearchOptionHintLabel.Name = "_SearchOptionHintLabel";
            _SearchOptionHintLabel.Size = new Size( 35, 13 );
            _SearchOptionHintLabel.TabIndex = 9;
            _SearchOptionHintLabel.Text = "label1";
            //
            // FindRoadForm
            //
            this.AutoScaleDimensions = new SizeF( 6F, 13F );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size( 502, 273 );
            this.Controls.Add( _TableLayoutPanel );
            this.Icon = Resources.find_icon;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindRoadForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Road Search";
            _TableLayoutPanel.ResumeLayout( false );
            _TableLayoutPanel.PerformLayout();
            _StatusStrip.ResumeLayout( false );
            _StatusStrip.PerformLayout();
            ( (ISupportInitialize)_ResultsGrid ).EndInit();
            this.ResumeLayout( false );
        }
    }
}
