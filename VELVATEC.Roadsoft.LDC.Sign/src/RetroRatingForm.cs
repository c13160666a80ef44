using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using DALUtils = VELVATEC.Common.DB.DALUtils;

namespace VELVATEC.Roadsoft.LDC.Sign
{
    /// <summary>
    /// Night retroreflectivity rating: once the collection specs (inspector age, vehicle,
    /// headlight aim, procedure) are confirmed, each sign of the current support gets a visual
    /// rating that is saved as a visual inspection of its retro record. The supports of the route
    /// are listed in milepoint order; picking one asks for it to be selected on the map.
    /// </summary>
    internal class RetroRatingForm : RSLDCBaseDockableForm
    {
        private const int COL_SIGN_ID = 0;
        private const int COL_RATING = 3;
        private static readonly RetroCondition[] RATINGS = { RetroCondition.NotRated, RetroCondition.Good, RetroCondition.OKNote, RetroCondition.Replace };

        private readonly SignDataManager _SignDataManager;
        private int _ListedPRNo = -1;

        private RetroCollectionSpecsControl _SpecsControl;
        private Button _StartButton;
        private Panel _SpecsPanel;
        private SplitContainer _RatingPanel;
        private ListBox _SupportListBox;
        private DataGridView _SignGrid;
        private Button _SaveButton;

        public event UpdateSupportEventHandler SupportSelectionChanged;

        public RetroRatingForm(SignDataManager signDataManager)
        {
            InitializeComponent();
            _SignDataManager = signDataManager;
            _SpecsControl.Settings = _SignDataManager.LDCManager.Settings;
            _SignDataManager.SupportSelectionChanged += _SignDataManager_SupportSelectionChanged;
            _SignDataManager.SignSelectionChanged += _SignDataManager_SignSelectionChanged;
        }

        private bool IsCollecting => _RatingPanel.Visible;

