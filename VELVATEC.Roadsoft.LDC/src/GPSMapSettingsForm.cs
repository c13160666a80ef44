/*
 * Shows a dialog without maximize or minimize buttons whose only content is a settings control
 * docked to fill it; the control's grid is filled from the given manager during construction.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using VELVATEC.Roadsoft.Shared;

using VELVATEC.Roadsoft.LDC.Core;

namespace VELVATEC.Roadsoft.LDC
{
    public class GPSMapSettingsForm : RSLDCBaseForm
    {
        private IContainer components;

        private GPSMapSettingsUserControl _GPSMapSettingsUserControl;

        public GPSMapSettingsForm( LDCManager ldcManager )
            : base()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates the control this call dereferences.
            _GPSMapSettingsUserControl.PopulateGrid( ldcManager );
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager( typeof( GPSMapSettingsForm ) );
            _GPSMapSettingsUserControl = new GPSMapSettingsUserControl();
            this.SuspendLayout();
            //
            // _GPSMapSettingsUserControl
            //
            _GPSMapSettingsUserControl.Dock = DockStyle.Fill;
            _GPSMapSettingsUserControl.Location = new Point( 0, 0 );
            _GPSMapSettingsUserControl.Name = "_GPSMapSettingsUserControl";
            _GPSMapSettingsUserControl.Size = new Size( 272, 269 );
            _GPSMapSettingsUserControl.TabIndex = 0;
            //
            // GPSMapSettingsForm
            //
            this.AutoScaleDimensions = new SizeF( 6F, 13F );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size( 272, 269 );
            this.Controls.Add( _GPSMapSettingsUserControl );
            this.Icon = ( (Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GPSMapSettingsForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "GPS Map Settings";
            this.ResumeLayout( false );
        }
    }
}
