/*
 * Shows the application's update history in a read-only grid. On Load it restores the saved window
 * state, then reads a tab-separated embedded text resource into a DataTable, sorts it newest first
 * and binds it to the grid. The version on the resource's first line is treated as the latest, and
 * its rows are shaded. The search box filters rows by component. A hidden button, revealed by
 * Ctrl+Shift+Alt+H, copies the latest version's entries to the clipboard as a nested HTML list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using VELVATEC.Roadsoft.LDC.Properties;
using DALRINOR.DockPanelSuite;
using DALRINOR.Common.Utils;
using System.Threading;
using DALRINOR.Common;
using DALRINOR.Common.Extensions.PCL;
using System.Diagnostics;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using DALRINOR.WinForms.Controls;
using VELVATEC.Roadsoft.Shared;

namespace VELVATEC.Roadsoft.LDC
{
	/// <summary>
	/// A form which displays the update history of the LDC application.
	/// </summary>
	public class UpdateHistoryForm : RSLDCBaseForm
	{
		#region Attributes

		/// <summary>
		/// Window state read from settings in Load; its change handler is attached only in Shown,
		/// after Load has applied it.
		/// </summary>
		private FormState _FormState;

		/// <summary>
		/// View over the parsed table that carries the sort and filter; the latest version and the
		/// release text read the underlying table in file order instead.
		/// </summary>
		private DataView _UpdateDataView;

		/// <summary>
		/// Version string from the first line of the resource, not from the row with the newest
		/// date.
		/// </summary>
		private string _LatestVersion;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the UpdateHistoryForm class.
		/// </summary>
		public UpdateHistoryForm()
		{
			InitializeComponent();
			_Grid.AutoGenerateColumns = false;
			// Resizes the columns to the displayed cells 500 ms later on the UI context; a new
			// delayed resize is registered only when the two-argument check returns false.
			_Grid.Scroll += (s, sea) =>
			{
				const string DelayedEventName = "Grid_Scroll";
				if (!DelayedEventHandler.DelayedEvent(this, DelayedEventName))
				{
					DelayedEventHandler.DelayedEvent(this, DelayedEventName, SynchronizationContext.Current, 500, delegate
					{
						_Grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
					});
				}
			};
			// KeyPreview is true, so this handler gets keys before child controls; once shown, the
			// button stays visible.
			KeyDown += (o, e) =>
			{
				if (e.Control && e.KeyCode == Keys.H && e.Shift && e.Alt)
				{
					_ReleaseTextButton.Visible = true;
				}
			};
		}
		#endregion

		#region Events
		private void UpdateHistoryForm_Load(object sender, EventArgs e)
		{
			// When no state is saved, a new FormState is created for this form; otherwise the
			// saved one is bound and applied.
			_FormState = Settings.Default.UpdateHistoryFormState;
			if (_FormState == null)
			{
				_FormState = new FormState(this);
			}
			else
			{
				_FormState.BindTo(this);
				_FormState.Apply(null);
			}

			string updateHistoryText = string.Empty;
			// The name must match the embedded file's full manifest resource name.
			using (StreamReader reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("VELVATEC.Roadsoft.LDC.Properties.LDCHistory.txt")))
			{
				updateHistoryText = reader.ReadToEnd();
			}

			try
			{
				DataTable tblUpdates = new DataTable();
				tblUpdates.Columns.Add("ReleaseVersion", typeof(string));
				tblUpdates.Columns.Add("Date", typeof(DateTime));
				tblUpdates.Columns.Add("Component", typeof(string));
				tblUpdates.Columns.Add("Update", typeof(string));

				//Load the DataTable
				if (!string.IsNullOrEmpty(updateHistoryText))
				{
					// Each non-empty line becomes one row, with tab-separated fields in column
					// order: version, date, component, update. A date field that cannot convert to
					// DateTime throws here, so the grid is never bound.
					foreach (string line in updateHistoryText.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
					{
						tblUpdates.LoadDataRow(line.Split('\t'), true);
					}
				}

				_UpdateDataView = new DataView(tblUpdates);
				
				//Display the update information
				_UpdateDataView.Sort = "Date DESC, Component, Update";
				_Grid.DataSource = _UpdateDataView;

				//Determine what last release was
				if (_UpdateDataView.Table.Rows.Count > 0)
				{
					_LatestVersion = _UpdateDataView.Table.AsEnumerable().Select(r => r["ReleaseVersion"].ToSafeString()).FirstOrDefault();
					HighlightLatestVersion();

					// Errors while deselecting are only traced, never shown to the user.
					try
					{
						if (_Grid.SelectedCells.Count > 0)
						{
							_Grid.SelectedCells[0].Selected = false;
						}
					}
					catch (Exception ex)
					{
						Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Clearing selected cells: " + ex.ToHumanReadableString(), typeof(UpdateHistoryForm).Name);
					}
				}
			}
			catch (Exception ex)
			{
				CommonUtils.DisplayException(ex, this);
			}
		}

		private void UpdateHistoryForm_Shown(object sender, EventArgs e)
		{
			try
			{
				_FormState.PropertyChanged += _FormState_PropertyChanged;
			}
			catch (Exception ex)
			{
				CommonUtils.DisplayException(ex, this);
			}
		}

		private void _FormState_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				// Each change stores the same FormState instance back into settings.
				Settings.Default.UpdateHistoryFormState = _FormState;
			}
			catch (Exception ex)
			{
				CommonUtils.DisplayException(ex, this);
			}
		}

		private void _ReleaseTextButton_Click(object sender, EventArgs e)
		{
			try
			{
				// Uses only rows whose version equals _LatestVersion, in file order. A component
				// heading opens whenever the component differs from the previous matching row. For
				// example, components A, A, B give one A item with two entries, then one B item.
				if (_UpdateDataView.Table.Rows.Count > 0)
				{
					StringBuilder releaseText = new StringBuilder();
					releaseText.AppendLine("<ul>");

					string lastComponent = string.Empty;
					foreach (DataRow row in _UpdateDataView.Table.Rows)
					{
						if (row["ReleaseVersion"].ToString() == _LatestVersion)
						{
							string currentComponent = row["Component"].ToString();
							if (lastComponent != currentComponent)
							{
								if (!lastComponent.IsNullOrEmpty())
								{
									releaseText.AppendLine("\t</ul>");
									releaseText.AppendLine("\t</li>");
								}
								lastComponent = currentComponent;

								releaseText.AppendLine("\t<li><strong>" + lastComponent + ":</strong>");
								releaseText.AppendLine("\t<ul>");
							}
							releaseText.AppendLine(string.Format("{0}<li>{1}</li>", "\t\t", row["Update"]));
						}
					}
					// Closes the last component's inner list and item, then the outer list.
					releaseText.AppendLine("\t</ul>");
					releaseText.AppendLine("\t</li>");
					releaseText.AppendLine("</ul>");

					Clipboard.SetText(releaseText.ToString());
				}
			}
			catch (Exception ex)
			{
				CommonUtils.DisplayException(ex, this);
			}
		}

		private void _SearchTextBox_Search(object sender, EventArgs e)
		{
			try
			{
				string filter = _SearchTextBox.Text;
				// Clearing the filter rebuilds the grid rows, so the highlight is applied again. A
				// non-empty filter leaves matching rows unshaded.
				if (filter.IsNullOrEmpty())
				{
					_UpdateDataView.RowFilter = string.Empty;

					HighlightLatestVersion();
				}
				else
				{
					// LIKE wildcards and brackets are wrapped in brackets so they match literally,
					// and quotes are doubled for the string literal; for example "a*b" becomes
					// Component LIKE '%a[*]b%'.
					StringBuilder escapedFilter = new StringBuilder();
					foreach (char c in filter)
					{
						if (c == '*' || c == '%' || c == '[' || c == ']')
						{
							escapedFilter.Append('[').Append(c).Append(']');
						}
						else if (c == '\'')
						{
							escapedFilter.Append("''");
						}
						else
						{
							escapedFilter.Append(c);
						}
					}
					_UpdateDataView.RowFilter = string.Format("Component LIKE '%{0}%'", escapedFilter);
				}
				
				try
				{
					if (_Grid.SelectedCells.Count > 0)
					{
						_Grid.SelectedCells[0].Selected = false;
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Clearing selected cells: " + ex.ToHumanReadableString(), typeof(UpdateHistoryForm).Name);
				}
			}
			catch (Exception ex)
			{
				CommonUtils.DisplayException(ex, this);
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Compares the first grid column, the version, against _LatestVersion. Only rows currently
		/// shown in the grid are shaded.
		/// </summary>
		private void HighlightLatestVersion()
		{
			if (_UpdateDataView.Table.Rows.Count > 0)
			{
                foreach (DataGridViewRow row in _Grid.Rows)
                {
					if (row.Cells[0].Value.ToString() == _LatestVersion)
                    {
						row.DefaultCellStyle.BackColor = System.Drawing.Color.Wheat;
                    }
                }
            }
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;
		#endregion

		#region Visual Studio Generated Code

		#region TableLayoutPanel
		private TableLayoutPanel _TableLayoutPanel;
		#endregion TableLayoutPanel

		#region Grid
		private DataGridView _Grid;
		#endregion

		#region Search
		private SearchTextBox _SearchTextBox;
		#endregion

		#region Grid Columns
		private DataGridViewTextBoxColumn _colReleaseVersion;
		private DataGridViewTextBoxColumn _colDate;
		private DataGridViewTextBoxColumn _colComponent;
		private DataGridViewTextBoxColumn _colUpdate;
		private Button _ReleaseTextButton;
		#endregion
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
			this._TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._Grid = new System.Windows.Forms.DataGridView();
			this._colReleaseVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._colDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._colComponent = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._colUpdate = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._SearchTextBox = new DALRINOR.WinForms.Controls.SearchTextBox();
			this._ReleaseTextButton = new System.Windows.Forms.Button();
			this._TableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._Grid)).BeginInit();
			this.SuspendLayout();
			// 
			// _TableLayoutPanel
			// 
			this._TableLayoutPanel.ColumnCount = 2;
			this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._TableLayoutPanel.Controls.Add(this._ReleaseTextButton, 1, 0);
			this._TableLayoutPanel.Controls.Add(this._Grid, 0, 1);
			this._TableLayoutPanel.Controls.Add(this._SearchTextBox, 0, 0);
			this._TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._TableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this._TableLayoutPanel.Name = "_TableLayoutPanel";
			this._TableLayoutPanel.RowCount = 2;
			this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 81.08108F));
			this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._TableLayoutPanel.Size = new System.Drawing.Size(1030, 629);
			this._TableLayoutPanel.TabIndex = 1;
			// 
			// _Grid
			// 
			this._Grid.AllowUserToAddRows = false;
			this._Grid.AllowUserToDeleteRows = false;
			this._Grid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
			this._Grid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
			this._Grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._Grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._colReleaseVersion,
            this._colDate,
            this._colComponent,
            this._colUpdate});
			this._TableLayoutPanel.SetColumnSpan(this._Grid, 2);
			this._Grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this._Grid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this._Grid.Location = new System.Drawing.Point(3, 39);
			this._Grid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this._Grid.MultiSelect = false;
			this._Grid.Name = "_Grid";
			this._Grid.ReadOnly = true;
			this._Grid.RowHeadersVisible = false;
			this._Grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this._Grid.Size = new System.Drawing.Size(1024, 586);
			this._Grid.TabIndex = 1;
			// 
			// _colReleaseVersion
			// 
			this._colReleaseVersion.DataPropertyName = "ReleaseVersion";
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
			this._colReleaseVersion.DefaultCellStyle = dataGridViewCellStyle1;
			this._colReleaseVersion.HeaderText = "Version";
			this._colReleaseVersion.Name = "_colReleaseVersion";
			this._colReleaseVersion.ReadOnly = true;
			this._colReleaseVersion.Width = 79;
			// 
			// _colDate
			// 
			this._colDate.DataPropertyName = "Date";
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
			this._colDate.DefaultCellStyle = dataGridViewCellStyle2;
			this._colDate.HeaderText = "Date";
			this._colDate.Name = "_colDate";
			this._colDate.ReadOnly = true;
			this._colDate.Width = 63;
			// 
			// _colComponent
			// 
			this._colComponent.DataPropertyName = "Component";
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
			this._colComponent.DefaultCellStyle = dataGridViewCellStyle3;
			this._colComponent.HeaderText = "Component";
			this._colComponent.Name = "_colComponent";
			this._colComponent.ReadOnly = true;
			this._colComponent.Width = 107;
			// 
			// _colUpdate
			// 
			this._colUpdate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this._colUpdate.DataPropertyName = "Update";
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
			dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this._colUpdate.DefaultCellStyle = dataGridViewCellStyle4;
			this._colUpdate.HeaderText = "Update";
			this._colUpdate.Name = "_colUpdate";
			this._colUpdate.ReadOnly = true;
			// 
			// _SearchTextBox
			// 
			this._SearchTextBox.Font = new System.Drawing.Font("Segoe UI", 10F);
			this._SearchTextBox.Location = new System.Drawing.Point(3, 4);
			this._SearchTextBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this._SearchTextBox.Name = "_SearchTextBox";
			this._SearchTextBox.SearchPrompt = "Filter by Component";
			this._SearchTextBox.Size = new System.Drawing.Size(342, 26);
			this._SearchTextBox.TabIndex = 5;
			this._SearchTextBox.Search += new System.EventHandler(this._SearchTextBox_Search);
			// 
			// _ReleaseTextButton
			// 
			this._ReleaseTextButton.AutoSize = true;
			this._ReleaseTextButton.Location = new System.Drawing.Point(351, 3);
			this._ReleaseTextButton.Name = "_ReleaseTextButton";
			this._ReleaseTextButton.Size = new System.Drawing.Size(136, 29);
			this._ReleaseTextButton.TabIndex = 7;
			this._ReleaseTextButton.Text = "Create Release Text";
			this._ReleaseTextButton.UseVisualStyleBackColor = true;
			this._ReleaseTextButton.Visible = false;
			this._ReleaseTextButton.Click += new System.EventHandler(this._ReleaseTextButton_Click);
			// 
			// UpdateHistoryForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1030, 629);
			this.Controls.Add(this._TableLayoutPanel);
			this.Icon = global::VELVATEC.Roadsoft.LDC.Properties.Resources.book_open_icon;
			this.KeyPreview = true;
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MinimizeBox = false;
			this.Name = "UpdateHistoryForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "LDC Update History";
			this.Load += new System.EventHandler(this.UpdateHistoryForm_Load);
			this.Shown += new System.EventHandler(this.UpdateHistoryForm_Shown);
			this._TableLayoutPanel.ResumeLayout(false);
			this._TableLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._Grid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