        #region Event Handlers
        /// <summary>
        /// Only one kind of sign collection runs per session, as for inspection on the move.
        /// </summary>
        private void _StartButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (_SignDataManager.LDCManager.IsSignCollecting)
                {
                    MessageBox.Show(this, "Unable to collect multiple types of Sign Inspections at one time.\r\n\r\nRestart the LDC to collect Sign Inspections.",
                        "Unable to collect data.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                this.ValidateChildren();
                var retro = _SignDataManager.LDCManager.Settings.Retro;
                if (!string.IsNullOrEmpty(retro.Vehicle) && !retro.PreviousVehicles.Contains(retro.Vehicle))
                {
                    retro.PreviousVehicles.Add(retro.Vehicle);
                }
                _SignDataManager.LDCManager.Settings.RetroLegend = true;
                _SignDataManager.LDCManager.IsSignCollecting = true;
                _SpecsPanel.Visible = false;
                _RatingPanel.Visible = true;
                _ListedPRNo = -1;
                PopulateData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SignDataManager_SupportSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (IsCollecting)
                {
                    PopulateData();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SignDataManager_SignSelectionChanged(object sender, EventArgs e)
        {
            if (!IsCollecting || _SignDataManager.CurrentSign == null)
            {
                return;
            }
            foreach (DataGridViewRow row in _SignGrid.Rows)
            {
                row.Selected = (int)row.Cells[COL_SIGN_ID].Value == _SignDataManager.CurrentSign.ID;
            }
        }

        private void _SupportListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (HushHelper.IsKeyHushed(this) || !(_SupportListBox.SelectedItem is SupportBasic support))
                {
                    return;
                }
                if (_SignDataManager.CurrentSupport != null && _SignDataManager.CurrentSupport.ID == support.ID)
                {
                    return;
                }
                SupportSelectionChanged?.Invoke(new UpdateSupportEventArgs(new SupportDetails(support.ID)));
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                SaveRatings();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Lists the route's supports (only when the route changed) and the current support's
        /// signs, each unrated.
        /// </summary>
        private void PopulateData()
        {
            using (new HushHelper(this))
            {
                SupportDetails current = _SignDataManager.CurrentSupport;
                int prNo = current == null ? -1 : current.PRNo;
                if (prNo != _ListedPRNo)
                {
                    _ListedPRNo = prNo;
                    _SupportListBox.Items.Clear();
                    if (prNo > 0)
                    {
                        _SupportListBox.Items.AddRange(SupportBasic.GetSupports(prNo).Cast<object>().ToArray());
                    }
                }
                _SupportListBox.SelectedItem = current == null ? null : _SupportListBox.Items.Cast<SupportBasic>().FirstOrDefault(s => s.ID == current.ID);

                _SignGrid.Rows.Clear();
                _SaveButton.Enabled = current != null && current.Signs.Count > 0;
                if (current == null)
                {
                    return;
                }
                foreach (VELVATEC.Roadsoft.Sign.PCL.OM.Sign sign in current.Signs)
                {
                    _SignGrid.Rows.Add(sign.ID, sign.MUTCDCode, sign.MUTCDDescription, RetroCondition.NotRated);
                }
            }
        }

        /// <summary>
        /// Saves each rated sign's visual inspection, dated today with the collection specs and the
        /// work crew, under its retro record (started when missing), then moves on to the next
        /// support of the route.
        /// </summary>
        private void SaveRatings()
        {
            SupportDetails support = _SignDataManager.CurrentSupport;
            if (support == null)
            {
                return;
            }
            _SignGrid.EndEdit();
            var ratings = _SignGrid.Rows.Cast<DataGridViewRow>()
                .Select(r => new KeyValuePair<int, RetroCondition>((int)r.Cells[COL_SIGN_ID].Value, (RetroCondition)r.Cells[COL_RATING].Value))
                .Where(r => r.Value != RetroCondition.NotRated)
                .ToList();
            if (ratings.Count == 0)
            {
                return;
            }

            var connection = _SignDataManager.LDCManager.ConnectionInfo;
            foreach (var rating in ratings)
            {
                _SignDataManager.AddNewRetroManagement(support.ID, rating.Key);
            }
            using (DbConnection cn = connection.CreateConnection(true))
            {
                cn.Open();
                using (DbTransaction tran = cn.BeginTransaction())
                {
                    try
                    {
                        foreach (var rating in ratings)
                        {
                            int retroID = Convert.ToInt32(DALUtils.Inline.GetScalar(tran, "SELECT ID FROM SIGN_Retro WHERE SignID=@SignID AND SupportID=@SupportID",
                                "@SignID", rating.Key, "@SupportID", support.ID));
                            DALUtils.Inline.ExecuteNonQuery(tran,
                                @"INSERT INTO SIGN_RetroVisual (RetroID, ProcedureType, Date, Condition, Inspectors, SixtyYearsPlus, Vehicle, HeadlightsChecked, Memo, IsNew)
                                  VALUES (@RetroID, @ProcedureType, @Date, @Condition, @Inspectors, @SixtyYearsPlus, @Vehicle, @HeadlightsChecked, '', 1)",
                                "@RetroID", retroID, "@ProcedureType", (int)_SpecsControl.Procedure, "@Date", string.Format("{0:yyyy-MM-dd}", DateTime.Today),
                                "@Condition", (int)rating.Value, "@Inspectors", _SignDataManager.LDCManager.Settings.WorkCrew ?? string.Empty,
                                "@SixtyYearsPlus", _SpecsControl.IsInspectorSixtyPlus, "@Vehicle", _SpecsControl.Vehicle ?? string.Empty,
                                "@HeadlightsChecked", _SpecsControl.IsHeadlightsAimed);
                            DALUtils.Inline.ExecuteNonQuery(tran, "UPDATE SIGN_Retro SET UseVisual=1, IsUpdated=1 WHERE ID=@ID", "@ID", retroID);
                        }
                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        throw new SignModuleException("Error saving Retro Visual Assessment. Retro Visual Assessment not saved.", ex);
                    }
                }
            }

            _SaveButton.Enabled = false;
            int next = _SupportListBox.SelectedIndex + 1;
            if (next > 0 && next < _SupportListBox.Items.Count)
            {
                _SupportListBox.SelectedIndex = next;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _SignDataManager != null)
            {
                _SignDataManager.SupportSelectionChanged -= _SignDataManager_SupportSelectionChanged;
                _SignDataManager.SignSelectionChanged -= _SignDataManager_SignSelectionChanged;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._SpecsPanel = new Panel();
            this._SpecsControl = new RetroCollectionSpecsControl();
            this._StartButton = new Button();
            this._RatingPanel = new SplitContainer();
            this._SupportListBox = new ListBox();
            this._SignGrid = new DataGridView();
            this._SaveButton = new Button();
            this.SuspendLayout();

            this._SpecsControl.Dock = DockStyle.Top;
            this._StartButton.Text = "Start Rating";
            this._StartButton.Dock = DockStyle.Top;
            this._StartButton.Click += new EventHandler(this._StartButton_Click);
            this._SpecsPanel.Dock = DockStyle.Fill;
            this._SpecsPanel.Controls.Add(this._StartButton);
            this._SpecsPanel.Controls.Add(this._SpecsControl);

            this._SupportListBox.Dock = DockStyle.Fill;
            this._SupportListBox.IntegralHeight = false;
            this._SupportListBox.SelectedIndexChanged += new EventHandler(this._SupportListBox_SelectedIndexChanged);

            this._SignGrid.Dock = DockStyle.Fill;
            this._SignGrid.AllowUserToAddRows = false;
            this._SignGrid.AllowUserToDeleteRows = false;
            this._SignGrid.RowHeadersVisible = false;
            this._SignGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this._SignGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this._SignGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "SignID", Visible = false, ValueType = typeof(int) });
            this._SignGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Code", HeaderText = "Code", ReadOnly = true });
            this._SignGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Description", HeaderText = "Description", ReadOnly = true });
            var ratingColumn = new DataGridViewComboBoxColumn { Name = "Rating", HeaderText = "Rating", ValueType = typeof(RetroCondition) };
            ratingColumn.Items.AddRange(RATINGS.Cast<object>().ToArray());
            this._SignGrid.Columns.Add(ratingColumn);

            this._SaveButton.Text = "Save Ratings";
            this._SaveButton.Dock = DockStyle.Bottom;
            this._SaveButton.Click += new EventHandler(this._SaveButton_Click);

            this._RatingPanel.Dock = DockStyle.Fill;
            this._RatingPanel.Orientation = Orientation.Horizontal;
            this._RatingPanel.Visible = false;
            this._RatingPanel.Panel1.Controls.Add(this._SupportListBox);
            this._RatingPanel.Panel2.Controls.Add(this._SignGrid);
            this._RatingPanel.Panel2.Controls.Add(this._SaveButton);

            this.ClientSize = new Size(320, 480);
            this.Controls.Add(this._RatingPanel);
            this.Controls.Add(this._SpecsPanel);
            this.Name = "RetroRatingForm";
            this.TabText = "Retro Rating";
            this.Text = "Retro Rating";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
