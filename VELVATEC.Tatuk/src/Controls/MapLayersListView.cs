/*
 * Keeps a checkbox ListView in step with a MapLayersManager's layer list: each item stands for one
 * layer and sits in a group chosen by its VectorTypes. Users can reorder, hide, remove, select and
 * edit layers from the list. Changes flow both ways. ListChanged and ActiveLayerChanged from the
 * manager patch or rebuild the items. Checkbox, selection, menu and drag-drop actions write to the
 * layers or reorder MapLayers, and the result returns through ListChanged. HushHelper scopes keyed
 * on this control stop those round trips from re-entering the handlers that check the key.
 * ListView item order must match MapLayers order, because moves and selection look one up by the
 * other's index.
 */
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms.DragDrop;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace VELVATEC.Tatuk.Controls
{
    public partial class MapLayersListView : UserControl
    {
        /// <summary>Trace category for <see cref="MapLayersListView"/></summary>
        public const string MLLV_TRACE_CATEGORY = "MLLV";
        /// <summary>Default group assigned to <see cref="ListViewItem"/>'s that are not recognized as types we care about for ordering.</summary>
        private const VectorType DEFAULTGROUP = VectorType.Unknown;
        /// <summary>
        /// The layer source this control mirrors; assign it only through the MapLayersManager
        /// property, which moves the event subscriptions from the old manager to the new one.
        /// </summary>
        private MapLayersManager<MapLayer> _MapLayersManager;
        /// <summary>
        /// Maps each registered VectorType value to its ListViewGroup and that group's header text.
        /// It stays null until PopulateGroups runs, either on Load or on the first item added
        /// before Load.
        /// </summary>
        private Dictionary<VectorType, KeyValuePair<ListViewGroup, string>> _Groups;
        private bool _UseBuiltInContextMenuStrip;
        /// <summary>
        /// Supplies layer data when a drag starts on the list. It is enabled only while a manager
        /// is attached.
        /// </summary>
        private DragDropHelper _ListViewDragDropHelper;

        /// <summary>
        /// Raised from the drop handler for any drop whose data is not a layer type. DragOver
        /// offers a Copy effect only for file-drop data.
        /// </summary>
        public event EventHandler<DragEventArgs> FileDropped;
        private void OnFileDropped(DragEventArgs e)
        {
            // Copying to a local means a handler removed between the null check and the call
            // cannot leave a null delegate to invoke.
            var h = this.FileDropped;
            if (h != null)
                h(this, e);
        }

        public MapLayersListView()
        {
            // Must run first, because it creates the list view and the menu items used below.
            this.InitializeComponent();

            _MoveUpToolStripMenuItem.Image = Properties.Resources.arrow_up;
            _MoveDownToolStripMenuItem.Image = Properties.Resources.arrow_down;
            _RemoveLayerToolStripMenuItem.Image = Properties.Resources.map_delete;
            _LayerPropertiesToolStripMenuItem.Image = Properties.Resources.map_edit;

            // Watches left-button drags on the inner list view rather than on the UserControl
            // itself.
            _ListViewDragDropHelper = new DragDropHelper(_LayersListView, MouseButtons.Left, false);

            _ListViewDragDropHelper.MouseDownDataRequest += _ListViewDragDropHelper_MouseDownDataRequest;
            _ListViewDragDropHelper.DragStartDataRequest += _ListViewDragDropHelper_DragStartDataRequest;

            // Matches the designer, which already attaches _ContextMenuStrip to the list view, so
            // the property starts out in step with the control.
            _UseBuiltInContextMenuStrip = true;
        }

        #region Event Handlers

        private void _MoveDownToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var slectedLayer = SelectedListViewLayer;
                var manager = MapLayersManager;
                if (slectedLayer == null || manager == null)
                    return;

                // The index comes from MapLayers, not from the ListView, and moving it by one step
                // changes the manager's order directly.
                var layerIndex = MapLayersManager.MapLayers.IndexOf(slectedLayer);
                // The last layer has nowhere lower to go, so the command does nothing.
                if (layerIndex == MapLayersManager.MapLayers.Count - 1)
                    return;
                var newIndex = layerIndex + 1;

                var nextLayer = MapLayersManager.MapLayers[newIndex];
                // Only swaps with a neighbour of the same VectorTypes, so a layer never leaves its
                // group. With [P1 Point, P2 Point, L1 Line], Move Down on P2 finds L1, and Line
                // differs from Point, so nothing moves.
                if (nextLayer.VectorTypes != slectedLayer.VectorTypes)
                    return;

                // Move the layer, which will cause the list to update as well.
                MapLayersManager.MapLayers.Move(slectedLayer, newIndex);
            }
            catch (Exception E)
            {
                // Any failure in the menu command is shown to the user against the hosting form
                // instead of escaping the click handler.
                CommonUtils.DisplayException(E, this.ParentForm);
            }
        }
        private void _MoveUpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var slectedLayer = SelectedListViewLayer;
                var manager = MapLayersManager;
                if (slectedLayer == null || manager == null)
                    return;

                var layerIndex = MapLayersManager.MapLayers.IndexOf(slectedLayer);
                // Index 0 is already the top layer, so there is no earlier position to take.
                if (layerIndex == 0)
                    return;
                var newIndex = layerIndex - 1;

                var prevLayer = MapLayersManager.MapLayers[newIndex];
                // The same-type rule as Move Down applies: the step is refused when the earlier
                // layer is in a different group.
                if (prevLayer.VectorTypes != slectedLayer.VectorTypes)
                    return;

                // Move the layer, which will cause the list to update as well.
                MapLayersManager.MapLayers.Move(slectedLayer, newIndex);
            }
            catch (Exception E)
            {
                CommonUtils.DisplayException(E, this.ParentForm);
            }
        }
        private void _LayerPropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var selectedLayer = SelectedListViewLayer;
                if (selectedLayer == null)
                    return;

                // This command needs no manager, only the layer stored in the selected item's Tag.
                Form lpf = LayerPropertiesForm.Create(selectedLayer);
                // Shown modelessly, so the list stays usable while the form is open; Select then
                // moves focus to the new form.
                lpf.Show();
                lpf.Select();
            }
            catch (Exception E)
            {
                CommonUtils.DisplayException(E, this.ParentForm);
            }
        }
        private void _RemoveLayerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var slectedLayer = SelectedListViewLayer;
                var manager = MapLayersManager;
                if (slectedLayer == null || manager == null)
                    return;

                // The list view is not touched here; removal raises ItemDeleted, and
                // MapLayersList_ListChanged clears the orphaned item.
                manager.MapLayers.Remove(slectedLayer);
            }
            catch (Exception E)
            {
                CommonUtils.DisplayException(E, this.ParentForm);
            }
        }

        private void _ListViewDragDropHelper_DragStartDataRequest(DragDropDataRequestEventArgs e)
        {
            // Only a move is offered, which matches the Move effect DragOver gives to layer data.
            e.DragDropEffects = DragDropEffects.Move;
        }

        private void _ListViewDragDropHelper_MouseDownDataRequest(DragDropDataRequestEventArgs e)
        {
            // Finds the item under the mouse. When there is no item, or its Tag is not a MapLayer,
            // e.Data is left unset.
            var lvi = this._LayersListView.GetItemAt(e.X, e.Y);
            if (lvi == null)
                return;
            var layer = lvi.Tag as MapLayer;
            if (layer == null)
                return;
            e.Data = layer;
        }
        private void MapLayersListView_Load(object sender, EventArgs e)
        {
            // Groups may already exist if a manager was attached and items were added before Load.
            if (_Groups == null)
                PopulateGroups();
        }
        private void _LayersListView_DragDrop(object sender, DragEventArgs e)
        {
            // Layer data is reordered within the list; any other data is passed on through
            // FileDropped.
            if (e.Data.GetDataPresent(typeof(SqlMapLayer)) || e.Data.GetDataPresent(typeof(FileMapLayer)) || e.Data.GetDataPresent(typeof(MapLayer)))
            {
                // Drag coordinates arrive in screen space and must be converted to the list view's
                // client space before hit testing.
                var localPoint = _LayersListView.PointToClient(new Point(e.X, e.Y));
                var lvi = _LayersListView.GetItemAt(localPoint.X, localPoint.Y);
                if (lvi == null)
                {
                    // Still want to be able to drop into the last spot
                    int itemIndex = _LayersListView.Items.Count - 1;
                    var item = _LayersListView.Items[itemIndex];
                    // A drop below the bottom edge of the last item counts as a drop onto that
                    // item, so a layer can reach the last slot. A drop in any other empty area is
                    // ignored.
                    if (localPoint.Y >= item.Position.Y + item.Bounds.Height)
                    {
                        lvi = item;
                    }
                    else
                        return;
                }
                var destLayer = lvi.Tag as MapLayer;
                if (destLayer == null)
                    return;
                // The target position is the destination layer's place in MapLayers, and the
                // dragged layer is moved into that index.
                var toIndex = MapLayersManager.MapLayers.IndexOf(destLayer);

                // Reads the payload through its first format, which holds the dragged layer
                // whichever of the three layer types carried it.
                var srcLayer = (MapLayer)e.Data.GetData(e.Data.GetFormats()[0]);
                if (srcLayer == destLayer)
                    return;
                // The same-type rule as the menu commands applies, so dropping onto another
                // group's layer does nothing.
                if (destLayer.VectorTypes != srcLayer.VectorTypes)
                    return;

                // The move runs with the MapLayer.UpdateHushSync key hushed. The ListView itself
                // is still updated, because ListChanged is not hushed on this control's key and
                // its ItemMoved branch repositions the item.
                using (new HushHelper(MapLayer.UpdateHushSync))
                {
                    _MapLayersManager.MapLayers.Move(srcLayer, toIndex);
                }
                // Called once, after the hush scope has closed.
                srcLayer.Update();
            }
            else
            {
                // Non-layer drops, file drops in practice, are left to subscribers.
                this.OnFileDropped(e);
            }
        }
        private void _LayersListView_DragOver(object sender, DragEventArgs e)
        {
            // Layer data gets Move, matching what DragStartDataRequest offers; file lists get
            // Copy; anything else cannot be dropped.
            if (e.Data.GetDataPresent(typeof(SqlMapLayer)) || e.Data.GetDataPresent(typeof(FileMapLayer)) || e.Data.GetDataPresent(typeof(MapLayer)))
                e.Effect = DragDropEffects.Move;
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }
        private void _LayersListView_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // The active highlight comes from comparing the item's text with the active layer's
            // DisplayName, ignoring case, not from the ListView's own selection state.
            bool IsSelectedItem = _MapLayersManager.ActiveLayer != null && e.Item.Text.EqualsIgnoreCase(_MapLayersManager.ActiveLayer.DisplayName);

            e.DrawBackground();

            // The check box takes a 16 by 16 square at the item's top-left corner, and the text
            // starts 23 pixels to the right and 1 pixel down.
            var checkRectangle = new Rectangle(new Point(e.Bounds.Left, e.Bounds.Top), new Size(16, 16));
            var textRectangle = new Rectangle(e.Bounds.X + 23, e.Bounds.Y + 1, e.Bounds.Width, e.Bounds.Height);

            var CheckTheme = VisualStyleElement.Button.CheckBox.CheckedNormal;
            var UncheckTheme = VisualStyleElement.Button.CheckBox.UncheckedNormal;

            /*
             * VisualStyleRenderer throws an InvalidOperationException when asked to draw with a
             * visual style element that is not defined or supported on the system. IsElementDefined
             * is checked for the two states we can be in above, so systems without support for
             * VisualStyleRenderer's fall back to plain drawing.
             */
            if (!VisualStyleRenderer.IsSupported || !VisualStyleRenderer.IsElementDefined(CheckTheme) || !VisualStyleRenderer.IsElementDefined(UncheckTheme))
            {
                // Normal is the base state, and the Checked flag is OR-ed in for visible layers.
                var ButtonState = System.Windows.Forms.ButtonState.Normal;
                if (e.Item.Checked)
                    ButtonState |= System.Windows.Forms.ButtonState.Checked;

                // Default settings (not current)
                Brush Background = System.Drawing.SystemBrushes.Window;
                Brush Foreground = System.Drawing.SystemBrushes.WindowText;

                // Only the active layer is drawn in the system highlight colours; every other item
                // keeps the window colours.
                if (IsSelectedItem)
                {
                    Background = System.Drawing.SystemBrushes.Highlight;
                    Foreground = System.Drawing.SystemBrushes.HighlightText;
                }

                ControlPaint.DrawCheckBox(e.Graphics, checkRectangle, ButtonState);
                // Filling the text area first wipes what DrawBackground painted, so the highlight
                // covers the full text rectangle.
                e.Graphics.FillRectangle(Background, textRectangle); // redraw background.

                e.Graphics.DrawString(e.Item.Text, e.Item.Font, Foreground, new PointF(textRectangle.X, textRectangle.Y));
            }
            else // Supported - Use a visual style renderer to work with skins.
            {
                // One renderer draws both the box and the text, using the checked or unchecked
                // element according to the item.
                VisualStyleRenderer CheckBoxRenderer = new VisualStyleRenderer(e.Item.Checked ? CheckTheme : UncheckTheme);
                CheckBoxRenderer.DrawBackground(e.Graphics, checkRectangle);

                if (IsSelectedItem)
                {
                    // The active layer is marked with an etched border around the text area with
                    // its interior filled, instead of the highlight colours used by the plain
                    // fallback.
                    Edges Borders = Edges.Left | Edges.Top | Edges.Right | Edges.Bottom;
                    CheckBoxRenderer.DrawEdge(e.Graphics, textRectangle, Borders, EdgeStyle.Etched, EdgeEffects.FillInterior);
                }

                // Redraw in case of skinning.
                textRectangle = new Rectangle(new Point(textRectangle.Location.X + 5, textRectangle.Location.Y), new Size(textRectangle.Size.Width - 5, textRectangle.Size.Height));
                // The text is inset 5 more pixels, so it starts 28 pixels from the item's left
                // edge and clears the etched border.
                CheckBoxRenderer.DrawText(e.Graphics, textRectangle, e.Item.Text, false, TextFormatFlags.Default);
            }
        }
        private void _LayersListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // It's likely that the source of this check event was the HashThread watching the visibility change of the layer,
            // so as to update the underlying ListView for this control, eliminating this key will allow this event to be fired,
            // but should have negligible effects.

            if (HushHelper.IsKeyHushed(this))
                return;

            // The control's own population code sets Checked while its key is hushed, and the
            // early return above keeps that from being written back as a user change.
            MapLayer vectorLayer = null;
            using (new HushHelper(MapLayer.UpdateHushSync))
            {
                var lvi = e.Item;
                // Every item is built by AddListViewItem with its layer in Tag, so the cast holds
                // for items this control made.
                vectorLayer = (MapLayer)lvi.Tag;
                vectorLayer.Visible = lvi.Checked;
            }
            // Update runs only after the UpdateHushSync scope has closed, once Visible has been
            // set.
            vectorLayer.Update();
        }
        private void _LayersListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (HushHelper.IsKeyHushed(this))
                return;

            // An empty selection returns here. SetActiveLayer clears the old selection outside its
            // hush scope, and the events that raises end at this check.
            MapLayer layer = SelectedListViewLayer;
            if (layer == null)
                return;

            // Was having weird behavior when layer persist was enabled, everything would get reset and the for() loop (which was
            // not supposed to be particularly important) would throw an InvalidOperationException - Collection was modified.

            if (_MapLayersManager == null || _MapLayersManager.IsDisposed || _MapLayersManager.IsDisposing)
                return;
            if (_MapLayersManager.MapLayers == null || _MapLayersManager.MapLayers.IsDisposed || _MapLayersManager.IsDisposing)
                return;

            // Setting ActiveLayer raises ActiveLayerChanged, whose handler returns under this key,
            // so SetActiveLayer is called directly instead; the hush also keeps the reselection
            // from re-entering this handler.
            using (new HushHelper(this))
            {
                this._MapLayersManager.ActiveLayer = layer;
                SetActiveLayer();
            }
        }
        private void MapLayersList_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Prevent feedback since we're about to change the list which will cause ItemChecked events, etc. due to association with MapLayersManager.MapLayers
            // or cause it to have to refresh unnecessarily.
            if (HushHelper.IsKeyHushed(this))
                return;

            // Logs a table of index, layer name and item text before and after each change. A side
            // that is shorter prints "null", so an out-of-step list shows up in the trace.
            Trace.WriteLine("MapLayersList has changed (" + e.ListChangedType.ToString() + "). Before processing this change:", MLLV_TRACE_CATEGORY);
            Trace.WriteLine("IDX\tLayer\tListViewItem", MLLV_TRACE_CATEGORY);
            for (int i = 0; i < Math.Max(MapLayersManager.MapLayers.Count, _LayersListView.Items.Count); i++)
            {
                string LayerName = (i >= MapLayersManager.MapLayers.Count) ? "null" : this.MapLayersManager.MapLayers[i].DisplayName;
                string ListName = (i >= _LayersListView.Items.Count) ? "null" : this._LayersListView.Items[i].Text;
                Trace.WriteLine(string.Format("{0}\t{1}\t{2}", i, LayerName, ListName), MLLV_TRACE_CATEGORY);
            }

            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                // NewIndex is the layer's new position in MapLayers; AddListViewItem turns it into
                // a position inside the layer's group.
                var layer = MapLayersManager.MapLayers[e.NewIndex];
                AddListViewItem(layer, e.NewIndex);
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                // The deleted index is not used; instead, every item whose layer is no longer in
                // MapLayers is removed.
                RemoveOrphanedListViewItems();
            }
            else if (e.ListChangedType == ListChangedType.ItemMoved)
            {
                // OldIndex can address the ListView directly because its order still matches
                // MapLayers from before the move.
                var listViewItem = this._LayersListView.Items[e.OldIndex];
                MoveItemInGroup(listViewItem, e.OldIndex, e.NewIndex);
            }
            else if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                // NewIndex and PropertyDescriptor tell which layer and which property actually changed.
                var layer = MapLayersManager.MapLayers[e.NewIndex];
                ProcessLayerChanged(layer, e.PropertyDescriptor);
            }
            else if (e.ListChangedType == ListChangedType.Reset)
            {
                // Other change types, such as property descriptor changes, fall through without
                // touching the items.
                ResetListViewItems();
            }

            Trace.WriteLine("After processing the list change (" + e.ListChangedType.ToString() + "):", MLLV_TRACE_CATEGORY);
            Trace.WriteLine("IDX\tItem\tListItem", MLLV_TRACE_CATEGORY);
            for (int i = 0; i < Math.Max(MapLayersManager.MapLayers.Count, _LayersListView.Items.Count); i++)
            {
                string LayerName = (i >= MapLayersManager.MapLayers.Count) ? "null" : this.MapLayersManager.MapLayers[i].DisplayName;
                string ListName = (i >= _LayersListView.Items.Count) ? "null" : this._LayersListView.Items[i].Text;
                Trace.WriteLine(string.Format("{0}\t{1}\t{2}", i, LayerName, ListName), MLLV_TRACE_CATEGORY);
            }

            // Keeps the single column as wide as its longest text after every change.
            _LayersListView.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
        }
        private void _MapLayersManager_ActiveLayerChanged(object sender, ActiveLayerChangedEventArgs<MapLayer> e)
        {
            // Hushed when the change came from this control's own selection, which has already
            // called SetActiveLayer.
            if (HushHelper.IsKeyHushed(this))
                return;

            SetActiveLayer();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets / Sets whether to use the pre-provided context menu.
        /// If set to false, you can specify your own.
        /// </summary>
        [System.ComponentModel.Description("Gets / Sets whether to use the pre-provided context menu. If set to false, you can specify your own.")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Category("Map Layers List View")]
        public bool UseBuiltInContextMenuStrip
        {
            [DebuggerStepThrough]
            get { return _UseBuiltInContextMenuStrip; }
            // Assigning the same value does nothing. Otherwise the built-in menu is attached to,
            // or taken off, the inner list view.
            set
            {
                if (_UseBuiltInContextMenuStrip == value)
                    return;
                _UseBuiltInContextMenuStrip = value;
                if (_UseBuiltInContextMenuStrip)
                    _LayersListView.ContextMenuStrip = _ContextMenuStrip;
                else
                    _LayersListView.ContextMenuStrip = null;
            }
        }

        /// <summary>
        /// Gets / Sets the <see cref="MapLayersManager"/> to use with this <see cref="MapLayersListView"/> control.
        /// </summary>
        public MapLayersManager<MapLayer> MapLayersManager
        {
            [DebuggerStepThrough]
            get { return _MapLayersManager; }
            // Assigning the same manager does nothing. Otherwise the old manager's events are
            // dropped and the drag helper is disabled before the switch. If the new manager's
            // MapLayers is null, ListChanged is not subscribed, so later list changes will not
            // reach this control.
            set
            {
                if (_MapLayersManager == value)
                    return;

                if (_MapLayersManager != null)
                {
                    _ListViewDragDropHelper.Enabled = false;

                    _MapLayersManager.ActiveLayerChanged -= _MapLayersManager_ActiveLayerChanged;
                    if (_MapLayersManager.MapLayers != null)
                        _MapLayersManager.MapLayers.ListChanged -= MapLayersList_ListChanged;
                }

                _MapLayersManager = value;

                if (_MapLayersManager != null)
                {
                    _ListViewDragDropHelper.Enabled = true;

                    _MapLayersManager.ActiveLayerChanged += _MapLayersManager_ActiveLayerChanged;
                    if (_MapLayersManager.MapLayers != null)
                        _MapLayersManager.MapLayers.ListChanged += MapLayersList_ListChanged;

                    // Set on every attached manager. AddListViewItem's group-relative index
                    // arithmetic depends on a group's layers sitting next to each other in
                    // MapLayers.
                    _MapLayersManager.OrderLayersByType = true;
                }
                // Runs for a null manager too, which leaves the list empty apart from its column.
                this.ResetListViewItems();
            }
        }

        public MapLayer SelectedListViewLayer
        {
            get
            {
                if (_LayersListView.SelectedIndices == null || _LayersListView.SelectedIndices.Count <= 0)
                    return null;

                // MultiSelect is off, so the first selected index is the only one.
                var idx = _LayersListView.SelectedIndices[0];
                return (MapLayer)_LayersListView.Items[idx].Tag;
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Inserts lvi at indexInGroup within the group's item order and keeps group order and
        /// ListView order consistent. For a group [A, B, C] and indexInGroup 1, the group is
        /// rebuilt as [A, lvi, B, C]. BeginUpdate and EndUpdate in finally stop repainting during
        /// the rebuild.
        /// </summary>
        private void AddItemToGroupAtIndex(ListViewItem lvi, ListViewGroup group, int indexInGroup)
        {
            group.ListView.BeginUpdate();
            try
            {
                ListViewItem[] Values = null;
                if (group.Items.Count <= 0)
                {
                    Values = new ListViewItem[1];
                    Values[0] = lvi;
                }
                else
                {
                    Values = new ListViewItem[group.Items.Count + 1];
                    group.Items.CopyTo(Values, 0);

                    // Shifts the tail right by one to open a slot: with 3 items and indexInGroup
                    // 1, two items, B and C, move from slots 1 and 2 to slots 2 and 3.
                    Array.Copy(Values, indexInGroup, Values, indexInGroup + 1, group.Items.Count - indexInGroup);
                    Values[indexInGroup] = lvi;

                    // Remove the group from ALL the items, we must re-apply it afterward!
                    for (int i = 0; i < Values.Length; i++)
                        Values[i].Group = null;
                }

                // Add the item first, we'll fix the ordering in a second.
                if (!group.ListView.Items.Contains(lvi))
                {
                    // A new item is placed at its layer's MapLayers index, so ListView order keeps
                    // matching the layer list.
                    var layer = (MapLayer)lvi.Tag;
                    var toIndex = MapLayersManager.MapLayers.IndexOf(layer);
                    group.ListView.Items.Insert(toIndex, lvi);
                }

                // Re-adding in array order is what gives the group its new internal order.
                for (int i = 0; i < Values.Length; i++)
                    group.Items.Add(Values[i]);
            }
            finally
            {
                group.ListView.EndUpdate();
            }
        }
        private ListViewItem AddListViewItem(MapLayer layer)
        {
            // Index -1 appends the item and sets its group directly instead of placing it at a
            // position within the group.
            return AddListViewItem(layer, -1);
        }
        /// <param name="layer">The <see cref="MapLayer"/> to represent with a <see cref="ListViewItem"/>.</param>
        /// <param name="index">
        /// The 0-based index at which to insert the new item.
        /// Pass -1 to append the item to the end of the list.</param>
        private ListViewItem AddListViewItem(MapLayer layer, int index)
        {
            ListViewItem lvi = new ListViewItem();
            lvi.Checked = layer.Visible;
            // Name becomes the item's key, and ProcessLayerChanged looks items up by it.
            lvi.Name = layer.Name;
            lvi.Text = layer.DisplayName;
            lvi.Tag = layer;


            // VectorTypes combinations with no registered group, such as Point with Line, fall
            // back to the Unknown group, shown as Other Layers.
            var groupsKey = layer.VectorTypes;

            if (_Groups == null)
                PopulateGroups();
            if (!_Groups.ContainsKey(groupsKey))
                groupsKey = VectorType.Unknown;

            if (index == -1)
            {
                // Appending needs no reordering, so the group is set before the item is added.
                lvi.Group = _Groups[groupsKey].Key;
            }

            // Prevent unnecessary events which cause the in-memory representation and the ListView to be out of sync.
            using (new HushHelper(this))
            {
                if (index == -1)
                {
                    _LayersListView.Items.Add(lvi);
                }
                else
                {
                    // From 0 to layer does not necessarily mean "from 0 to index" as there could be layers in-between that are part of
                    // a different Group, which means, we should take the index relative to the location in the Group:
                    var endIndex = index;
                    if (_Groups[groupsKey].Key.Items.Count > 0)
                        endIndex -= _Groups[groupsKey].Key.Items[0].Index;

                    AddItemToGroupAtIndex(lvi, _Groups[groupsKey].Key, endIndex);
                }
            }

            return lvi;
        }
        /// <summary>Creates a <see cref="ListViewGroup"/> and registers it in the <see cref="_Groups"/> List.</summary>
        /// <param name="vectorType">The <see cref="VectorType"/> to associate with the <see cref="_LayersListView"/>'s <see cref="ListViewGroup"/> of <see cref="DEFAULTGROUP"/>.</param>
        /// <param name="vectorTypeDescription">The human-readable description of the <see cref="VectorType"/>.  This is used as the header of the <see cref="ListViewGroup"/>'s in the <see cref="_LayersListView"/>.</param>
        private void CreateGroup(VectorType vectorType, string vectorTypeDescription)
        {
            // The header text is also stored as the pair's Value, and ProcessLayerChanged uses it
            // for tracing.
            var group = new ListViewGroup(vectorTypeDescription);
            var value = new KeyValuePair<ListViewGroup, string>(group, vectorTypeDescription);
            // Dictionary.Add throws on a repeated key, so each VectorType can be registered only
            // once per dictionary.
            _Groups.Add(vectorType, value);
            _LayersListView.Groups.Add(group);
        }
        private void MoveItemInGroup(ListViewItem movedLvi, int fromIndex, int toIndex)
        {
            // Runs after MapLayers has already moved. destinationItem is the item sitting at the
            // target ListView index before the list view is changed.
            var destinationItem = _LayersListView.Items[toIndex];

            var group = movedLvi.Group;
            var oldIndexInGroup = group.Items.IndexOf(movedLvi);
            var newIndexInGroup = group.Items.IndexOf(destinationItem);

            group.ListView.BeginUpdate();
            try
            {
                var Values = new List<ListViewItem>(group.Items.Cast<ListViewItem>());

                // Moves the item inside the group's order to the slot the destination item held.
                // For a group [A, B, C] with A moved onto C, the new order is [B, C, A].
                Values.RemoveAt(oldIndexInGroup);
                Values.Insert(newIndexInGroup, movedLvi);

                foreach (var _lvi in Values)
                    _lvi.Group = null;

                _LayersListView.Items.Remove(movedLvi);
                _LayersListView.Items.Remove(destinationItem);

                var layer = (MapLayer)destinationItem.Tag;
                var destLayerIndex = MapLayersManager.MapLayers.IndexOf(layer);
                // Both items are taken out and reinserted, the lower index first, so the second
                // insert is valid. With [A, B, C] and A moved to 2, MapLayers is now [B, C, A] and
                // C's index is 1. Since 2 is not less than 1, C is inserted at 1 and then A at 2,
                // which gives [B, C, A].
                if (toIndex < destLayerIndex) // We're trying to move the layer to the front of these
                {
                    _LayersListView.Items.Insert(toIndex, movedLvi);
                    _LayersListView.Items.Insert(destLayerIndex, destinationItem);
                }
                else // We're trying to move the layer to the end of these
                {
                    _LayersListView.Items.Insert(destLayerIndex, destinationItem);
                    _LayersListView.Items.Insert(toIndex, movedLvi);
                }

                // Re-adding in the new order restores group membership that was cleared above.
                foreach (var _lvi in Values)
                    group.Items.Add(_lvi);
            }
            finally
            {
                group.ListView.EndUpdate();
            }
        }

        /// <summary>
        /// Groups are built only here, on Load or on the first item added before Load;
        /// AddListViewItem and ProcessLayerChanged look them up in _Groups.
        /// </summary>
        private void PopulateGroups()
        {
            // Starts from an empty group set and a new dictionary, so no key is registered twice.
            _LayersListView.Groups.Clear();
            _Groups = new Dictionary<VectorType, KeyValuePair<ListViewGroup, string>>();
            // The group headers appear in the order of these calls. The Point, Line and Polygon
            // combination has its own group, listed first.
            CreateGroup(VectorType.Point | VectorType.Line | VectorType.Polygon, "Scratch Layers");
            CreateGroup(VectorType.Point, "Point Layers");
            CreateGroup(VectorType.Line, "Line Layers");
            CreateGroup(VectorType.Polygon, "Polygon Layers");

            // Default group, maps for unspecified vectors, using default tatuk symbology, etc.
            CreateGroup(DEFAULTGROUP, "Other Layers");
        }
        private void ProcessLayerChanged(MapLayer changedLayer, System.ComponentModel.PropertyDescriptor propertyDescriptor)
        {
            // A change with no property descriptor gives no way to know what changed, so nothing
            // is updated.
            if (propertyDescriptor == null)
                return;

            var nameOfChangedLayer = changedLayer.Name;

            // The Visible, DisplayName and VectorTypes branches look the item up by its key, which
            // still equals the layer's Name.
            if (propertyDescriptor.Name.EqualsIgnoreCase("Visible"))
            {
                _LayersListView.Items[nameOfChangedLayer].Checked = changedLayer.Visible;
            }
            else if (propertyDescriptor.Name.EqualsIgnoreCase("DisplayName"))
            {
                _LayersListView.Items[nameOfChangedLayer].Text = changedLayer.DisplayName;
                Trace.WriteLine("Changed " + nameOfChangedLayer + "'s ListItem.Text to " + changedLayer.DisplayName, MLLV_TRACE_CATEGORY);
            }
            else if (propertyDescriptor.Name.EqualsIgnoreCase("Name"))
            {
                // The item's key still holds the old name, so a lookup by the new Name would miss
                // it. The item is found by comparing its Tag with the layer instead.
                foreach (ListViewItem LVI in _LayersListView.Items)
                {
                    if (((MapLayer)LVI.Tag).Equals(changedLayer))
                    {
                        LVI.Name = changedLayer.Name;
                        Trace.WriteLine("Changed " + changedLayer.Name + "'s ListItem.Name to " + changedLayer.Name, MLLV_TRACE_CATEGORY);
                        return;
                    }
                }
            }
            else if (propertyDescriptor.Name.EqualsIgnoreCase("VectorTypes"))
            {
                var lvi = _LayersListView.Items[nameOfChangedLayer];
                var vectorType = changedLayer.VectorTypes;

                // Same fallback as AddListViewItem, so a changed type with no registered group
                // moves the item to the default group.
                if (!_Groups.ContainsKey(vectorType))
                    vectorType = DEFAULTGROUP;

                // Only group membership changes here; the item's ListView index stays the same.
                lvi.Group = _Groups[vectorType].Key;

                Trace.WriteLine("Changed " + nameOfChangedLayer + "'s ListItem.Group to " + _Groups[vectorType].Value, MLLV_TRACE_CATEGORY);
            }
        }

        private void RemoveOrphanedListViewItems()
        {
            // Find things to remove
            var itemsToRemove = new List<ListViewItem>();
            // Items are collected first and removed afterwards, because removing items while
            // enumerating Items would change the collection mid-loop. This also handles several
            // deleted layers in one pass.
            foreach (ListViewItem item in _LayersListView.Items)
            {
                var layer = (MapLayer)item.Tag;
                if (!MapLayersManager.MapLayers.Contains(layer))
                    itemsToRemove.Add(item);
            }
            // Remove them
            foreach (var item in itemsToRemove)
                _LayersListView.Items.Remove(item);
        }
        private void ResetListViewItems()
        {
            var manager = MapLayersManager;

            // Prevent unnecessary events which cause the in-memory representation and the ListView to be out of sync

            using (new HushHelper(this))
            {
                // Clear removes the items and the column but not the groups, so the single column
                // is added again. A width of -1 sizes it to its content.
                _LayersListView.Clear();
                _LayersListView.Columns.Add("", -1);
                // A null, disposing or disposed manager leaves the list empty.
                if (manager != null && !manager.IsDisposing && !manager.IsDisposed)
                {
                    // Layers are appended in MapLayers order, which sets up the order the rest of
                    // the code relies on.
                    foreach (MapLayer layer in manager.MapLayers)
                        AddListViewItem(layer);

                    SetActiveLayer();
                }

                _LayersListView.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
            }
        }
        private void SetActiveLayer()
        {
            // With no active layer, the current selection is left as it is.
            if (MapLayersManager.ActiveLayer != null)
            {
                // Clear selected if necessary
                if (_LayersListView.SelectedIndices != null && _LayersListView.SelectedIndices.Count > 0)
                {
                    // These deselections are not hushed; SelectedIndexChanged sees an empty
                    // selection and returns.
                    foreach (int i in _LayersListView.SelectedIndices)
                        _LayersListView.Items[i].Selected = false;
                }

                // The layer's index in MapLayers is used as the ListView index, which depends on
                // both orders matching.
                var indexOfActive = this.MapLayersManager.MapLayers.IndexOf(this.MapLayersManager.ActiveLayer);
                var selectedLVI = _LayersListView.Items[indexOfActive];
                using (new HushHelper(this))
                {
                    // Hushed, so SelectedIndexChanged does not assign ActiveLayer back to the
                    // manager.
                    selectedLVI.Selected = true;
                }
                // DrawItem paints the highlight from the active layer, not from selection, so the
                // whole list is repainted to show the change.
                _LayersListView.Refresh();
            }
        }
        #endregion
    }
}
