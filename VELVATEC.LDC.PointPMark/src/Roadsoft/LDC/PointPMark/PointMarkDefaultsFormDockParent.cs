/*
 * Hosts the point-marking field settings form and the defaults form as document tabs in one dock
 * panel, creating both when the window loads and closing both when it closes.
 */
using System;
using System.Diagnostics;
using WeifenLuo.WinFormsUI.Docking;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.Common.Utils;
using VELVATEC.Roadsoft.LDC.Core;

namespace VELVATEC.Roadsoft.LDC.PointPMark
{
	public partial class PointMarkDefaultsFormDockParent : RSLDCBaseForm
	{
		private PointMarkDefaultsForm _PtMarkDefaultsForm;
		private PointMarkFieldSettingsForm _PtMarkFieldSettingsForm;

		public PointMarkDefaultsFormDockParent(LDCManager ldcManager, PointMarkDataManager pointmarkDataManager)
		{
			InitializeComponent();

			// Children are created on Load; the field settings form is built first, so if it
			// throws the defaults form is never created.
			this.Load += (s, e) =>
			{
				try
				{
					_PtMarkFieldSettingsForm = new PointMarkFieldSettingsForm(ldcManager);
					_PtMarkFieldSettingsForm.Show(_DockPanel, DockState.Document);

					_PtMarkDefaultsForm = new PointMarkDefaultsForm(pointmarkDataManager);
					_PtMarkDefaultsForm.Show(_DockPanel, DockState.Document);

				}
				catch (Exception exception)
				{
					CommonUtils.DisplayException(exception, this);
				}
			};

		}

		private void PointMarkDefaultsFormDockParent_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
                // Errors here are only traced, so the window still closes; if Load failed, a null
                // child makes Close throw and that is swallowed too.
                _PtMarkDefaultsForm.Close();
				_PtMarkFieldSettingsForm.Close();
			}
			catch (Exception exception)
			{
				Trace.WriteLine("Swallowed exception (" + exception.GetType().Name + ") Closing the form: " + exception.ToString(), typeof(PointMarkDefaultsFormDockParent).Name);
			}
		}
	}
}
