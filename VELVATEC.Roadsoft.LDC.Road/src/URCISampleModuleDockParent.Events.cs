/*
 * Routes the window's button, load, close and map-selection events into the sample workflow in the
 * main part of the class. Load builds the data manager and sample form, applies the legend and the
 * saved dock layout, and reads the current map selection. Closing saves the layout. The previous
 * and next buttons select the flanking shapes on the map. That raises the layer's selection event,
 * which refreshes the current sample through SetSelectedURCISampleFromSelection.
 */
using DALRINOR.Common.Utils;
using DALRINOR.Entity.View.Core;
using DALRINOR.GPS;
using DALRINOR.MapComponent;
using DALRINOR.Roadsoft.Shared.PCL;
using C1.Win.C1FlexGrid;
using System;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Road.OM;
using VELVATEC.Roadsoft.LDC.Core;

namespace VELVATEC.Roadsoft.LDC.Road
{
    partial class URCISampleModuleDockParent
    {
        private void _AddButton_Click(object sender, EventArgs e)
        {
            AddNewSample();
        }

		private void _AdjustButton_Click(object sender, EventArgs e)
		{
			AdjustSampleLocation();
		}

        private void URCISampleModuleDockParent_Load(object sender, EventArgs e)
        {
            try {
                // ActiveLayer is set first because the save paths in LocateSample and
                // AddSampleFromExisting select the new shape through LDCManager.ActiveLayer.
                LDCManager.ActiveLayer = PluginMapLayer;
                _URCISampleDataManager = new URCISampleDataManager(LDCManager);
                _URCISampleDataManager.LDCManager.ControlKeyPressed += LDCManager_ControlKeyPressed;
                _URCISampleDataManager.AddNewEvent += _URCISampleDataManager_AddNewEvent;
                // The data manager must exist before the form is built, before SetRenderer reads
                // its settings and before the selection is read, so this order matters.
                _URCISampleForm = new URCISampleForm(_URCISampleDataManager);
                SetRenderer();
                // ApplySavedDockPanelState shows _URCISampleForm, so the form has to be created
                // before this call.
                ApplySavedDockPanelState();
                SetSelectedURCISampleFromSelection();

                if (LDCManager.Settings.MapLegends.ContainsKey(PluginMapLayer.Name)) {
                    PluginMapLayer.LegendManager.Load(LDCManager.Settings.MapLegends[PluginMapLayer.Name]);
                }
            } catch (Exception ex) {
                CommonUtils.DisplayException(ex);
                // Any failure during setup shows the error and closes the window rather than
                // leaving it half set up.
                Close();
            }
        }

        private void URCISampleModuleDockParent_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveCurrentDockPanelState();
        }

        private void _URCISampleForm_Delete(object sender, EventArgs e)
        {
            try {
                // With nothing selected, a two-second tooltip appears at the Save button and
                // nothing is deleted.
                if (_URCISampleDataManager.CurrentURCISample == null) {
                    _ToolTips.Show("No URCI Sample Selected", this, _SaveButton.Location, 2000);
                    return;
                }
                if (MessageBox.Show("Delete URCI Sample?", "Delete URCI Sample", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes) {
                    // The shape is deleted by UID, then the layer is saved and its selection
                    // cleared, which clears the current sample through the selection handler.
                    PluginLayer.Delete(_URCISampleDataManager.CurrentURCISample.UID);
                    PluginLayer.SaveAll();
                    PluginMapLayer.ClearSelections(true);
                }
            }

            catch (Exception ex) {
                CommonUtils.DisplayException(ex);
            }
        }

        private void _URCISampleLayer_SelectionChanged(object sender, EventArgs e)
        {
            try {
                SetSelectedURCISampleFromSelection();
            }
            catch (Exception ex) {
                CommonUtils.DisplayException(ex);
            }
        }

        private void _URCISampleDataManager_AddNewEvent(object sender, EventArgs e)
        {
            AddNewSample();
        }

        private void LDCManager_ControlKeyPressed(object sender, ShortCutKeyEventArgs e)
        {
            // The shortcut only moves focus to Save when the module reported by LDCManager is this
            // one.
            if (e.CurrentModule.Equals("URCISampleModuleDockParent")) {
                _SaveButton.Focus();
            }

        }

        #region Flanking URCI Sample Events

        private void _NextURCISample_Click(object sender, EventArgs e)
        {
            try {
                // -1 is the value SetFlankingURCISamples leaves when no neighbour was found.
                if (_NextSampleUID <= -1)
                {
                    return;
                }
                // Selecting the shape raises SelectionChanged, so the current sample and the
                // flanking buttons refresh through the selection handler.
                PluginMapLayer.SelectShape(_NextSampleUID,true);
                PluginMapLayer.Update();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }

        }

        private void _PreviousURCISampleButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (_PreviousSampleUID <= -1) {
                    return;
                }
                PluginMapLayer.SelectShape(_PreviousSampleUID, true);
                PluginMapLayer.Update();
            }
            catch (Exception ex) {
                CommonUtils.DisplayException(ex);
            }
        }

        #endregion

        #region Save Form changes Events

        private void _SaveButton_Click(object sender, EventArgs e)
        {
            try {

                if (_URCISampleDataManager.CurrentURCISample == null) {
                    _ToolTips.Show("No URCI Sample Selected", this, _SaveButton.Location, 2000);
                    return;
                }
                // Only samples still flagged IsNew can be saved; for older ones a tooltip appears
                // and nothing is written.
                if (!_URCISampleDataManager.CurrentURCISample.IsNew) {
                    _ToolTips.Show("Unable to edit a previously entered Sample", this, _SaveButton.Location, 2000);
                    return;
                }

                _URCISampleDataManager.CurrentURCISample.Save();
            }
            catch (Exception ex) {
                CommonUtils.DisplayException(ex);
            }


        }

        #endregion

    }
}
