/*
 * Lets the user build an attribute filter for a vector map layer and select the shapes that match
 * it. When the form is shown, the field list is filled with the layer's field names in sorted
 * order. Each change to the field, operator or value rebuilds the read-only query text through
 * BuildQuery. The Make Selection button runs DoQuery, which either runs that text as a search over
 * the layer or, for a "uid" field, parses ids directly; it then selects the hits and can zoom to
 * them. The form closes itself when its layer is disposed and removes that subscription in
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms;
using TatukGIS.NDK;

namespace VELVATEC.Tatuk
{
	/// <summary>
	/// Form that supports the "DetailedSearch" Action.
	/// </summary>
	public class FindFeaturesForm : DALRINORBaseForm
	{
		/// <summary>
		/// Layer being searched; set once by the public constructor and cleared in Dispose.
		/// </summary>
		private MapLayer _Layer;
		/// <summary>
		/// Sorted field names bound to the field combo box; replaced on every Shown.
		/// </summary>
		private List<string> _FieldsDataSource;

		#region Constructor / Destructor
		private FindFeaturesForm()
		{
			this.InitializeComponent();
			
			_MakeSelectionButton.Image = Properties.Resources.accept;

			Icon = Properties.Resources.find_icon;

			// Selects "=" so BuildQuery always finds an operator selected, even when it runs
			// before the user picks one.
			_OperatorComboBox.SelectedIndex = 0;
		}

		public FindFeaturesForm(MapLayer layer) : this()
		{
			if (layer == null)
			{ 
				throw new ArgumentNullException("layer");
			}
			_Layer = layer;

			// The form closes itself when the layer is disposed; Dispose removes this handler
			// again.
			_Layer.Disposed += new EventHandler(_Layer_Disposed);
		}

		#endregion

		#region Methods

		private void FindFeaturesForm_Shown(object sender, EventArgs e)
		{
			try
			{
				// Unbinding first lets the combo be rebound cleanly each time the form is shown,
				// and leaves it empty when the layer has no usable fields.
				_FieldComboBox.DataSource = null;
				_FieldsDataSource = new List<string>();
				if (_Layer == null)
				{
					this.Text = "Find Features: No Current Layer";
				}
				else if (_Layer.Type != LayerType.Vector)
				{
					this.Text = "Find Features: Non-Vector Layer";
				}
				else
				{
					this.Text = "Find Features: " + _Layer.DisplayName;
					TGIS_FieldInfo[] fields = _Layer.GetFieldInfoList();

					// SortedList orders the names alphabetically; a duplicate field name makes Add
					// throw, which lands in the catch below and disables the inputs.
					SortedList<string, bool> fieldsList = new SortedList<string, bool>();
					foreach( TGIS_FieldInfo fi in fields )
					{
						fieldsList.Add(fi.Name, true);
					}
					_FieldsDataSource = new List<string>(fieldsList.Keys);

					// Binding selects the first field, which raises SelectedIndexChanged and
					// builds an initial query.
					_FieldComboBox.DataSource = _FieldsDataSource;

				}
			}
			catch (Exception ex)
			{
				ex.DisplayException(this);
				// Disabling the inputs keeps the user from running a query against a layer whose
				// fields could not be read.
				_MakeSelectionButton.Enabled = false;
				_FieldComboBox.Enabled = false;
				_OperatorComboBox.Enabled = false;
				_QueryTextbox.Enabled = false;
			}
		}

		private void _FieldComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				BuildQuery();
			}
			catch (Exception ex)
			{
				ex.DisplayException(this);
			}
		}

		private void _Layer_Disposed(object sender, EventArgs e)
		{
			Close();
		}

		private void _OperatorComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				BuildQuery();
			}
			catch (Exception ex)
			{
				ex.DisplayException(this);
			}
		}

		private void _ValueTextBox_TextChanged(object sender, EventArgs e)
		{
			try
			{
				BuildQuery();
			}
			catch (Exception ex)
			{
				ex.DisplayException(this);
			}
		}

		private void _MakeSelectionButton_Click(object sender, EventArgs e)
		{
			try
			{
				DoQuery();
			}
			catch (Exception ex)
			{
				ex.DisplayException(this);
			}
		}

		[SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification="Really should be none of the reserved types")]
		private void BuildQuery()
		{
			string newQueryText = string.Empty;
			// IN branch: a value with no comma is trimmed and its spaces become commas, e.g. field
			// A, value "1 2 3" gives "A IN 1,2,3"; double quotes become single quotes.
			if ((string)_OperatorComboBox.SelectedItem == "IN")
			{
				string valueText = string.Empty;
				if (_ValueTextBox.Text.Contains(","))
				{
					valueText = _ValueTextBox.Text;
				}
				else
				{
					valueText = _ValueTextBox.Text.Trim().Replace(' ', ',');
				}
				newQueryText = string.Format("{0} {1} {2}",
					(string)_FieldComboBox.SelectedValue,
					(string)_OperatorComboBox.SelectedItem,
					valueText.Replace('"', '\''));
			}
			else if( _ValueTextBox.Text.Contains("||") || _ValueTextBox.Text.Contains("&&"))
			{
				string combined = string.Empty;
				string[] AND_Conditions = _ValueTextBox.Text.Split(new string[] { "&&" }, StringSplitOptions.RemoveEmptyEntries);
				foreach (string and_condition in AND_Conditions)
				{
					var or_conditions = and_condition.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
					string and_clause = string.Format("{0} {1} ", (string)_FieldComboBox.SelectedValue, (string)_OperatorComboBox.SelectedItem);
					string condition = string.Format("({0} {1})", 
						and_clause, 
						string.Join(" OR " +and_clause, or_conditions));

					if (combined.Length == 0)
					{
						combined = condition;
					}
					else
					{
						combined = combined + " AND " + condition;
					}
				}
				newQueryText = combined;
			}
			else
			{
				newQueryText = string.Format("{0} {1} {2}",
					(string)_FieldComboBox.SelectedValue,
					(string)_OperatorComboBox.SelectedItem,
					_ValueTextBox.Text.Replace('"', '\''));
			}
			
			// DoQuery reads this text, so it must be current before the button is clicked.
			_QueryTextbox.Text = newQueryText;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch to wrap and rethrow any exceptions thrown before they escape to UI")]
		[SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "catch to wrap and rethrow any exceptions thrown before they escape to UI")]
		private void DoQuery()
		{
			// Actual checkbox is false is we don't want to append 
			bool newSelection = !_AppendSelectionCheckBox.Checked;

			TGIS_LayerVector vectorLayer = (TGIS_LayerVector)_Layer;
			List<int> uids = new List<int>();
			// A "uid" field skips the query text: the value is split on spaces and commas, e.g.
			// "4, 7 x" gives "4", "", "7", "x"; only 4 and 7 parse, and each is kept only if
			// GetShape returns a shape.
			if( ((string)_FieldComboBox.SelectedValue).Equals("uid", StringComparison.OrdinalIgnoreCase) )
			{
				string[] parts = _ValueTextBox.Text.Split(' ', ',');
				foreach (string part in parts)
				{
					int uid = -1;
					
					if( int.TryParse(part, out uid) )
					{
						TGIS_Shape s = vectorLayer.GetShape(uid);
						if (s != null)
						{
							uids.Add(uid);
						}
					}
				}
			}
			else
			{
				// Searches the whole layer extent with the query text, then walks the matches with
				// FindNext until it returns null.
				TGIS_Shape shape = vectorLayer.FindFirst(vectorLayer.Extent, _QueryTextbox.Text);
				while (shape != null)
				{
					uids.Add(shape.Uid);
					shape = vectorLayer.FindNext(); 
				}
			}

			// With no hits the current selection is left untouched.
			if (uids.Count == 0)
			{
				MessageBox.Show(this, "No features found for entered criteria.", "No features found", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			// newSelection true replaces the layer's selection; false adds to it.
			_Layer.SelectShapes(uids, newSelection);
			if ( _ZoomToSelectionCheckBox.Checked )
			{
				_Layer.ZoomToSelection(20);
			}
		}
		#endregion

		#region Dispose

		/// <summary>
		/// Releases any disposable resources
		/// </summary>
		/// <param name="disposing">indicates disposing of class, instead of finalized</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				// Unhooking stops the layer from holding a reference to this form; any failure is
				// traced and swallowed so base.Dispose still runs.
				try
				{
					if (_Layer != null)
					{
						_Layer.Disposed -= new EventHandler(_Layer_Disposed);
					}
					_Layer = null;
				}
				catch (Exception ex)
				{
					Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Unhooking Layer.Disposed: " + ex.ToHumanReadableString(), typeof(FindFeaturesForm).Name);
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region InitializeComponents (Designer generated)
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TableLayoutPanel _TableLayoutPanel;
		private System.Windows.Forms.Label _LabelQuery;
		private System.Windows.Forms.Label _LabelField;
		private System.Windows.Forms.Label _LabelOperator;
		private System.Windows.Forms.Label _LabelValue;
		private System.Windows.Forms.ComboBox _FieldComboBox;
		private System.Windows.Forms.ComboBox _OperatorComboBox;
		private System.Windows.Forms.TextBox _ValueTextBox;
		private System.Windows.Forms.TextBox _QueryTextbox;
		private System.Windows.Forms.Panel _PanelSeparator;
		private System.Windows.Forms.CheckBox _AppendSelectionCheckBox;
		private System.Windows.Forms.Button _MakeSelectionButton;
		private System.Windows.Forms.CheckBox _ZoomToSelectionCheckBox;

		/// <summary>
		/// Places the controls in a three-column table and wires the event handlers; the operator
		/// list order matters because the constructor selects index 0.
		/// </summary>
		private void InitializeComponent()
		{
			this._TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._LabelQuery = new System.Windows.Forms.Label();
			this._LabelField = new System.Windows.Forms.Label();
			this._LabelOperator = new System.Windows.Forms.Label();
			this._LabelValue = new System.Windows.Forms.Label();
			this._FieldComboBox = new System.Windows.Forms.ComboBox();
			this._OperatorComboBox = new System.Windows.Forms.ComboBox();
			this._ValueTextBox = new System.Windows.Forms.TextBox();
			this._QueryTextbox = new System.Windows.Forms.TextBox();
			this._PanelSeparator = new System.Windows.Forms.Panel();
			this._MakeSelectionButton = new System.Windows.Forms.Button();
			this._ZoomToSelectionCheckBox = new System.Windows.Forms.CheckBox();
			this._AppendSelectionCheckBox = new System.Windows.Forms.CheckBox();
			this._TableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _TableLayoutPanel
			// 
			this._TableLayoutPanel.ColumnCount = 3;
			this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 41.86851F));
			this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 58.13149F));
			this._TableLayoutPanel.Controls.Add(this._LabelQuery, 0, 2);
			this._TableLayoutPanel.Controls.Add(this._LabelField, 0, 0);
			this._TableLayoutPanel.Controls.Add(this._LabelOperator, 1, 0);
			this._TableLayoutPanel.Controls.Add(this._LabelValue, 2, 0);
			this._TableLayoutPanel.Controls.Add(this._FieldComboBox, 0, 1);
			this._TableLayoutPanel.Controls.Add(this._OperatorComboBox, 1, 1);
			this._TableLayoutPanel.Controls.Add(this._ValueTextBox, 2, 1);
			this._TableLayoutPanel.Controls.Add(this._QueryTextbox, 1, 2);
			this._TableLayoutPanel.Controls.Add(this._PanelSeparator, 0, 3);
			this._TableLayoutPanel.Controls.Add(this._MakeSelectionButton, 2, 5);
			this._TableLayoutPanel.Controls.Add(this._ZoomToSelectionCheckBox, 0, 6);
			this._TableLayoutPanel.Controls.Add(this._AppendSelectionCheckBox, 0, 5);
			this._TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._TableLayoutPanel.Name = "_TableLayoutPanel";
			this._TableLayoutPanel.RowCount = 6;
			this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._TableLayoutPanel.Size = new System.Drawing.Size(375, 130);
			this._TableLayoutPanel.TabIndex = 0;
			// 
			// _LabelQuery
			// 
			this._LabelQuery.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._LabelQuery.AutoSize = true;
			this._LabelQuery.Location = new System.Drawing.Point(92, 40);
			this._LabelQuery.Name = "_LabelQuery";
			this._LabelQuery.Size = new System.Drawing.Size(38, 13);
			this._LabelQuery.TabIndex = 6;
			this._LabelQuery.Text = "Query:";
			// 
			// _LabelField
			// 
			this._LabelField.AutoSize = true;
			this._LabelField.Location = new System.Drawing.Point(3, 0);
			this._LabelField.Name = "_LabelField";
			this._LabelField.Size = new System.Drawing.Size(32, 13);
			this._LabelField.TabIndex = 0;
			this._LabelField.Text = "Field:";
			// 
			// _LabelOperator
			// 
			this._LabelOperator.AutoSize = true;
			this._LabelOperator.Location = new System.Drawing.Point(136, 0);
			this._LabelOperator.Name = "_LabelOperator";
			this._LabelOperator.Size = new System.Drawing.Size(51, 13);
			this._LabelOperator.TabIndex = 1;
			this._LabelOperator.Text = "Operator:";
			// 
			// _LabelValue
			// 
			this._LabelValue.AutoSize = true;
			this._LabelValue.Location = new System.Drawing.Point(193, 0);
			this._LabelValue.Name = "_LabelValue";
			this._LabelValue.Size = new System.Drawing.Size(37, 13);
			this._LabelValue.TabIndex = 2;
			this._LabelValue.Text = "Value:";
			// 
			// _FieldComboBox
			// 
			this._FieldComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._FieldComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._FieldComboBox.FormattingEnabled = true;
			this._FieldComboBox.Location = new System.Drawing.Point(3, 16);
			this._FieldComboBox.Name = "_FieldComboBox";
			this._FieldComboBox.Size = new System.Drawing.Size(127, 21);
			this._FieldComboBox.TabIndex = 3;
			this._FieldComboBox.SelectedIndexChanged += new System.EventHandler(this._FieldComboBox_SelectedIndexChanged);
			// 
			// _OperatorComboBox
			// 
			this._OperatorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._OperatorComboBox.FormattingEnabled = true;
			this._OperatorComboBox.Items.AddRange(new object[] {
            "=",
            "<>",
            "<",
            "<=",
            ">",
            ">=",
            "IN",
            "LIKE"});
			this._OperatorComboBox.Location = new System.Drawing.Point(136, 16);
			this._OperatorComboBox.Name = "_OperatorComboBox";
			this._OperatorComboBox.Size = new System.Drawing.Size(51, 21);
			this._OperatorComboBox.TabIndex = 4;
			this._OperatorComboBox.SelectedIndexChanged += new System.EventHandler(this._OperatorComboBox_SelectedIndexChanged);
			// 
			// _ValueTextBox
			// 
			this._ValueTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._ValueTextBox.Location = new System.Drawing.Point(193, 16);
			this._ValueTextBox.Name = "_ValueTextBox";
			this._ValueTextBox.Size = new System.Drawing.Size(179, 20);
			this._ValueTextBox.TabIndex = 5;
			this._ValueTextBox.TextChanged += new System.EventHandler(this._ValueTextBox_TextChanged);
			// 
			// _QueryTextbox
			// 
			this._QueryTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._TableLayoutPanel.SetColumnSpan(this._QueryTextbox, 2);
			this._QueryTextbox.Location = new System.Drawing.Point(136, 43);
			this._QueryTextbox.Multiline = true;
			this._QueryTextbox.Name = "_QueryTextbox";
			this._QueryTextbox.ReadOnly = true;
			this._QueryTextbox.Size = new System.Drawing.Size(236, 28);
			this._QueryTextbox.TabIndex = 7;
			// 
			// _PanelSeparator
			// 
			this._PanelSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._PanelSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._TableLayoutPanel.SetColumnSpan(this._PanelSeparator, 3);
			this._PanelSeparator.Location = new System.Drawing.Point(3, 77);
			this._PanelSeparator.Name = "_PanelSeparator";
			this._PanelSeparator.Size = new System.Drawing.Size(369, 4);
			this._PanelSeparator.TabIndex = 8;
			// 
			// _MakeSelectionButton
			// 
			this._MakeSelectionButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._MakeSelectionButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this._MakeSelectionButton.Location = new System.Drawing.Point(259, 101);
			this._MakeSelectionButton.Name = "_MakeSelectionButton";
			this._TableLayoutPanel.SetRowSpan(this._MakeSelectionButton, 2);
			this._MakeSelectionButton.Size = new System.Drawing.Size(113, 26);
			this._MakeSelectionButton.TabIndex = 9;
			this._MakeSelectionButton.Text = "Make Selection";
			this._MakeSelectionButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._MakeSelectionButton.UseVisualStyleBackColor = true;
			this._MakeSelectionButton.Click += new System.EventHandler(this._MakeSelectionButton_Click);
			// 
			// _ZoomToSelectionCheckBox
			// 
			this._ZoomToSelectionCheckBox.AutoSize = true;
			this._TableLayoutPanel.SetColumnSpan(this._ZoomToSelectionCheckBox, 2);
			this._ZoomToSelectionCheckBox.Location = new System.Drawing.Point(3, 110);
			this._ZoomToSelectionCheckBox.Name = "_ZoomToSelectionCheckBox";
			this._ZoomToSelectionCheckBox.Size = new System.Drawing.Size(112, 17);
			this._ZoomToSelectionCheckBox.TabIndex = 11;
			this._ZoomToSelectionCheckBox.Text = "Zoom to Selection";
			this._ZoomToSelectionCheckBox.UseVisualStyleBackColor = true;
			// 
			// _AppendSelectionCheckBox
			// 
			this._AppendSelectionCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._AppendSelectionCheckBox.AutoSize = true;
			this._TableLayoutPanel.SetColumnSpan(this._AppendSelectionCheckBox, 2);
			this._AppendSelectionCheckBox.Location = new System.Drawing.Point(3, 87);
			this._AppendSelectionCheckBox.Name = "_AppendSelectionCheckBox";
			this._AppendSelectionCheckBox.Size = new System.Drawing.Size(110, 17);
			this._AppendSelectionCheckBox.TabIndex = 10;
			this._AppendSelectionCheckBox.Text = "Append Selection";
			this._AppendSelectionCheckBox.UseVisualStyleBackColor = true;
			// 
			// FindFeaturesForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(375, 130);
			this.Controls.Add(this._TableLayoutPanel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FindFeaturesForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Find Features";
			this.Shown += new System.EventHandler(this.FindFeaturesForm_Shown);
			this._TableLayoutPanel.ResumeLayout(false);
			this._TableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
