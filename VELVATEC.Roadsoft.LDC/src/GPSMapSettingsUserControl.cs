/*
 * Shows the crosshair and arrow settings of an LDCManager's GPS settings in an editable property
 * grid and copies any edit onto the GPS helper's marker shapes. PopulateGrid must run before any
 * edit, because the change handler reads the manager it stores.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DALRINOR.WinForms.Controls;
using DALRINOR.SmartPropertyGrid;

using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft;
using VELVATEC.Roadsoft.Shared;

namespace VELVATEC.Roadsoft.LDC
{
    public partial class GPSMapSettingsUserControl : UserControl
  {
      /// <summary>
      /// Set only by PopulateGrid and null until then, so the change handler needs PopulateGrid to
      /// have run first.
      /// </summary>
      private LDCManager _LDCM;
        

    public GPSMapSettingsUserControl()
    {
      InitializeComponent();
      _SmartPropertyGrid.SetStyle(DALRINOR.SmartPropertyGrid.SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);
    }

    private void _SmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
    {
            // Any change rewrites all four marker values, not just the edited one; sizes are
            // stored negated, so a setting of 20 becomes -20.
            _LDCM.GPSHelper.GpsShape.Params.Marker.Size = -1 * _LDCM.Settings.GPS.CrosshairSize;
            _LDCM.GPSHelper.GpsShape.Params.Marker.Color = _LDCM.Settings.GPS.CrosshairColor;
            _LDCM.GPSHelper.CarShape.Params.Marker.Size = -1 * _LDCM.Settings.GPS.ArrowSize;
            _LDCM.GPSHelper.CarShape.Params.Marker.Color = _LDCM.Settings.GPS.ArrowColor;
        }

    public void PopulateGrid(LDCManager ldcManager)
    {
        _LDCM = ldcManager;
        // Clearing first lets repeated calls rebuild the grid instead of appending duplicate
        // categories.
        _SmartPropertyGrid.Clear();

        var rootCategory = _SmartPropertyGrid.AppendRootCategory(0, "Crosshair Properties");
            // The row is bound to the CrosshairSize member of the GPS settings, limited to 0 to
            // 100 and edited with a trackbar.
            var prop = _SmartPropertyGrid.AppendProperty(rootCategory, 0, "Crosshair Size", _LDCM.Settings.GPS, "CrosshairSize", "");
            prop.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorMinMaxEx(0, 100);
            prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("trackbaredit");
            _SmartPropertyGrid.AppendProperty(rootCategory, 0, "Crosshair Color", _LDCM.Settings.GPS, "CrosshairColor", "");

            rootCategory = _SmartPropertyGrid.AppendRootCategory(0, "Arrow Properties");
            prop = _SmartPropertyGrid.AppendProperty(rootCategory, 0, "Arrow Size", _LDCM.Settings.GPS, "ArrowSize", "");
            prop.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorMinMaxEx(0, 100);
            prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("trackbaredit");
            _SmartPropertyGrid.AppendProperty(rootCategory, 0, "Arrow Color", _LDCM.Settings.GPS, "ArrowColor", "");
        }

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);
      // Passes the new font on to the child controls, including the grid.
      Utilities.SetFontForAllControls(this, this.Font);
    }

  }
}
