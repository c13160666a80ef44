/*
 * Shows the given orderable items as buttons in a flow panel, sorted by DisplayPriority, so the
 * user can drag them into a new order and toggle each one's visibility. Changes go straight onto
 * the objects as they happen: a drop moves the dragged button to the target's child index, then
 * renumbers every mapped object from its panel position. Mouse-down records both the dragged
 * button and the drop target, and the drag-over handlers then retarget the drop. Cancel puts back
 * the snapshot taken in PopulateList, while Save calls Save on each object and publishes an
 * ID-to-visible dictionary to LinearMarkSettings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared;

namespace VELVATEC.PavementMark.Shared.Linear
{
    /// <summary>
    /// Utility form for editing to control the display of marks in the various mark forms.
    /// </summary>
    public class EditDisplayOrderForm : RSLDCBaseForm
    {
        /// <summary>
        /// Key passed to HushHelper while mouse-down copies the pressed item's visibility into the
        /// checkbox, so that the CheckedChanged handler returns early instead of flipping Visible.
        /// </summary>
        private const string _CHECKED_CHANGED_SILENCER = "_CHECKED_CHANGED_SILENCER";

        /// <summary>
        /// Decided from the first item only and stays false when the collection is empty.
        /// </summary>
        private readonly bool _UseImage;
        private readonly IEnumerable<IOrderable> _Values;
        /// <summary>
        /// Links each generated button to its object; the drop, visibility, cancel and save
        /// handlers all reach the objects through this map.
        /// </summary>
        private readonly Dictionary<Button, IOrderable> _ButtonMap = new Dictionary<Button, IOrderable>();
        /// <summary>
        /// Priority each item had when the form opened, keyed by ID. IDs must be unique, because
        /// Add throws ArgumentException on a repeated ID and that escapes the constructor through
        /// PopulateList.
        /// </summary>
        private readonly Dictionary<int, int> _OriginalValues = new Dictionary<int, int>();
        /// <summary>
        /// Maps each mark to the Visible value it had when the form opened, so that Cancel can put it back.
        /// </summary>
        private readonly Dictionary<IOrderable, bool> _OriginalVisibility = new Dictionary<IOrderable, bool>();
        /// <summary>
        /// Target of the next drop. Mouse-down sets it to the dragged button itself, so a drop with
        /// no intervening drag-over leaves the order unchanged.
        /// </summary>
        private Button _CurrentDropLocationButton;
        /// <summary>
        /// The last button pressed, which is also the item the Visible checkbox acts on.
        /// </summary>
        private Button _CurrentlyDraggedButton;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel _OrderableButtonLayoutPanel;
        private Button _FirstButton;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button _CancelButton;
        private Button _SaveButton;
        private Label label1;
        private CheckBox _VisibleCheckBox;


        public EditDisplayOrderForm(IEnumerable<IOrderable> orderableType)
        {
            this.InitializeComponent();
            _CancelButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.cancel;
            _SaveButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.accept;
            _FirstButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.accept;

            _Values = orderableType;
            if (_Values.Any())
            {
                // Matches by interface name rather than by type, for example true when the first
                // item's type implements an interface named like IOrderableWithImage.
                if (_Values.First().GetType().GetInterfaces().Any(it => it.Name == typeof(IOrderableWithImage).Name))
                {
                    _UseImage = true;
                }
                else
                {
                    _UseImage = false;
                }
            }

            _OrderableButtonLayoutPanel.VerticalScroll.Enabled = true;
            this.PopulateList();
        }

        private void PopulateList()
        {
            // This also removes the designer's placeholder _FirstButton, whose size is still read
            // below to size each generated button.
            _OrderableButtonLayoutPanel.Controls.Clear();
            // Ascending priority, and OrderBy keeps the source order for ties. For example,
            // priorities 5, 2, 9 are listed as 2, 5, 9, and the first drop renumbers them 0, 1, 2.
            foreach (var orderable in _Values.OrderBy(@or => @or.DisplayPriority))
            {
                Button button = new Button
                {
                    AllowDrop = true,
                    TextAlign = ContentAlignment.MiddleLeft,
                    Width = _FirstButton.Width,
                    Height = _FirstButton.Height
                };
                
                // These suffixes must match the ones written by the checkbox handler, which flips
                // the text without rebuilding the list.
                if(orderable.Visible)
                {
                    button.Text = orderable.Name + " -Visible";
                }
                else
                {
                    button.Text = orderable.Name + " -Hidden";
                }
                
                // Each button gets the placeholder's handlers so that it can act as a drop target;
                // the panel's own handlers pick up drops that land in the gaps.
                button.DragOver += this.FirstButton_DragOver;
                button.DragDrop += this.FirstButton_DragDrop;
                button.DragEnter += this.FirstButton_DragEnter;
                button.MouseDown += this.FirstButton_MouseDown;
                // Even when the flag is set, the type check below skips items that don't carry an
                // image.
                if (_UseImage)
                {
                    if (orderable is IOrderableWithImage orderableWithImage)
                    {
                        button.Image = orderableWithImage.Image;
                        button.ImageAlign = ContentAlignment.MiddleLeft;
                        button.TextImageRelation = TextImageRelation.ImageBeforeText;
                    }
                }
                _OrderableButtonLayoutPanel.Controls.Add(button);
                _ButtonMap.Add(button, orderable);

                // Snapshot for Cancel: priority is keyed by ID and visibility by object reference.
                _OriginalValues.Add(orderable.ID, orderable.DisplayPriority);
                _OriginalVisibility[orderable] = orderable.Visible;
            }
        }

        /// <summary>
        /// MouseDown Event on a control in the linear mark or master plan, used for drag and drop.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FirstButton_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                var draggedButton = sender as Button;
                if (draggedButton != null)
                {
                    _CurrentDropLocationButton = draggedButton;
                    _CurrentlyDraggedButton = draggedButton;

                    _ButtonMap.TryGetValue(draggedButton, out IOrderable dragged);
                    // Without the hush, setting Checked here would fire CheckedChanged and toggle
                    // the pressed item's visibility.
                    using (new HushHelper(_CHECKED_CHANGED_SILENCER))
                    {
                        if (dragged != null)
                        {
                            _VisibleCheckBox.Checked = dragged.Visible;
                        }
                    }
                    
                    // Blocks until the drag ends. The payload is the Button itself, which the
                    // DragEnter handlers test for.
                    DoDragDrop(draggedButton, DragDropEffects.Move);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// DragDrop event on any control in the linear mark or master page, used for drag and drop.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OrderableButtonLayoutPanel_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // Example: with A, B, C at indices 0, 1, 2, dragging A onto C gives A index 2 and
                // shifts the others down to B, C, A; renumbering then sets B=0, C=1, A=2.
                _OrderableButtonLayoutPanel.Controls.SetChildIndex(_CurrentlyDraggedButton, _OrderableButtonLayoutPanel.Controls.GetChildIndex(_CurrentDropLocationButton));
                SetDisplayPriority(_OrderableButtonLayoutPanel, _ButtonMap);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// DragDrop event on the starting button in the form, used for drag and drop.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FirstButton_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // Same move and renumbering as the panel drop, for drops that land on a button.
                _OrderableButtonLayoutPanel.Controls.SetChildIndex(_CurrentlyDraggedButton, _OrderableButtonLayoutPanel.Controls.GetChildIndex(_CurrentDropLocationButton));
                SetDisplayPriority(_OrderableButtonLayoutPanel, _ButtonMap);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Set the priority of all the marks in a flowLayoutPanel based on their ordering in that panel.
        /// </summary>
        /// <param name="orderableButtonLayoutPanel"></param>
        /// <param name="buttonMap"></param>
        private static void SetDisplayPriority(FlowLayoutPanel orderableButtonLayoutPanel, Dictionary<Button, IOrderable> buttonMap)
        {
            // Priorities become zero-based panel indices, so the items' earlier values are lost
            // until Cancel restores them from _OriginalValues.
            foreach (var control in orderableButtonLayoutPanel.Controls)
            {
                Button button = control as Button;
                if (button != null)
                {
                    var index = orderableButtonLayoutPanel.Controls.GetChildIndex(button);
                    buttonMap.TryGetValue(button, out IOrderable orderable);
                    if (orderable != null)
                    {
                        orderable.DisplayPriority = index;
                    }
                }
            }
        }

        /// <summary>
        /// DragOver event on a control in the form, used for drag and drop.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FirstButton_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                // The button under the cursor becomes the drop target.
                _CurrentDropLocationButton = sender as Button;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// DragOver event on the flowLayoutPanel, used for drag and drop.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OrderableButtonLayoutPanel_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                // Converts the screen cursor position to panel coordinates. Over a gap this finds
                // no button, and the previous target is kept.
                var button = _OrderableButtonLayoutPanel.GetChildAtPoint(_OrderableButtonLayoutPanel.PointToClient(Cursor.Position)) as Button;

                if (button != null)
                {
                    _CurrentDropLocationButton = button;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// DragEnter event on the flowLayoutPanel, used for drag and drop.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OrderableButtonLayoutPanel_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                // Only Button payloads, as started by mouse-down, are accepted as moves.
                if (e.Data.GetDataPresent(typeof(Button)))
                    e.Effect = DragDropEffects.Move;
                else
                    e.Effect = DragDropEffects.None;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// DragEnter event on the starting button, used for drag and drop.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FirstButton_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(typeof(Button)))
                    e.Effect = DragDropEffects.Move;
                else
                    e.Effect = DragDropEffects.None;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Changes the values back to the original values and closes the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _CancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The priorities and the visibility are both restored here, since changes were
                // made directly on the objects.
                foreach (var order in _ButtonMap.Values)
                {
                    // Every mapped ID was recorded in PopulateList, so the lookup finds the
                    // opening priority; a missing ID would leave 0.
                    _OriginalValues.TryGetValue(order.ID, out int originalOrder);
                    order.DisplayPriority = originalOrder;
                    if (_OriginalVisibility.TryGetValue(order, out bool originalVisible))
                    {
                        order.Visible = originalVisible;
                    }
                }
                this.Close();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Saves the changed values and closes the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Each object is saved before its entry is added, so a failure partway through
                // leaves the earlier objects saved and the setting unchanged.
                var visibilityDictionary = new Dictionary<int, bool>();
                foreach (var order in _ButtonMap.Values)
                {
                    order.Save();
                    visibilityDictionary.Add(order.ID, order.Visible);
                }
                // Replaces the whole setting with one entry per listed item.
                LinearMarkSettings.LinearMarkTypeVisible = visibilityDictionary;
                this.Close();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// CheckChanged event on the _VisibleCheckBox, used to change the visibility of the value.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _VisibleCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (HushHelper.IsKeyHushed(_CHECKED_CHANGED_SILENCER))
                {
                    return;
                }

                // Flips Visible instead of reading Checked; the two agree because mouse-down
                // mirrors the item into the checkbox. Before any button is pressed, nothing
                // changes but the checkbox.
                Button draggedButton = _CurrentlyDraggedButton;
                if (draggedButton != null)
                {
                    _ButtonMap.TryGetValue(draggedButton, out IOrderable order);
                    if (order.Visible)
                    {
                        order.Visible = false;
                        draggedButton.Text = order.Name + " -Hidden";
                    }
                    else
                    {
                        order.Visible = true;
                        draggedButton.Text = order.Name + " -Visible";
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components only on explicit disposal, as ShowForm's using block
            // does.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Three rows: a 40-pixel instruction label, the filling, scrollable item panel, and a
        /// 40-pixel bar of buttons laid out right to left.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EditDisplayOrderForm));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this._CancelButton = new Button();
            this._SaveButton = new Button();
            this._VisibleCheckBox = new CheckBox();
            this._OrderableButtonLayoutPanel = new FlowLayoutPanel();
            this._FirstButton = new Button();
            this.label1 = new Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this._OrderableButtonLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this._OrderableButtonLayoutPanel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.Size = new Size(300, 301);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this._CancelButton);
            this.flowLayoutPanel1.Controls.Add(this._SaveButton);
            this.flowLayoutPanel1.Controls.Add(this._VisibleCheckBox);
            this.flowLayoutPanel1.Dock = DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new Point(0, 261);
            this.flowLayoutPanel1.Margin = new Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(300, 40);
            this.flowLayoutPanel1.TabIndex = 12;
            // 
            // _CancelButton
            // 
            this._CancelButton.Location = new Point(222, 3);
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.Size = new Size(75, 30);
            this._CancelButton.TabIndex = 0;
            this._CancelButton.Text = "Cancel";
            this._CancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this._CancelButton.UseVisualStyleBackColor = true;
            this._CancelButton.Click += this._CancelButton_Click;
            // 
            // _SaveButton
            // 
            this._SaveButton.Location = new Point(141, 3);
            this._SaveButton.Name = "_SaveButton";
            this._SaveButton.Size = new Size(75, 30);
            this._SaveButton.TabIndex = 1;
            this._SaveButton.Text = "Save";
            this._SaveButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this._SaveButton.UseVisualStyleBackColor = true;
            this._SaveButton.Click += this._SaveButton_Click;
            // 
            // _VisibleCheckBox
            // 
            this._VisibleCheckBox.Location = new Point(3, 3);
            this._VisibleCheckBox.Name = "_VisibleCheckBox";
            this._VisibleCheckBox.Size = new Size(132, 30);
            this._VisibleCheckBox.TabIndex = 2;
            this._VisibleCheckBox.Text = "Visible";
            this._VisibleCheckBox.UseVisualStyleBackColor = true;
            this._VisibleCheckBox.CheckedChanged += this._VisibleCheckBox_CheckedChanged;
            // 
            // _OrderableButtonLayoutPanel
            // 
            this._OrderableButtonLayoutPanel.AllowDrop = true;
            this._OrderableButtonLayoutPanel.AutoScroll = true;
            this._OrderableButtonLayoutPanel.Controls.Add(this._FirstButton);
            this._OrderableButtonLayoutPanel.Dock = DockStyle.Fill;
            this._OrderableButtonLayoutPanel.Location = new Point(3, 43);
            this._OrderableButtonLayoutPanel.Name = "_OrderableButtonLayoutPanel";
            this._OrderableButtonLayoutPanel.Size = new Size(294, 215);
            this._OrderableButtonLayoutPanel.TabIndex = 0;
            this._OrderableButtonLayoutPanel.DragDrop += this.OrderableButtonLayoutPanel_DragDrop;
            this._OrderableButtonLayoutPanel.DragEnter += this.OrderableButtonLayoutPanel_DragEnter;
            this._OrderableButtonLayoutPanel.DragOver += this.OrderableButtonLayoutPanel_DragOver;
            // 
            // _FirstButton
            // 
            this._FirstButton.AllowDrop = true;
            this._FirstButton.BackgroundImageLayout = ImageLayout.None;
            this._FirstButton.ImageAlign = ContentAlignment.MiddleLeft;
            this._FirstButton.Location = new Point(3, 3);
            this._FirstButton.Name = "_FirstButton";
            this._FirstButton.Size = new Size(266, 40);
            this._FirstButton.TabIndex = 0;
            this._FirstButton.Text = "Button1";
            this._FirstButton.TextAlign = ContentAlignment.MiddleLeft;
            this._FirstButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this._FirstButton.UseVisualStyleBackColor = true;
            this._FirstButton.DragDrop += this.FirstButton_DragDrop;
            this._FirstButton.DragEnter += this.FirstButton_DragEnter;
            this._FirstButton.DragOver += this.FirstButton_DragOver;
            this._FirstButton.MouseDown += this.FirstButton_MouseDown;
            // 
            // label1
            // 
            this.label1.Location = new Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(294, 40);
            this.label1.TabIndex = 2;
            this.label1.Text = "Drag to reorder and check/uncheck the visibility checkbox to modify whether it will be shown in the list.";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // EditDisplayOrderForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(300, 301);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditDisplayOrderForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Edit Display Order";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this._OrderableButtonLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
