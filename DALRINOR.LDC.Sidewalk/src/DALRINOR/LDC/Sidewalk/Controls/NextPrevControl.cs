/*
 * A WinForms control with three buttons that shows, for one side of the street, a sidewalk segment
 * and the segments just before and after it, and selects the clicked segment on the map. The
 * constructor subscribes to the data manager's CurrentDataChanged event, and each firing runs
 * BuildButtons. BuildButtons reads SidewalkSelections and picks either the current sidewalk and
 * its neighbours or the sidewalk across the street and its neighbours, depending on whether this
 * control's side matches. Each click passes the stored segment's UID to SelectSidewalk, which
 * selects that shape on the plugin map layer and redraws it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using DALRINOR.Roadsoft.Sidewalk.OM.PCL;
using DALRINOR.LDC.Sidewalk.Properties;
using VELVATEC.Tatuk;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;

namespace DALRINOR.LDC.Sidewalk.Controls
{
    public partial class NextPrevControl : UserControl
    {
        private const string NO_OPPOSING_SIDEWALK = "No opposing sidewalk";
        private const string CURRENT_SIDEWALK = "BMP: {0} - EMP: {1} on PR - {2}";
        private const string MPS = "{0}MP - {1}";
        private const string NONE = " None ";
        private static readonly Color SELECTED_COLOR = Color.Yellow;
        /// <summary>
        /// Used to reset the centre button's background whenever it is not showing the active side.
        /// </summary>
        private static readonly Color NO_COLOR = DefaultBackColor;

        private readonly DataManager _DataManager;
        private LDCSqlMapLayer _PluginMapLayer;

        /// <summary>
        /// True when this control's side equals the side of the current sidewalk; set by
        /// BuildButtons and read by SetUpSelectButton to choose the highlight colour.
        /// </summary>
        private bool _Active;
        private SidewalkListItem _Sidewalk;
        private SidewalkListItem _PreviousSidewalk;
        private SidewalkListItem _NextSidewalk;

        private SideOfStreetOffset _Side;
        public event EventHandler<int> RequestChange;

        /// <summary>
        /// The buttons start disabled with placeholder text and stay that way until the first
        /// CurrentDataChanged. The images are assigned after InitializeComponent, because the
        /// buttons exist only from then on.
        /// </summary>
        public NextPrevControl(DataManager dataManager, LDCSqlMapLayer pluginLayer, SideOfStreetOffset side)
        {
            InitializeComponent();
            _NextSidewalkButton.Image = Resources.resultset_next;
            _PreviousSidewalkButton.Image = Resources.resultset_previous;

            _Side = side;
            _DataManager = dataManager;
            _PluginMapLayer = pluginLayer;
            dataManager.CurrentDataChanged += DataManager_CurrentDataChanged;
            _PreviousSidewalkButton.Enabled = false;
            _PreviousSidewalkButton.Text = NONE;
            _NextSidewalkButton.Enabled = false;
            _NextSidewalkButton.Text = NONE;
            _SelectedSidewalkButton.Enabled = false;
            _SelectedSidewalkButton.BackColor = NO_COLOR;
            _SelectedSidewalkButton.Text = NO_OPPOSING_SIDEWALK;
        }

        protected LDCSqlMapLayer PluginMapLayer
        {
            get { return _PluginMapLayer; }
        }

        private void DataManager_CurrentDataChanged(object sender, EventArgs e)
        {
            BuildButtons();
        }

        private void _NextSidewalkButton_Click(object sender, EventArgs e)
        {
            SelectSidewalk(_NextSidewalk.UID);
        }

        private void _PreviousSidewalkButton_Click(object sender, EventArgs e)
        {
            SelectSidewalk(_PreviousSidewalk.UID);
        }

        private void _SelectedSidewalkButton_Click(object sender, EventArgs e)
        {
            SelectSidewalk(_Sidewalk.UID);
        }

        /// <summary>
        /// The centre button is enabled only when enable is true and a segment is stored. It turns
        /// yellow only on the active side, so the opposite-side control shows its segment in the
        /// default colour.
        /// </summary>
        private void SetUpSelectButton(bool enable)
        {
            if (enable && _Sidewalk != null)
            {
                _SelectedSidewalkButton.Enabled = true;
                _SelectedSidewalkButton.BackColor = _Active ? SELECTED_COLOR : NO_COLOR;
                _SelectedSidewalkButton.Text = string.Format(CURRENT_SIDEWALK,
                    _Sidewalk.BMP.ToString("0.000"),
                    _Sidewalk.EMP.ToString("0.000"),
                    _Sidewalk.PRNo);
            }
            else
            {
                _SelectedSidewalkButton.Enabled = false;
                _SelectedSidewalkButton.BackColor = NO_COLOR;
                _SelectedSidewalkButton.Text = NO_OPPOSING_SIDEWALK;
            }
        }

        /// <summary>
        /// Builds the label from MPS; for example, head "E" and mp 1.25 give "EMP - 1.250".
        /// Disabled buttons show NONE, so head and mp are needed only when enable is true.
        /// </summary>
        private void SetUpButton(bool enable, Button button, string head = null, decimal mp = -1)
        {
            button.Enabled = enable;
            if (enable)
            {
                button.Text = string.Format(MPS,
                                            head,
                                            mp.ToString("0.000"));
            }
            else
            {
                button.Text = NONE;
            }
        }

        private void BuildButtons()
        {
            if (_DataManager.SidewalkSelections != null)
            {
                // Decides which of the two sets of selections this control shows.
                _Active = _DataManager.SidewalkSelections.CurrentSidewalk.Side == (int) _Side;

                if (_Active)
                {
                    _Sidewalk = _DataManager.SidewalkSelections.CurrentSidewalk;
                    _PreviousSidewalk = _DataManager.SidewalkSelections.CurrentBefore;
                    _NextSidewalk = _DataManager.SidewalkSelections.CurrentAfter;
                }
                else
                {
                    _Sidewalk = _DataManager.SidewalkSelections.Across;
                    _PreviousSidewalk = _DataManager.SidewalkSelections.AcrossBefore;
                    _NextSidewalk = _DataManager.SidewalkSelections.AcrossAfter;
                }

                // _Active must already be set here, because SetUpSelectButton reads it to pick the
                // colour.
                SetUpSelectButton(true);

                if (_PreviousSidewalk != null)
                {
                    // The previous segment is labelled by where it ends; for example, EMP 3.2
                    // shows "EMP - 3.200".
                    SetUpButton(true, _PreviousSidewalkButton,"E",_PreviousSidewalk.EMP);
                }
                else
                {
                    SetUpButton(false, _PreviousSidewalkButton);
                }

                if (_NextSidewalk != null)
                {
                    // The next segment is labelled by where it begins, using its BMP with head
                    // "B".
                    SetUpButton(true, _NextSidewalkButton, "B", _NextSidewalk.BMP);
                }
                else
                {
                    SetUpButton(false, _NextSidewalkButton);
                }
            }
            else
            {
                // The stored segment fields keep their old values here, but all three buttons are
                // disabled, so their click handlers cannot pass those UIDs to SelectSidewalk.
                SetUpButton(false, _PreviousSidewalkButton);
                SetUpButton(false, _NextSidewalkButton);
                SetUpSelectButton(false);
            }

        }

        /// <summary>
        /// Update follows SelectShape so that the map redraws the new selection. Any exception from
        /// either call is shown through DisplayException instead of leaving the click handler.
        /// </summary>
        private void SelectSidewalk(int uid)
        {
            try
            {
                PluginMapLayer.SelectShape(uid, true);
                PluginMapLayer.Update();
            }
            catch (Exception e)
            {
                e.DisplayException();
            }
        }
    }
}
