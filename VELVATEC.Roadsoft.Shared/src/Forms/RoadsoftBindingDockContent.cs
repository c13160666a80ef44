/*
 * Dock content base that keeps Roadsoft module settings in the inherited Settings and carries
 * module permissions. On load it scales control images and applies the global dock theme.
 */
using System;
using System.Windows.Forms;

using DALRINOR.Entity.View.WinForms;

using DALRINOR.WinForms.Controls;

using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Entity.View.WinForms;
using DALRINOR.Entity.View;
using DALRINOR.DockPanelSuite;

namespace VELVATEC.Roadsoft.Shared.Forms
{
	public class	RoadsoftBindingDockContent : BindingDockContent
	{
		#region Private members
		private	ModulePermissions	_Permissions;
		#endregion

		#region Constructors
		/// <summary>
		/// Passes null settings to the base and marks the form as having no settings.
		/// </summary>
		public RoadsoftBindingDockContent() : base( null )
		{
			HasSettings = false;
		}

		public RoadsoftBindingDockContent(IRoadsoftModuleSettings settings ) : base( settings )
		{
			RoadsoftSettings = settings;
		}
		#endregion

		#region Properties
		#region RoadsoftSettings property
		public IRoadsoftModuleSettings	RoadsoftSettings
		{
			get
			{
				return (IRoadsoftModuleSettings)Settings;
			}
			set
			{
				Settings = value;
			}
		}
		#endregion

		#region Permissions property
		public ModulePermissions Permissions
		{
			get
			{
				return _Permissions;
			}
			set
			{
				_Permissions = value;

				// Raised on every set, even for an unchanged value, so bindings refresh.
				OnPropertyChanged( "Permissions" );
			}
		}
		#endregion
		#endregion

		#region Event handlers
		#region OnLoad( EventArgs e )
		protected override void OnLoad(EventArgs e)
		{
			this.ScaleFormControlImages();

            this.SetDockPanelGlobalTheme();

            // The base load runs last, so Load handlers see controls that are already scaled and
            // themed.
            base.OnLoad(e);
		}
		#endregion
		#endregion
	}
}
