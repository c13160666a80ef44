using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using VELVATEC.Common.DB;
using WeifenLuo.WinFormsUI.Docking;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// The window of a module that places point assets beside the road (culvert, driveway, point marking): the Add,
    /// Adjust and Save buttons and the current asset over a dock panel holding the module's forms. Its layer is the
    /// active one while it is open, so selecting an asset on the map makes it the current one.
    /// </summary>
    public abstract class PointAssetModuleDockParent : PluginDockContent
    {
        private readonly DockPanel _DockPanel = new DockPanel { Dock = DockStyle.Fill, DocumentStyle = DocumentStyle.DockingSdi };
        private readonly Button _AddButton = new Button { Text = "Add", AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
        private readonly Button _AdjustButton = new Button { Text = "Adjust", AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
        private readonly Button _SaveButton = new Button { Text = "Save", AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
        private readonly Label _SelectedLabel = new Label { AutoSize = true, Padding = new Padding(0, 6, 0, 0) };
        private readonly ToolTip _ToolTips = new ToolTip();
        private readonly string _AssetName;
        private readonly string _FeatureTable;
        private readonly string _NoSelection;
        private readonly string _NoSegment;
        private readonly bool _AdjustNeedsSegment;

        protected override LDCSqlMapLayer PluginMapLayer
        {
            get { return base.PluginMapLayer; }
            set
            {
                // The old layer is unhooked before the swap so only the current layer drives the
                // selection. Setting null, as Dispose does, only unhooks.
                if (PluginMapLayer != null)
                    PluginMapLayer.SelectionChanged -= PluginMapLayer_SelectionChanged;
                base.PluginMapLayer = value;
                if (PluginMapLayer != null)
                    PluginMapLayer.SelectionChanged += PluginMapLayer_SelectionChanged;
            }
        }

        /// <param name="assetName">The asset as the delete question names it.</param>
        /// <param name="featureTable">The layer's feature table, whose ID column holds the asset's ID.</param>
        protected PointAssetModuleDockParent(LDCManager ldcManager, string name, string text, string assetName, string featureTable,
            string noSelection, string noSegment, bool adjustNeedsSegment = true)
            : base(ldcManager)
        {
            Name = name;
            Text = TabText = text;
            _AssetName = assetName;
            _FeatureTable = featureTable;
            _NoSelection = noSelection;
            _NoSegment = noSegment;
            _AdjustNeedsSegment = adjustNeedsSegment;
            _SelectedLabel.Text = noSelection;
            _AddButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.add;
            _AdjustButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.arrow_refresh;
            _SaveButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.disk;

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { _AddButton, _AdjustButton, _SaveButton, _SelectedLabel });
            Controls.Add(_DockPanel);
            Controls.Add(buttons);

            _AddButton.Click += AddButton_Click;
            _AdjustButton.Click += AdjustButton_Click;
            _SaveButton.Click += SaveButton_Click;
            ldcManager.RaiseDefaultsForm += LDCManager_RaiseDefaultsForm;
            ldcManager.ControlKeyPressed += LDCManager_ControlKeyPressed;
            // Handed to the base class, which calls them to reset the layout and to apply the dock
            // lock setting.
            ResetDelegate = ResetDockPanelState;
            LockDelegate = SetLockPanelState;
        }

        /// <summary>The module's forms, docked in this order; the first is activated.</summary>
        protected abstract IEnumerable<DockContent> Forms { get; }

        protected abstract RaiseDefaultFormEventArgs.ArgTarget DefaultsTarget { get; }

        protected abstract bool HasSelection();

        /// <summary>The current asset as the window shows it, or null when there is none.</summary>
        protected abstract string CurrentAssetText();

        /// <summary>Makes the asset with this ID (null: none) the current one.</summary>
        protected abstract void SelectAsset(int? id);

        protected abstract void AddAsset();

        protected abstract void AdjustAsset();

        protected abstract void SaveAsset();

        protected abstract void DeleteAsset();

        protected abstract void ShowDefaults();

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // Set before the forms are shown and the selection is read, so this module's layer
                // is the one map selection acts on.
                LDCManager.ActiveLayer = PluginMapLayer;
                foreach (DockContent form in Forms)
                    form.Show(_DockPanel, DockState.Document);
                // First() throws when Forms is empty; the catch below shows that to the crew.
                Forms.First().Activate();
                // Picks up an asset already selected on the map before the window opened.
                SetSelectedFromSelection();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        protected void AddButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A PR below 1 is taken to mean the GPS position is on no road segment, so adding
                // is refused with a two-second tooltip.
                if (LDCManager.GPSHelper.CurrentReferencedPoint.PR < 1)
                {
                    _ToolTips.Show(_NoSegment, this, _AddButton.Location, 2000);
                    return;
                }
                AddAsset();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        protected void AdjustButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (!HasSelection())
                    _ToolTips.Show(_NoSelection, this, _AdjustButton.Location, 2000);
                else if (_AdjustNeedsSegment && LDCManager.GPSHelper.CurrentReferencedPoint.PR < 1)
                    _ToolTips.Show(_NoSegment, this, _AdjustButton.Location, 2000);
                else
                    AdjustAsset();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        protected void SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (!HasSelection())
                {
                    _ToolTips.Show(_NoSelection, this, _SaveButton.Location, 2000);
                    return;
                }
                SaveAsset();
                // Saving can change what the current asset shows, so the label is rebuilt.
                ShowCurrentAsset();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>The asset form's delete request: asks, deletes the current asset and clears the map selection.</summary>
        protected void DeleteRequested()
        {
            try
            {
                // Unlike the buttons, this returns silently when there is no selection.
                if (!HasSelection()) return;
                string title = "Delete " + _AssetName;
                if (MessageBox.Show(title + "?", title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;
                DeleteAsset();
                // The map selection is cleared after the delete so the deleted asset no longer
                // stays selected.
                PluginMapLayer?.ClearSelections(true);
                LDCManager.ActiveLayer?.Update();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>Shows the current asset, or that none is selected.</summary>
        protected void ShowCurrentAsset()
        {
            // A null from the module means no current asset.
            _SelectedLabel.Text = CurrentAssetText() ?? _NoSelection;
        }

        /// <summary>The window keeps no saved layout: its forms go back to the documents they open as.</summary>
        private void ResetDockPanelState()
        {
            foreach (DockContent form in Forms)
                form.Show(_DockPanel, DockState.Document);
            Forms.First().Activate();
        }

        private void SetLockPanelState()
        {
            foreach (DockPane pane in _DockPanel.Panes)
                pane.AllowDockDragAndDrop = LDCManager.Settings.DockLockState;
        }

        private void PluginMapLayer_SelectionChanged(object sender, EventArgs e)
        {
            SetSelectedFromSelection();
        }

        private void SetSelectedFromSelection()
        {
            try
            {
                // With several shapes selected, the last UID decides. No layer or no selection
                // gives 0, which selects no asset.
                int uid = PluginMapLayer == null ? 0 : PluginMapLayer.SelectedUIDs.LastOrDefault();
                // The map UID is turned into the asset ID through the feature table. A missing row
                // or a NULL ID both end as null below.
                object id = uid <= 0 ? null : DALUtils.Inline.GetScalar(LDCManager.ConnectionInfo,
                    "SELECT ID FROM " + _FeatureTable + " WHERE UID=@UID", "@UID", uid);
                // Convert.ToInt32 accepts whatever numeric type the scalar comes back as.
                SelectAsset(id == null || id is DBNull ? (int?)null : Convert.ToInt32(id));
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void LDCManager_ControlKeyPressed(object sender, ShortCutKeyEventArgs e)
        {
            // Every module gets the shortcut. Only the one whose Name matches moves focus to Save.
            if (e.CurrentModule.Equals(Name))
                _SaveButton.Focus();
        }

        private void LDCManager_RaiseDefaultsForm(object sender, RaiseDefaultFormEventArgs e)
        {
            // Requests aimed at other modules are ignored before anything runs.
            if (e.Target != DefaultsTarget) return;
            try
            {
                ShowDefaults();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The manager outlives this window. Unsubscribing keeps it from holding and
                // calling a disposed window.
                LDCManager.RaiseDefaultsForm -= LDCManager_RaiseDefaultsForm;
                LDCManager.ControlKeyPressed -= LDCManager_ControlKeyPressed;
                // Goes through the setter, which unhooks SelectionChanged from the layer.
                PluginMapLayer = null;
                _ToolTips.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
