/*
 * Builds a property grid of checkbox rows for choosing which sign fields are visible, with each
 * row bound by member name to the SignFields object in the manager's settings. The constructor
 * stores the manager and then calls PopulateSignGrid. That method clears the grid, adds top-level
 * rows under one root category, adds four subcategories with their own rows, and then adjusts the
 * label column. No visibility values are stored in this form itself; the rows point at SignFields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.LDC.Core;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Sign
{
    internal partial class SignFieldSettingsForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// The source of Settings.SignFields; it is set once in the constructor and read only by
        /// PopulateSignGrid.
        /// </summary>
        private LDCManager _LDCManager;

        /// <summary>
        /// The grid is filled during construction, so a null ldcManager throws
        /// NullReferenceException here, at the first read of _LDCManager.Settings.
        /// </summary>
        public SignFieldSettingsForm(LDCManager ldcManager) : base()
        {
            InitializeComponent();
            // The grid style is set once here, before population; PopulateSignGrid does not set it
            // again.
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);
            // This must come before PopulateSignGrid, which reads _LDCManager.Settings.SignFields;
            // with the two lines swapped, that read throws NullReferenceException.
            _LDCManager = ldcManager;

            PopulateSignGrid();

        }

        /// <summary>
        /// Each row takes the same steps: append a property under a category, bound to the
        /// SignFields member named by the fifth argument, then set the registered checkbox feel, a
        /// checkbox look and the Visible/Hidden labels. Rows appear in the grid in the order of
        /// these calls.
        /// </summary>
        private void PopulateSignGrid()
        {
            // Clearing first stops a repeat call from appending a second copy of every category
            // and row.
            _SmartPropertyGrid.Clear();

            // Every row and subcategory below hangs off this root.
            PropertyEnumerator rootCat = _SmartPropertyGrid.AppendRootCategory(0, "Sign Information");

            //Userdescription
            PropertyEnumerator UD = _SmartPropertyGrid.AppendProperty(rootCat, 0, "User Description", _LDCManager.Settings.SignFields, "Description", "");
            // The label and the bound member differ here ('User Description' against
            // 'Description'). The member name is a plain string, so renaming that SignFields
            // property still compiles, but this row no longer matches it.
            UD.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            UD.Property.Value.Look = new PropertyCheckboxLook();
            // Replaces the text shown for the checkbox's two states, so the cell reads Visible or
            // Hidden.
            UD.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            // Another label that differs from its member: 'Sheeting Install Date' binds to
            // DateInstalled, while 'Original Install Date' binds to OriginalDateInstalled.
            PropertyEnumerator ISD = _SmartPropertyGrid.AppendProperty(rootCat, 0, "Sheeting Install Date", _LDCManager.Settings.SignFields, "DateInstalled", "");
            ISD.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            ISD.Property.Value.Look = new PropertyCheckboxLook();
            ISD.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            PropertyEnumerator OID = _SmartPropertyGrid.AppendProperty(rootCat, 0, "Original Install Date", _LDCManager.Settings.SignFields, "OriginalDateInstalled", "");
            OID.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            OID.Property.Value.Look = new PropertyCheckboxLook();
            OID.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            PropertyEnumerator IN = _SmartPropertyGrid.AppendProperty(rootCat, 0, "Inventory Number", _LDCManager.Settings.SignFields, "InventoryNumber", "");
            IN.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            IN.Property.Value.Look = new PropertyCheckboxLook();
            IN.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            PropertyEnumerator TCO = _SmartPropertyGrid.AppendProperty(rootCat, 0, "TCO Number", _LDCManager.Settings.SignFields, "TCONumber", "");
            TCO.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            TCO.Property.Value.Look = new PropertyCheckboxLook();
            TCO.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            PropertyEnumerator Pay = _SmartPropertyGrid.AppendProperty(rootCat, 0, "Pay Item Code", _LDCManager.Settings.SignFields, "PayCode", "");
            Pay.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            Pay.Property.Value.Look = new PropertyCheckboxLook();
            Pay.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            PropertyEnumerator SD = _SmartPropertyGrid.AppendProperty(rootCat, 0, "Sight Distance", _LDCManager.Settings.SignFields, "SightDistance", "");
            SD.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            SD.Property.Value.Look = new PropertyCheckboxLook();
            SD.Property.Value.ResetDisplayedValues("Visible", "Hidden");


            PropertyEnumerator DF = _SmartPropertyGrid.AppendProperty(rootCat, 0, "Direction Faces", _LDCManager.Settings.SignFields, "DirectionFaces", "");
            DF.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            DF.Property.Value.Look = new PropertyCheckboxLook();
            DF.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            PropertyEnumerator BH = _SmartPropertyGrid.AppendProperty(rootCat, 0, "Bottom Height", _LDCManager.Settings.SignFields, "BottomHeight", "");
            BH.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            BH.Property.Value.Look = new PropertyCheckboxLook();
            BH.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            PropertyEnumerator SubMat = _SmartPropertyGrid.AppendProperty(rootCat, 0, "Substrate Material", _LDCManager.Settings.SignFields, "SubstrateMaterial", "");
            SubMat.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            SubMat.Property.Value.Look = new PropertyCheckboxLook();
            SubMat.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            // The returned enumerator becomes the parent for the next appends, so Height and Width
            // land under Sheet Dimensions.
            PropertyEnumerator gcat = _SmartPropertyGrid.AppendSubCategory(rootCat, 0, "Sheet Dimensions");

            PropertyEnumerator Height = _SmartPropertyGrid.AppendProperty(gcat, 0, "Height", _LDCManager.Settings.SignFields, "Height", "");
            Height.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            Height.Property.Value.Look = new PropertyCheckboxLook();
            Height.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            PropertyEnumerator Width = _SmartPropertyGrid.AppendProperty(gcat, 0, "Width", _LDCManager.Settings.SignFields, "Width", "");
            Width.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            Width.Property.Value.Look = new PropertyCheckboxLook();
            Width.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            // Reassigning gcat moves every following append to the new subcategory; once this
            // runs, gcat no longer reaches Sheet Dimensions.
            gcat = _SmartPropertyGrid.AppendSubCategory(rootCat, 0, "Background Material");

            //BackgroundFlag not used
            //BackgroundLegendColor not used

            PropertyEnumerator BackgroundAstm = _SmartPropertyGrid.AppendProperty(gcat, 0, "ASTM Type", _LDCManager.Settings.SignFields, "BackgroundRetroType", "");
            // 'ASTM Type' and 'Lot Number' appear again under Legend Material, but each row is
            // bound to its own member, for example BackgroundRetroType here and LegendRetroType
            // there.
            BackgroundAstm.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            BackgroundAstm.Property.Value.Look = new PropertyCheckboxLook();
            BackgroundAstm.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            PropertyEnumerator BackgroundProduct = _SmartPropertyGrid.AppendProperty(gcat, 0, "Backgrd Product", _LDCManager.Settings.SignFields, "BackgroundRetroProduct", "");
            BackgroundProduct.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            BackgroundProduct.Property.Value.Look = new PropertyCheckboxLook();
            BackgroundProduct.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            PropertyEnumerator BackLot = _SmartPropertyGrid.AppendProperty(gcat, 0, "Lot Number", _LDCManager.Settings.SignFields, "BackgroundLotNumber", "");
            BackLot.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            BackLot.Property.Value.Look = new PropertyCheckboxLook();
            BackLot.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            gcat = _SmartPropertyGrid.AppendSubCategory(rootCat, 0, "Legend Material");

            //Legend Legend Color not used

            PropertyEnumerator LegendAstm = _SmartPropertyGrid.AppendProperty(gcat, 0, "ASTM Type", _LDCManager.Settings.SignFields, "LegendRetroType", "");
            LegendAstm.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            LegendAstm.Property.Value.Look = new PropertyCheckboxLook();
            LegendAstm.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            PropertyEnumerator LegendProduct = _SmartPropertyGrid.AppendProperty(gcat, 0, "Legend Product", _LDCManager.Settings.SignFields, "LegendRetroProduct", "");
            LegendProduct.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            LegendProduct.Property.Value.Look = new PropertyCheckboxLook();
            LegendProduct.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            PropertyEnumerator LegendLot = _SmartPropertyGrid.AppendProperty(gcat, 0, "Lot Number", _LDCManager.Settings.SignFields, "LegendLotNumber", "");
            LegendLot.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            LegendLot.Property.Value.Look = new PropertyCheckboxLook();
            LegendLot.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            // Misc holds only the Memo row; the fields noted as unused get no row, so this form
            // cannot change them.
            gcat = _SmartPropertyGrid.AppendSubCategory(rootCat, 0, "Misc");

            //GpsLocationFlag not used
            //PayCodeFlag not used
            //RoutingFlag not used

            PropertyEnumerator Memo = _SmartPropertyGrid.AppendProperty(gcat, 0, "Memo", _LDCManager.Settings.SignFields, "Memo", "");
            Memo.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            Memo.Property.Value.Look = new PropertyCheckboxLook();
            Memo.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            // Runs after the last row so the adjustment covers every label; Refresh then repaints
            // the finished tree.
            _SmartPropertyGrid.AdjustLabelColumn();
            _SmartPropertyGrid.Refresh();
        }

    }
}
