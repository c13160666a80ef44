/*
 * Shows the beams of the selected guardrail in a dockable property grid and lets the user add,
 * edit and delete them. Every path (the Add button, a row's Edit button, the delete link, and a
 * selection change raised by the shared GuardrailDataManager) ends in PopulateData. PopulateData
 * clears the grid and rebuilds it from Beam.GetBeams. Each row carries its beam's ID as its
 * property Id, which is how the click handlers map a row back to a beam. Dispose removes the
 * selection-change subscription made in the constructor.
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
    public partial class BeamForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// Gives access to the current guardrail and the settings, and its selection event triggers
        /// rebuilds.
        /// </summary>
        GuardrailDataManager _GuardrailDataManager;
        /// <summary>
        /// Holds UseGuardrailBeamDefaults as it was at construction; the add handler reads the
        /// setting again on each click.
        /// </summary>
        bool _UseDefaults;


        /// <summary>
        /// Holds the beams loaded by the last PopulateData that found any; the delete handler
        /// searches this set by ID.
        /// </summary>
        IEnumerable <Beam> _Beams;
        public BeamForm (GuardrailDataManager GuardrailDataManager ) 
        {
            // Must run first, because it creates the button, grid and tooltip that the lines below
            // use.
            InitializeComponent();

            _AddBeamButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.add;

            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);

            _GuardrailDataManager = GuardrailDataManager;

            _UseDefaults = _GuardrailDataManager.LDCManager.Settings.UseGuardrailBeamDefaults;

            // Stays subscribed until Dispose removes it; while subscribed, the manager's event
            // keeps a reference to this form.
            _GuardrailDataManager.GuardrailSelectionChanged += new EventHandler(_GuardrailDataManager_GuardrailSelectionChanged);
            // Together with the next line, this turns each "button" feel row into an Edit button
            // that opens the beam editor.
            _SmartPropertyGrid.InPlaceCtrlVisible += new VisualHint.SmartPropertyGrid.PropertyGrid.InPlaceCtrlVisibleEventHandler(_SmartPropertyGrid_InPlaceCtrlVisible);
            _SmartPropertyGrid.PropertyButtonClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyButtonClickedEventHandler(_SmartPropertyGrid_PropertyButtonClicked);
        }

        private void _AddBeamButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A beam needs a guardrail, so without one a tooltip appears at the button for
                // 2000 ms instead of the dialog.
                if (_GuardrailDataManager.CurrentGuardrail == null)
                {
                    _ToolTips.Show("No Guardrail Selected", this, _AddBeamButton.Location, 2000);
                }
                else
                {

                    // Only when this setting is on does MaterialForm receive the Settings object;
                    // otherwise the overload without it is used.
                    if (_GuardrailDataManager.LDCManager.Settings.UseGuardrailBeamDefaults)
                    {
                        using (var MF = new MaterialForm(MaterialFormLoad.BeamAdd, _GuardrailDataManager.CurrentGuardrail, _GuardrailDataManager.LDCManager.Settings))
                        {
                            MF.ShowDialog(this);
                        }
                    }
                    else
                    {
                        using (var MF = new MaterialForm(MaterialFormLoad.BeamAdd, _GuardrailDataManager.CurrentGuardrail))
                        {
                            MF.ShowDialog(this);
                        }
                    }
                    // Runs whatever the dialog returned, so a cancelled dialog simply rebuilds the
                    // same list.
                    PopulateData();
                }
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
                // Rebuilds for the newly selected guardrail, or shows the placeholder when none is
                // selected.
                PopulateData();
            }

            catch (Exception ex)
            {
                ex.DisplayException (this);
            }

        }

        private void _SmartPropertyGrid_HyperLinkPropertyClicked (object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {

                if (MessageBox.Show("Delete Beam?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // The category, its three properties and this link were all appended with the
                    // beam's ID, so this Id is the beam ID; for example, a beam with ID 17 gives
                    // Id 17 on every row.
                    var materialID = e.PropertyEnum.Property.Id;
                    // First throws when no cached beam has that ID, and the catch below reports
                    // it.
                    var beam = _Beams.First(grailMaterial => grailMaterial.ID == materialID);
                    beam.Delete();
                    // Reloads _Beams and the grid without the deleted beam.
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

                // Relabels only the in-place button; the as-cast leaves any other control type
                // unchanged.
                PropInPlaceButton ipb = e.InPlaceCtrl as PropInPlaceButton;
                if (ipb != null)
                
                    ipb.ButtonText = "Edit";
            }


            catch (Exception ex)
            {

                ex.DisplayException(this);
            }


        }

        void _SmartPropertyGrid_PropertyButtonClicked(object sender, PropertyButtonClickedEventArgs e)
        {
            try
            {

                // Bring up beam station form
                using (var MF = new MaterialForm(MaterialFormLoad.BeamEdit, _GuardrailDataManager.CurrentGuardrail, e.PropertyEnum.Property.Id))
                {
                    // Opens the editor for the beam whose ID the clicked row carries, within the
                    // current guardrail.
                    MF.ShowDialog(this);
                }
                // Rebuilds the grid so that values edited in the dialog appear.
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
            _AddBeamButton.Enabled = false;

            // Clearing comes before the null check, so an early return leaves no rows from a
            // previous guardrail.
            _SmartPropertyGrid.Clear();

            //
            // Set information from our project
            //

            if (_GuardrailDataManager.CurrentGuardrail == null)
            {
                // Adds a placeholder category with Id 0, and the Add button stays disabled.
                _SmartPropertyGrid.AppendRootCategory(0, "No Guardrail Selected");
                return;
            }

            // Reached only when a guardrail is selected, so Add is enabled exactly then.
            _AddBeamButton.Enabled = true;

            var grailID = _GuardrailDataManager.CurrentGuardrail.ID;
            _Beams = Beam.GetBeams(grailID);

            // An empty list shows a single placeholder and returns before the label-column
            // adjustment.
            if (_Beams.Count() <= 0)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No beams entered");
                return;
            }

            foreach (var beam in _Beams)
            {

                // Adds one root category per beam, captioned with its beam type description and
                // keyed by beam.ID.
                var adapterNode = _SmartPropertyGrid.AppendRootCategory(beam.ID, beam.BeamType.Description);

                adapterNode.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");

                // Each value row gets the "button" feel, so it shows the Edit button relabelled in
                // the InPlaceCtrlVisible handler.
                _SmartPropertyGrid.AppendProperty(adapterNode, beam.ID, "Quantity", beam, "Quantity").Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                _SmartPropertyGrid.AppendProperty(adapterNode, beam.ID, "Size", beam, "Size").Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                _SmartPropertyGrid.AppendProperty(adapterNode, beam.ID, "Description", beam, "Description").Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                _SmartPropertyGrid.AppendHyperLinkProperty(adapterNode, beam.ID, "Delete Beam...");
            }


            _SmartPropertyGrid.AdjustLabelColumn();

            // After auto-fitting, a label ratio above 0.5 is cut to 0.4; for example, 0.6 becomes
            // 0.4 and 0.45 is kept.
            if (_SmartPropertyGrid.LabelColumnWidthRatio > 0.5)
                _SmartPropertyGrid.LabelColumnWidthRatio = 0.4;




        }
                

    }
}
