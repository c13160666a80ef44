/*
 * Shows the inspections of the guardrail currently selected in the shared GuardrailDataManager as
 * categories in a property grid. Every trigger (form load, guardrail selection change, inspection
 * change, closing an activity dialog, deleting) ends in PopulateData, which clears and rebuilds
 * the whole grid and keeps the fetched list in _Inspections. Each grid property is created with
 * its inspection's ID as the property Id, which is how the button and hyperlink handlers map a
 * click back to an inspection. The constructor subscribes to the data manager's events, and
 * Dispose in the designer half unsubscribes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Guardrail.OM;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;
using CommonUtils = DALRINOR.Common.Utils.CommonUtils;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    internal partial class InspectionForm : RSLDCBaseDockableForm
    {
        #region Constructor

        /// <summary>
        /// InitializeComponent must run first because the lines below use the controls it creates.
        /// grailDataManager must be non-null, since its events are subscribed right away. The crew
        /// string is kept only to pass to ActivityForm when a new inspection is added.
        /// </summary>
        public InspectionForm(GuardrailDataManager grailDataManager, string crew)
        {
            InitializeComponent();

            _AddInspectionButton.Image = Roadsoft.Shared.Properties.Resources.add;
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            _SmartPropertyGrid.SetTabStopOnUnits();
            _GuardrailDataManager = grailDataManager;
            _Crew = crew;

            // The two data manager subscriptions are undone in Dispose, so the longer-lived
            // manager does not keep a reference to a closed form through its event lists.
            _SmartPropertyGrid.InPlaceCtrlVisible += _SmartPropertyGrid_InPlaceCtrlVisible;
            _SmartPropertyGrid.PropertyButtonClicked += _SmartPropertyGrid_PropertyButtonClicked;
            _GuardrailDataManager.GuardrailSelectionChanged += GuardrailDataManager_GuardrailSelectionChanged;
            _GuardrailDataManager.InspectionChanged += GuardrailDataManager_InspectionChanged;
        }

        #endregion

        #region Controls Events

        private void _AddInspectionButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A new inspection needs a guardrail to attach to. PopulateData already disables
                // the button when none is selected, so this only guards a click that arrives
                // before the grid has been refreshed.
                if (_GuardrailDataManager.CurrentGuardrail == null) { return; }

                // The dialog is modal, and the grid is rebuilt after it closes whatever the dialog
                // result, so a saved inspection appears without waiting for an InspectionChanged
                // event.
                using (ActivityForm f = new ActivityForm(ActivityFormLoad.New, _GuardrailDataManager.CurrentGuardrail, _Crew))
                    f.ShowDialog(this);
                PopulateData();
            }
            catch (Exception exp) { exp.DisplayException(this); }
        }

        private void InspectionForm_Load(object sender, EventArgs e)
        {
            try { PopulateData(); }
            catch (Exception exp) { exp.DisplayException(this); }
        }

        /// <summary>
        /// Both data manager handlers only rebuild the grid. Exceptions are shown to the user here
        /// instead of propagating back into the code that raised the event.
        /// </summary>
        private void GuardrailDataManager_GuardrailSelectionChanged(object sender, EventArgs e)
        {
            try { PopulateData(); }
            catch (Exception exp) { exp.DisplayException(this); }
        }

        private void GuardrailDataManager_InspectionChanged(object sender, EventArgs e)
        {
            try { PopulateData(); }
            catch (Exception exp) { exp.DisplayException(this); }
        }

        private void _SmartPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                // Every in-place button the grid shows gets the caption "Edit". PopulateData gives
                // the button feel only to properties of inspections whose IsNew is true, so only
                // those rows show it.
                if (e.InPlaceCtrl as PropInPlaceButton != null)
                {
                    (e.InPlaceCtrl as PropInPlaceButton).ButtonText = "Edit";
                }
            }
            catch (Exception exp) { exp.DisplayException(this); }
        }

        private void _SmartPropertyGrid_PropertyButtonClicked(object sender, PropertyButtonClickedEventArgs e)
        {
            try
            {
                // The clicked property's Id is the inspection ID, because PopulateData passes
                // insp.ID as the id of every property it creates for that inspection.
                using (ActivityForm f = new ActivityForm(ActivityFormLoad.Edit, _GuardrailDataManager.CurrentGuardrail, e.PropertyEnum.Property.Id))
                    f.ShowDialog(this);
                PopulateData();
            }
            catch (Exception exp) { exp.DisplayException(this); }
        }

        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                // The only hyperlink property PopulateData creates is "Delete Inspection...", so
                // any hyperlink click is treated as a delete request, and it must be confirmed
                // first.
                if (MessageBox.Show("Delete Inspection?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                    return;
                int inspectionId = e.PropertyEnum.Property.Id;
                // The ID is looked up in the list from the last PopulateData, the same list the
                // grid was built from. If no inspection matches, First throws, and the catch below
                // displays the exception.
                Inspection currentInspect = _Inspections.First(inspect => inspect.ID == inspectionId);
                currentInspect.Delete();

                PopulateData();
            }
            catch (Exception exp) { exp.DisplayException(this); }
        }

        #endregion

        #region Method: _SmartPropertyGrid_MouseEnter

        private void _SmartPropertyGrid_MouseEnter(object sender, EventArgs e)
        {
            try 
            {
                // Refits the label column each time the pointer enters the grid, using the grid's
                // own fitting logic.
                _SmartPropertyGrid.AdjustLabelColumn();
            }
            catch (Exception exp) { exp.DisplayException(this); }
        }

        #endregion

        #region PopulateData

        /// <summary>
        /// Clears the grid and rebuilds it from the data source. The add button is disabled first
        /// so that it stays disabled on the no-guardrail path, and it is re-enabled only once a
        /// guardrail is known. An empty inspection list produces a single placeholder category, as
        /// does a missing guardrail.
        /// </summary>
        public void PopulateData()
        {
            _AddInspectionButton.Enabled = false;
            _SmartPropertyGrid.Clear();
            if (_GuardrailDataManager.CurrentGuardrail == null)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No Guardrail Selected");
                return;
            }

            _AddInspectionButton.Enabled = true;
            int currentGuardrailId = _GuardrailDataManager.CurrentGuardrail.ID;

            // Kept in a field so that the delete handler can find the inspection by ID. When no
            // guardrail is selected the method returns early and this field keeps the previous
            // guardrail's list, but the grid then has no links that could use it.
            _Inspections = Inspection.GetInspections(currentGuardrailId);

            if (_Inspections.Count() <= 0)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No inspections entered");
                return;
            }

            PropertyEnumerator pe = null;
            foreach (Inspection insp in _Inspections)
            {
                // One root category per inspection, titled with its short date. Two inspections on
                // the same day give two categories with the same title, told apart only by the ID
                // on their child properties.
                pe = _SmartPropertyGrid.AppendRootCategory(0, insp.InspectDate.ToShortDateString());
                insp.InspectDate.ToString();
                // Every property uses the same edit pattern. For an inspection with IsNew true it
                // gets the button feel, whose click opens ActivityForm in Edit mode. Otherwise it
                // is made read-only.
                PropertyEnumerator propEnum = _SmartPropertyGrid.AppendManagedProperty(pe, insp.ID, "Inspectors", typeof(string), insp.Inspectors, string.Empty);
                if (insp.IsNew)
                {
                    propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    propEnum.SetPropertyReadOnly();
                }

                propEnum = _SmartPropertyGrid.AppendManagedProperty(pe, insp.ID, "Condition", typeof(string), insp.Condition.ToString(), string.Empty);
                if (insp.IsNew)
                {
                    propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    propEnum.SetPropertyReadOnly();
                }

                // A new inspection's memo always gets three rows. An existing inspection's memo
                // gets three rows only when it has non-whitespace text, so a blank memo stays on
                // one line.
                propEnum = _SmartPropertyGrid.AppendManagedProperty(pe, insp.ID, "Memo", typeof(string), insp.Memo.ToString(), string.Empty);
                if (insp.IsNew)
                {
                    propEnum.Property.Look = new PropertyMultilineEditLook();
                    propEnum.Property.HeightMultiplier = 3;
                    propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    propEnum.SetPropertyReadOnly();
                    if (!String.IsNullOrWhiteSpace(insp.Memo))
                    {
                        propEnum.Property.Look = new PropertyMultilineEditLook();
                        propEnum.Property.HeightMultiplier = 3;
                    }
                }

                PropertyEnumerator sublocPE = _SmartPropertyGrid.AppendSubCategory(pe, insp.ID, "Replacement Detail");

                propEnum = _SmartPropertyGrid.AppendManagedProperty(sublocPE, insp.ID, "Beam Length", typeof(int), insp.BeamLength, string.Empty);
                // Adds a "unit" value tied to the inspection's FlatUnit member, which
                // PropertyUnitLook shows beside the number. The curved beam and radius properties
                // below do the same with CurvedUnit and RadiusUnit.
                propEnum.Property.AddValue("unit", insp, "FlatUnit", null);
                propEnum.Property.Look = new PropertyUnitLook();

                if (insp.IsNew)
                {
                    propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    propEnum.SetPropertyReadOnly();
                }

                propEnum = _SmartPropertyGrid.AppendManagedProperty(sublocPE, insp.ID, "Curved Beam Length", typeof(int), insp.CurvedBeamLength, string.Empty);
                propEnum.Property.AddValue("unit", insp, "CurvedUnit", null);
                propEnum.Property.Look = new PropertyUnitLook();

                if (insp.IsNew)
                {
                    propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    propEnum.SetPropertyReadOnly();
                }

                propEnum = _SmartPropertyGrid.AppendManagedProperty(sublocPE, insp.ID, "Estimated Radius", typeof(short), insp.EstimRadius, string.Empty);
                propEnum.Property.AddValue("unit", insp, "RadiusUnit", null);
                propEnum.Property.Look = new PropertyUnitLook();

                if (insp.IsNew)
                {
                    propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    propEnum.SetPropertyReadOnly();
                }

                propEnum = _SmartPropertyGrid.AppendManagedProperty(sublocPE, insp.ID, "Posts", typeof(short), insp.Posts, string.Empty);
                if (insp.IsNew)
                {
                    propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    propEnum.SetPropertyReadOnly();
                }

                propEnum = _SmartPropertyGrid.AppendManagedProperty(sublocPE, insp.ID, "Terminals", typeof(short), insp.Terminals, string.Empty);
                if (insp.IsNew)
                {
                    propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    propEnum.SetPropertyReadOnly();
                }

                propEnum = _SmartPropertyGrid.AppendManagedProperty(sublocPE, insp.ID, "Reflectors", typeof(short), insp.Reflectors, string.Empty);
                if (insp.IsNew)
                {
                    propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    propEnum.SetPropertyReadOnly();
                }

                propEnum = _SmartPropertyGrid.AppendManagedProperty(sublocPE, insp.ID, "ReplaceAttenuator", typeof(bool), insp.ReplaceAttenuator, string.Empty);
                // The pairs map displayed text to values: true is shown as "Yes" and false as
                // "No".
                propEnum.Property.Value.ResetDisplayedValues(true, new object[] { true, "Yes", false, "No" });
                if (insp.IsNew)
                {
                    propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    propEnum.SetPropertyReadOnly();
                }

                propEnum = _SmartPropertyGrid.AppendManagedProperty(sublocPE, insp.ID, "Anchor", typeof(string), insp.Anchor, string.Empty);
                if (insp.IsNew)
                {
                    propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    propEnum.SetPropertyReadOnly();
                }

                propEnum = _SmartPropertyGrid.AppendManagedProperty(sublocPE, insp.ID, "Traffic Control", typeof(string), insp.TrafficCtl, string.Empty);
                if (insp.IsNew)
                {
                    propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    propEnum.SetPropertyReadOnly();
                }

                sublocPE = _SmartPropertyGrid.AppendSubCategory(pe, insp.ID, "Accident Information");
                // The accident date is shown as a short date string, so the grid holds text here
                // rather than a date type.
                propEnum = _SmartPropertyGrid.AppendManagedProperty(sublocPE, insp.ID, "Accident Date", typeof(string), insp.AccidentDate.ToShortDateString(), string.Empty);
                if (insp.IsNew)
                {
                    propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    propEnum.SetPropertyReadOnly();
                }

                propEnum = _SmartPropertyGrid.AppendManagedProperty(sublocPE, insp.ID, "Police Report Number", typeof(string), insp.PoliceRptNum, string.Empty);
                if (insp.IsNew)
                {
                    propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    propEnum.SetPropertyReadOnly();
                }

                // The delete link uses the same inspection ID as the other properties, so the
                // hyperlink handler can resolve which inspection to delete.
                if (insp.IsNew)
                {
                    propEnum = _SmartPropertyGrid.AppendHyperLinkProperty(sublocPE, insp.ID, "Delete Inspection...", string.Empty);
                }
                // Existing inspections are collapsed, while new inspections keep the state they
                // were appended in.
                if (insp.IsNew == false)
                {
                    _SmartPropertyGrid.ExpandProperty(pe, false);
                }
            }

            // After fitting, the label column is capped. For example, a fitted ratio of 0.6 is cut
            // to 0.4, which leaves 60% of the width for values. A fitted ratio of 0.5 or less is
            // kept as it is.
            _SmartPropertyGrid.AdjustLabelColumn();
            if (_SmartPropertyGrid.LabelColumnWidthRatio > 0.5)
            {
                _SmartPropertyGrid.LabelColumnWidthRatio = 0.4;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Set once in the constructor and used by every handler. _Inspections is null until the
        /// first PopulateData call that finds a selected guardrail.
        /// </summary>
        private GuardrailDataManager _GuardrailDataManager;
        private IEnumerable<Inspection> _Inspections;
        private string _Crew;

        #endregion
    }
}
