/*
 * Shows the user-defined fields of the currently selected road segment in an editable property
 * grid inside a dockable form. On load it reads the four field labels once from the
 * ROAD_GenericRef table and then builds the grid. Each segment selection change raised by the
 * shared RoadDataManager rebuilds the grid with those cached labels. The labels must be read
 * before the grid is built, otherwise they are still null. Errors while loading or refreshing are
 * shown to the user through DisplayException instead of propagating.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.LDC.Road.Properties;
using VELVATEC.Roadsoft.Road.OM;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;
using WeifenLuo.WinFormsUI.Docking;

namespace VELVATEC.Roadsoft.LDC.Road
{
    public class UserDefinedForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// Supplies the current segment, the database connection info and the selection event; the
        /// form subscribes in the constructor and unsubscribes in Dispose.
        /// </summary>
        private RoadDataManager _RoadDataManager;

        /// <summary>
        /// Display names for the four generic fields, filled once by PopulateUserDefinedLabels and
        /// reused on every grid rebuild.
        /// </summary>
        private string _Generic1Label;
        private string _Generic2Label;
        private string _Generic3Label;
        private string _Generic4Label;

        public UserDefinedForm(RoadDataManager roadDataManager)
        {
            InitializeComponent();

            _SmartPropertyGrid.SetStyle(DALRINOR.SmartPropertyGrid.SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);

            _RoadDataManager = roadDataManager;
            _RoadDataManager.SegmentSelectionChanged += _RoadDataManager_SegmentSelectionChanged;
        }

        private void UserDefinedForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Labels go first because PopulateData reads them as the property names.
                PopulateUserDefinedLabels();
                PopulateData();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        void _RoadDataManager_SegmentSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                PopulateData();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Builds a table with four string columns, then loads every row of ROAD_GenericRef into it
        /// over a connection created from the manager's connection info and disposed here.
        /// </summary>
        private DataTable GetUserDefinedFieldNames()
        {
            DataTable table = new DataTable();
            table.Columns.Add("InvLblGen1", typeof(string));
            table.Columns.Add("InvLblGen2", typeof(string));
            table.Columns.Add("InvLblGen3", typeof(string));
            table.Columns.Add("InvLblGen4", typeof(string));

            using (DbConnection cnRoadManager = _RoadDataManager.LDCManager.ConnectionInfo.CreateConnection())
            {
                cnRoadManager.Open();
                using (DbCommand cmd = cnRoadManager.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "SELECT InvLblGen1, InvLblGen2, InvLblGen3, InvLblGen4 from ROAD_GenericRef ";
                    using (IDataReader rdr = cmd.ExecuteReader())
                    {
                        // DataTable.Load matches the reader's columns to the predefined columns by
                        // name.
                        table.Load(rdr);
                    }
                }
                cnRoadManager.Close();
            }

            return table;
        }

        private void PopulateData()
        {
            // Clearing first keeps repeated selection changes from stacking categories; with no
            // segment, only a placeholder category is shown.
            _SmartPropertyGrid.Clear();
            if (_RoadDataManager.CurrentSegment == null)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No Segment Selected");
                return;
            }
            int id = _RoadDataManager.CurrentSegment.ID;

            PropertyEnumerator oProp = _SmartPropertyGrid.AppendRootCategory(0, "User Defined Fields");
            // Each row binds to a named property of the segment's GenericFields object, with the
            // values offered taken from the matching lookup list.
            _SmartPropertyGrid.AppendProperty(oProp, id, _Generic1Label, _RoadDataManager.CurrentSegment.GenericFields, "Generic1", "", new PropertyValueDisplayedAsAttribute(false, Lookups.Generic1Lookup.ToArray()));
            _SmartPropertyGrid.AppendProperty(oProp, id, _Generic2Label, _RoadDataManager.CurrentSegment.GenericFields, "Generic2", "", new PropertyValueDisplayedAsAttribute(false, Lookups.Generic2Lookup.ToArray()));
            _SmartPropertyGrid.AppendProperty(oProp, id, _Generic3Label, _RoadDataManager.CurrentSegment.GenericFields, "Generic3", "", new PropertyValueDisplayedAsAttribute(false, Lookups.Generic3Lookup.ToArray()));
            _SmartPropertyGrid.AppendProperty(oProp, id, _Generic4Label, _RoadDataManager.CurrentSegment.GenericFields, "Generic4", "", new PropertyValueDisplayedAsAttribute(false, Lookups.Generic4Lookup.ToArray()));

            _SmartPropertyGrid.AdjustLabelColumn();

        }

        private void PopulateUserDefinedLabels()
        {
            using (DataTable table = GetUserDefinedFieldNames())
            {
                // The reference table must hold exactly one configuration row; zero or several
                // rows raise an exception, which the Load handler then displays.
                if (table.Rows.Count != 1)
                {
                    throw new RoadOMException(table.Rows.Count.ToString() + " rows returned when 1 was expected.");
                }
                DataRow row = table.Rows[0];
                // DBNull.ToString gives an empty string, so a null label column shows as a blank
                // property name.
                _Generic1Label = row["InvLblGen1"].ToString();
                _Generic2Label = row["InvLblGen2"].ToString();
                _Generic3Label = row["InvLblGen3"].ToString();
                _Generic4Label = row["InvLblGen4"].ToString();
            }
        }

        #region Windows form designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // A failure while unhooking is only traced, so base disposal still runs.
                try
                {
                    if (_RoadDataManager != null)
                    {
                        _RoadDataManager.SegmentSelectionChanged -= _RoadDataManager_SegmentSelectionChanged;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Unhooking _RoadDataManager events: " + ex.ToString(), typeof(UserDefinedForm).Name);
                }

            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;

        private void InitializeComponent()
        {
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(0, 0);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.ExcelLike;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(306, 384);
            this._SmartPropertyGrid.TabIndex = 6;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.SmartPropertyGridDefault;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.MultilineOnSelectedPropertyName;
            // 
            // UserDefinedForm
            // 
            this.AutoHidePortion = 0.75;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(307, 384);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this._SmartPropertyGrid);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)(((((WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.Document)));
            this.Icon = global::VELVATEC.Roadsoft.LDC.Road.Properties.Resources.bullet_red_icon;
            this.Name = "UserDefinedForm";
            this.Text = "UserDefined";
            this.Load += new System.EventHandler(this.UserDefinedForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion


    }
}
