/*
 * A dialog that lets the user choose which tags apply to one map annotation, and also create and
 * delete tags. PopulateTable rebuilds the grid from a fresh TagLookup, with one row per tag and an
 * Applied checkbox. A new tag is stored through MapAnnotationDAL and attached to the annotation
 * straight away. Checkbox changes are written only when the form closes, by comparing each row
 * with the annotation's Tags.
 */
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.SharedDAL.OM;
using DALRINOR.WinForms.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace VELVATEC.Roadsoft.Shared
{
	public class MapAnnotationTagEditForm : Form
	{
		private MapAnnotation _Annotation;
		/// <summary>
		/// Replaced on every PopulateTable call; OnFormClosing resolves row IDs against the latest
		/// lookup.
		/// </summary>
		private TagLookup _TagLookup;

		private IContainer components;
		private FlowLayoutPanel flowLayoutPanel1;
		private DALRINOR.WinForms.Controls.ResponsiveControl.Button _CreateTagButton;
		private TextBox _AddTagTextBox;
		private FlowLayoutPanel _TagPanel;
		private SafeDataGridView _TagsTable;
		private DALRINOR.WinForms.Controls.ResponsiveControl.Button _OkButton;
		private FlowLayoutPanel _ButtonPanel;
		private DALRINOR.WinForms.Controls.ResponsiveControl.Button _DeleteButton;

		public MapAnnotationTagEditForm(MapAnnotation annotation)
		{
			InitializeComponent();
			_Annotation = annotation;

			PopulateTable();
		}

		public void CreateTagButton_Click(object sender, EventArgs e)
		{
			if (String.IsNullOrWhiteSpace(_AddTagTextBox.Text))
			{
				return;
			}

			// The tag is inserted first so the returned value can be linked to the annotation,
			// then added locally so the rebuilt grid shows it checked.
			TagLookupValue newTag = MapAnnotationDAL.InsertTag(_AddTagTextBox.Text);
			MapAnnotationDAL.UpdateTagAdd(_Annotation, newTag);
			_AddTagTextBox.Text = "";
			_Annotation.Tags.Add(newTag);
			PopulateTable();
		}

		public void OkButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		public void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			// With EditOnEnter, a checkbox the user just clicked may still be in edit mode;
			// committing pushes its value into the row before it is read.
			_TagsTable.CommitEdit(DataGridViewDataErrorContexts.Commit);

			foreach(DataGridViewRow tagUI in _TagsTable.Rows)
			{
				TagLookupValue tag = _TagLookup.GetByID((int)tagUI.Cells["ID"].Value);

				// A call is made only where the row differs from membership: checked and absent
				// adds the tag, unchecked and present removes it, and an unchanged row does
				// nothing.
				if (tagUI.Cells["Applied"].Value.ToBool() && !(from annoTag in _Annotation.Tags where annoTag.ID == tag.ID select annoTag).Any())
				{
					MapAnnotationDAL.UpdateTagAdd(_Annotation, tag);
					_Annotation.Tags.Add(tag);
				}
				else if (!tagUI.Cells["Applied"].Value.ToBool() && (from annoTag in _Annotation.Tags where annoTag.ID == tag.ID select annoTag).Any())
				{
					MapAnnotationDAL.UpdateTagRemove(_Annotation, tag);
					_Annotation.Tags.Remove(tag);
				}
			}
		}

		public void _DeleteButton_Click(object sender, EventArgs e)
		{
			if (_TagsTable.SelectedRows.Count == 0)
			{
				return;
			}

			// MultiSelect is off, so the first selected row is the only one; the tag is rebuilt
			// from its hidden ID and Tag text.
			TagLookupValue tag = new TagLookupValue((int)_TagsTable.SelectedRows[0].Cells["ID"].Value, _TagsTable.SelectedRows[0].Cells["Tag"].Value.ToString() );

			if (MessageBox.Show(this, $"Deleting {tag.Description} will permanently delete it for all map annotations. Continue?", $"Delete {tag.Description}?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				MapAnnotationDAL.DeleteTag(tag);
				PopulateTable();
			}
		}

		public void PopulateTable()
		{
			_TagLookup = new TagLookup();
			DataTable table = new DataTable();
			table.Columns.Add("ID", typeof(int));
			table.Columns.Add("Applied", typeof(bool));
			table.Columns.Add("Tag", typeof(string));
			table.Columns["ID"].ReadOnly = true;
			table.Columns["Applied"].ReadOnly = false;
			table.Columns["Tag"].ReadOnly = true;

			foreach (TagLookupValue tag in _TagLookup)
			{
				// Applied starts as whether the annotation's Tags contains this tag.
				table.Rows.Add(new object[] { tag.ID, _Annotation.Tags.Contains(tag), tag.Description });
			}

			_TagsTable.DataSource = table;
			// Hidden from view, but the handlers still read Cells["ID"].
			_TagsTable.Columns["ID"].Visible = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.flowLayoutPanel1 = new FlowLayoutPanel();
			this._CreateTagButton = new DALRINOR.WinForms.Controls.ResponsiveControl.Button();
			this._AddTagTextBox = new TextBox();
			this._TagPanel = new FlowLayoutPanel();
			this._TagsTable = new SafeDataGridView();
			this._ButtonPanel = new FlowLayoutPanel();
			this._OkButton = new DALRINOR.WinForms.Controls.ResponsiveControl.Button();
			this._DeleteButton = new DALRINOR.WinForms.Controls.ResponsiveControl.Button();
			this.flowLayoutPanel1.SuspendLayout();
			this._TagPanel.SuspendLayout();
			((ISupportInitialize)(this._TagsTable)).BeginInit();
			this._ButtonPanel.SuspendLayout();
			this.SuspendLayout();
			//
			// flowLayoutPanel1
			//
			this.flowLayoutPanel1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.flowLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel1.Controls.Add(this._CreateTagButton);
			this.flowLayoutPanel1.Controls.Add(this._AddTagTextBox);
			this.flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
			this.flowLayoutPanel1.Location = new Point(3, 438);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new Size(295, 30);
			this.flowLayoutPanel1.TabIndex = 1;
			//
			// _CreateTagButton
			//
			this._CreateTagButton.AutoSize = true;
			this._CreateTagButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this._CreateTagButton.Dock = DockStyle.Fill;
			this._CreateTagButton.Image = Properties.Resources.add;
			this._CreateTagButton.Location = new Point(3, 3);
			this._CreateTagButton.Name = "_CreateTagButton";
			this._CreateTagButton.Size = new Size(22, 22);
			this._CreateTagButton.TabIndex = 0;
			this._CreateTagButton.UseVisualStyleBackColor = true;
			this._CreateTagButton.Click += new EventHandler(this.CreateTagButton_Click);
			//
			// _AddTagTextBox
			//
			this._AddTagTextBox.Location = new Point(31, 3);
			this._AddTagTextBox.Name = "_AddTagTextBox";
			this._AddTagTextBox.Size = new Size(261, 20);
			this._AddTagTextBox.TabIndex = 2;
			//
			// _TagPanel
			//
			this._TagPanel.AutoSize = true;
			this._TagPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this._TagPanel.Controls.Add(this._TagsTable);
			this._TagPanel.Controls.Add(this.flowLayoutPanel1);
			this._TagPanel.Controls.Add(this._ButtonPanel);
			this._TagPanel.Dock = DockStyle.Fill;
			this._TagPanel.FlowDirection = FlowDirection.TopDown;
			this._TagPanel.Location = new Point(0, 0);
			this._TagPanel.Name = "_TagPanel";
			this._TagPanel.Size = new Size(302, 507);
			this._TagPanel.TabIndex = 1;
			//
			// _TagsTable
			//
			this._TagsTable.AllowUserToAddRows = false;
			this._TagsTable.AllowUserToDeleteRows = false;
			this._TagsTable.AllowUserToResizeColumns = false;
			this._TagsTable.AllowUserToResizeRows = false;
			this._TagsTable.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
			this._TagsTable.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._TagsTable.ColumnHeadersVisible = false;
			this._TagsTable.EditMode = DataGridViewEditMode.EditOnEnter;
			this._TagsTable.Location = new Point(3, 3);
			this._TagsTable.MultiSelect = false;
			this._TagsTable.Name = "_TagsTable";
			this._TagsTable.RowHeadersVisible = false;
			this._TagsTable.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this._TagsTable.Size = new Size(295, 429);
			this._TagsTable.TabIndex = 3;
			//
			// _ButtonPanel
			//
			this._ButtonPanel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this._ButtonPanel.AutoSize = true;
			this._ButtonPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this._ButtonPanel.Controls.Add(this._OkButton);
			this._ButtonPanel.Controls.Add(this._DeleteButton);
			this._ButtonPanel.Location = new Point(173, 474);
			this._ButtonPanel.Name = "_ButtonPanel";
			this._ButtonPanel.Size = new Size(125, 29);
			this._ButtonPanel.TabIndex = 5;
			//
			// _OkButton
			//
			this._OkButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this._OkButton.AutoSize = false;
			this._OkButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this._OkButton.Image = Properties.Resources.accept;
			this._OkButton.ImageAlign = ContentAlignment.MiddleLeft;
			this._OkButton.Location = new Point(3, 3);
			this._OkButton.Name = "_OkButton";
			this._OkButton.Size = new Size(48, 23);
			this._OkButton.TabIndex = 4;
			this._OkButton.Text = "Ok";
			this._OkButton.TextAlign = ContentAlignment.MiddleRight;
			this._OkButton.UseVisualStyleBackColor = true;
			this._OkButton.Click += new EventHandler(this.OkButton_Click);
			//
			// _DeleteButton
			//
			this._DeleteButton.AutoSize = false;
			this._DeleteButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this._DeleteButton.Dock = DockStyle.Fill;
			this._DeleteButton.Image = Properties.Resources.delete;
			this._DeleteButton.ImageAlign = ContentAlignment.MiddleLeft;
			this._DeleteButton.Location = new Point(57, 3);
			this._DeleteButton.Name = "_DeleteButton";
			this._DeleteButton.Size = new Size(65, 23);
			this._DeleteButton.TabIndex = 5;
			this._DeleteButton.Text = "Delete";
			this._DeleteButton.TextAlign = ContentAlignment.MiddleRight;
			this._DeleteButton.UseVisualStyleBackColor = true;
			this._DeleteButton.Click += new EventHandler(this._DeleteButton_Click);
			//
			// MapAnnotationTagEditForm
			//
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(302, 507);
			this.Controls.Add(this._TagPanel);
			this.Name = "MapAnnotationTagEditForm";
			this.Text = "MapAnnotationTagEditForm";
			this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this._TagPanel.ResumeLayout(false);
			this._TagPanel.PerformLayout();
			((ISupportInitialize)(this._TagsTable)).EndInit();
			this._ButtonPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
