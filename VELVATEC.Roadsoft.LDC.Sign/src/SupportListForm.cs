/*
 * Lists the supports that SupportBasic.GetSupports returns for one PR and moves the map selection
 * to whichever row the user picks. The constructor only records the PR number and a SupportBasic
 * for the starting support. The list is loaded when the form is first shown, and the starting row
 * is selected and scrolled into view inside a HushHelper scope. The SelectionChanged handler then
 * forwards each user selection to the map layer by UID.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.WinForms.Controls;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Sign.PCL.OM;

namespace VELVATEC.Roadsoft.LDC.Sign
{
    public partial class SupportListForm : RSLDCBaseForm
    {
        private LDCSqlMapLayer _PluginMapLayer;
        private int _PRNo;
        private List<SupportBasic> _SupportList;
        private SupportBasic _Support;

        public SupportListForm(LDCSqlMapLayer pluginMapLayer, SupportDetails support)
        {
            InitializeComponent();
            Utilities.SetDataGridViewDefaults(_SupportsDataGridView);
            _PRNo = support.PR.PRNo;
            _PluginMapLayer = pluginMapLayer;
            Text = "Supports on " + support.PR.Name;
            // Built from the details so PopulateData can find the matching row with List.IndexOf,
            // which relies on SupportBasic's equality.
            _Support = new SupportBasic(support.ID, support.UID, support.PRNo, support.Milepoint,
                support.SignsMUTCDcode, support.GPS);
            
        }

        private void UnratedSegmentsForm_Shown(object sender, EventArgs e)
        {
            PopulateData(_PRNo);
        }

        private void _SupportsDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            if (_SupportsDataGridView.SelectedRows.Count < 1) return;
            // Returns while the form is hushed, which PopulateData arranges around its rebinding,
            // so the selections made by binding and preselecting don't drive the map.
            if (HushHelper.IsKeyHushed(this)) return;
            try
            {
                var selectedSupport = (SupportBasic) _SupportsDataGridView.SelectedRows[0].DataBoundItem;
                _PluginMapLayer.SelectShape(selectedSupport.UID, true);
                _PluginMapLayer.Update();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void PopulateData(int prno)
        {
            try
            {
                using (new HushHelper(this))
                {
                    _SupportsDataGridView.DataSource = null;
                    _SupportList = SupportBasic.GetSupports(prno);
                    _SupportsDataGridView.DataSource = _SupportList;

                    _SupportsDataGridView.ClearSelection();
                    var index = _SupportList.IndexOf(_Support);
                    // IndexOf gives -1 when no list item equals _Support; Rows[-1] then throws and
                    // the catch below shows the error.
                    _SupportsDataGridView.Rows[index].Selected = true;
                    if (!_SupportsDataGridView.Rows[index].Displayed)
                    {
                        _SupportsDataGridView.FirstDisplayedScrollingRowIndex = _SupportsDataGridView.Rows[index].Index;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
    }
}
