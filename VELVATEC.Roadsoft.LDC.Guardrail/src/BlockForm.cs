/*
 * Lists the blocks of the selected guardrail in a dockable property grid and lets the user add,
 * edit and delete them. The grid is filled when the form's Load event fires. It is filled again
 * after each selection change raised by the shared GuardrailDataManager, after the add and edit
 * dialogs close, and after a confirmed delete. Every path calls PopulateData, which clears the
 * grid and rebuilds it from Block.GetBlocks. Each block's rows carry its ID as their property Id,
 * so the click handlers can find the block in the cached _Blocks. Dispose removes the
 * selection-change subscription made in the constructor and disposes the container that owns the
 * tooltip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Guardrail.OM;

using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;

using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    public class BlockForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// Gives access to the current guardrail and the LDC settings, and its selection event
        /// triggers rebuilds.
        /// </summary>
        GuardrailDataManager _GuardrailDataManager;
        /// <summary>
        /// Holds UseGuardrailBlockDefaults as it was when the form was built; the add handler
        /// rereads the live setting on each click.
        /// </summary>
        bool _UseDefaults;
        
        /// <summary>
        /// Holds the blocks from the most recent PopulateData that found any; the delete handler
        /// looks blocks up here by ID.
        /// </summary>
        IEnumerable <Block> _Blocks;
        public BlockForm(GuardrailDataManager guardrailDataManager) 
        {
            // Creates all controls; the lines below use _AddBlockButton and _SmartPropertyGrid, so
            // this call must come before them.
            InitializeComponent();
            _AddBlockButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.add;

            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);

            _GuardrailDataManager = guardrailDataManager;

            _UseDefaults = _GuardrailDataManager.LDCManager.Settings.UseGuardrailBlockDefaults;

            // Stays subscribed until Dispose removes it; while subscribed, the manager's event
            // keeps a reference to this form.
            _GuardrailDataManager.GuardrailSelectionChanged += new EventHandler(_GuardrailDataManager_GuardrailSelectionChanged);
            _SmartPropertyGrid.InPlaceCtrlVisible += new VisualHint.SmartPropertyGrid.PropertyGrid.InPlaceCtrlVisibleEventHandler(_SmartPropertyGrid_InPlaceCtrlVisible);
            // Together with InPlaceCtrlVisible, this makes each "button" feel row an Edit button
            // that opens the block editor.
            _SmartPropertyGrid.PropertyButtonClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyButtonClickedEventHandler(_SmartPropertyGrid_PropertyButtonClicked);
        }
      
        private void _AddBlockButton_Click(object sender, EventArgs e)
        {

            try
            {
                // A block needs a guardrail, so without one the user gets a two-second tooltip at
                // the button instead of a dialog.
                if (_GuardrailDataManager.CurrentGuardrail == null)
                {
                    _ToolTips.Show("No Guardrail Selected", this, _AddBlockButton.Location, 2000);
                }
                else
                {

                    // The setting chooses the MaterialForm overload, and only the first one is
                    // given the Settings object.
                    if (_GuardrailDataManager.LDCManager.Settings.UseGuardrailBlockDefaults)
                    {
                        using (var MF = new MaterialForm(MaterialFormLoad.BlockAdd, _GuardrailDataManager.CurrentGuardrail, _GuardrailDataManager.LDCManager.Settings))
                        {
                            MF.ShowDialog(this);
                        }
                    }
                    else
                    {
                        using (var MF = new MaterialForm(MaterialFormLoad.BlockAdd, _GuardrailDataManager.CurrentGuardrail))
                        {
                            MF.ShowDialog(this);
                        }
                    }
                    // Runs after either dialog closes, whatever it returned, so the list includes
                    // any block just added.
                    PopulateData();
                }
            }

            catch (Exception ex)
            {
                ex.DisplayException(this);
            }

        }

        private void BlockForm_Load(object sender, EventArgs e)
        {

            try
            {
                // Fills the grid when the form first loads, so an already selected guardrail is
                // shown without waiting for a selection change.
                PopulateData();
            }

            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        private void _GuardrailDataManager_GuardrailSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // Rebuilds for the newly selected guardrail, or shows the placeholder when
                // CurrentGuardrail is null.
                PopulateData();
            }

            catch (Exception ex)
            {
                ex.DisplayException (this);
            }

        }
 
        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {

                if (MessageBox.Show("Delete Block?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // The category, its three properties and this link all share the block's ID,
                    // so this Id is the block ID; for example, a block with ID 5 gives Id 5 on
                    // every row.
                    int materialID = e.PropertyEnum.Property.Id;
                   // First throws when the cached _Blocks holds no block with that ID, and the
                   // catch reports it.
                   var block = _Blocks.First(grailMaterial => grailMaterial.ID == materialID);
                    block.Delete();
                    // Reloads _Blocks and the grid without the deleted block.
                    PopulateData();
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }
        void _SmartPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            try
            {

                // Only an in-place button is relabelled; any other in-place control passes through
                // unchanged.
                PropInPlaceButton ipb = e.InPlaceCtrl as PropInPlaceButton;
                if (ipb != null)
                
                    ipb.ButtonText = "Edit";
            }


            catch (Exception ex)
            {

                ex.DisplayException (this);
            }


        }

        void _SmartPropertyGrid_PropertyButtonClicked(object sender, PropertyButtonClickedEventArgs e)
        {
            try
            {

                // Bring up block station form
                using (var MF = new MaterialForm(MaterialFormLoad.BlockEdit, _GuardrailDataManager.CurrentGuardrail, e.PropertyEnum.Property.Id))
                {
                    // Opens the block editor for the ID carried by the clicked row, within the
                    // current guardrail.
                    MF.ShowDialog(this);
                }
                // Rebuilds the grid so that edits made in the dialog appear.
                PopulateData();


            }

            catch (Exception ex)
            {

                ex.DisplayException(this);
            }


        }

        private void _SmartPropertyGrid_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                // Re-fits the label column each time the pointer enters the grid.
                _SmartPropertyGrid.AdjustLabelColumn();
            }

            catch (Exception ex)
            {

                ex.DisplayException(this);
            }
        }

        //
        // Populate our page display data
        //
 
        internal void PopulateData()
        {

            //
            // Clear our display
            //
            _AddBlockButton.Enabled = false;

            // Clearing comes before the null check, so an early return leaves no stale rows.
            _SmartPropertyGrid.Clear();

            //
            // Set information from our project
            //

            if (_GuardrailDataManager.CurrentGuardrail == null)
            {
                // Adds a placeholder root category with Id 0, and Add remains disabled.
                _SmartPropertyGrid.AppendRootCategory(0, "No Guardrail Selected");
                return;
            }

            // Reached only with a guardrail selected, so Add is enabled exactly then.
            _AddBlockButton.Enabled = true;

            var grailID = _GuardrailDataManager.CurrentGuardrail.ID;
            _Blocks = Block.GetBlocks(grailID);

            // An empty block list shows a single placeholder and returns before the label-column
            // adjustment.
            if (_Blocks.Count() <= 0)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No blocks entered");
                return;
            }

            foreach (var block in _Blocks)
            {

                // Adds one root category per block, captioned with its block type description and
                // keyed by block.ID.
                var adapterNode = _SmartPropertyGrid.AppendRootCategory(block.ID, block.BlockType.Description);

                adapterNode.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                // The Quantity, Size and Description rows all get the "button" feel, so each shows
                // the relabelled Edit button.
                _SmartPropertyGrid.AppendProperty(adapterNode, block.ID, "Quantity", block, "Quantity").Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                _SmartPropertyGrid.AppendProperty(adapterNode, block.ID, "Size", block, "Size").Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                _SmartPropertyGrid.AppendProperty(adapterNode, block.ID, "Description", block, "Description").Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                _SmartPropertyGrid.AppendHyperLinkProperty(adapterNode, block.ID, "Delete Block...");
            }


            _SmartPropertyGrid.AdjustLabelColumn();

            // After auto-fitting, a label ratio above 0.5 is cut to 0.4; for example, 0.7 becomes
            // 0.4 and 0.5 stays.
            if (_SmartPropertyGrid.LabelColumnWidthRatio > 0.5)
                _SmartPropertyGrid.LabelColumnWidthRatio = 0.4;




        }


        /// <summary>
        /// Disposes the components container, which owns _ToolTips, and unhooks the selection event
        /// so the manager no longer references this form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                try
                {
                    if (_GuardrailDataManager != null)
                    {
                        // Removing a newly constructed delegate works because delegate equality
                        // compares the target and the method.
                        _GuardrailDataManager.GuardrailSelectionChanged -= new System.EventHandler(_GuardrailDataManager_GuardrailSelectionChanged);
                    }
                }
                catch (System.Exception ex)
                {
                    // Failures while unhooking are only written to Trace, with the class name as
                    // category, so disposal still reaches base.Dispose.
                    System.Diagnostics.Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) Unhooking _GuardrailDataManager events: {ex.ToString()}", this.GetType().Name);
                }
            }
           
            base.Dispose(disposing);
        }
       

        /// <summary>
        /// Builds a one-column table in which row 0 auto-sizes to the Add button and row 1 takes
        /// the remaining height for the grid, with layout suspended until the end. It wires the
        /// grid's hyperlink and MouseEnter events, the button's Click and the form's Load; the
        /// other two grid events are wired in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlockForm));
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._AddBlockButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._ToolTips = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 69);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.CtrlTab;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(301, 313);
            this._SmartPropertyGrid.TabIndex = 6;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.TabsInPlace;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.StatusBar;
            this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
            this._SmartPropertyGrid.MouseEnter += new System.EventHandler(this._SmartPropertyGrid_MouseEnter);
            // 
            // _AddBlockButton
            // 
            this._AddBlockButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._AddBlockButton.AutoSize = true;
            this._AddBlockButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._AddBlockButton.Location = new System.Drawing.Point(3, 3);
            this._AddBlockButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._AddBlockButton.Name = "_AddBlockButton";
            this._AddBlockButton.Padding = new System.Windows.Forms.Padding(3);
            this._AddBlockButton.Size = new System.Drawing.Size(88, 60);
            this._AddBlockButton.TabIndex = 7;
            this._AddBlockButton.Text = "Add Block";
            this._AddBlockButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._AddBlockButton.UseVisualStyleBackColor = true;
            this._AddBlockButton.Click += new System.EventHandler(this._AddBlockButton_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this._SmartPropertyGrid, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this._AddBlockButton, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(307, 385);
            this.tableLayoutPanel1.TabIndex = 8;
            // 
            // BlockForm
            // 
            this.AutoHidePortion = 0.45D;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(307, 385);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "BlockForm";
            this.Text = "Block";
            this.Load += new System.EventHandler(this.BlockForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }




        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        /// <summary>
        /// Owns _ToolTips, which was created with this container, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _AddBlockButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ToolTip _ToolTips;
    }
}
