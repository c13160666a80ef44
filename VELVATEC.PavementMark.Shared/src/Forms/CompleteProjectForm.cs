/*
 * Records the completion of a project in a dialog. The constructor stamps the project's completion
 * date with the current time and fills a property grid whose rows are bound to that same Project
 * object, so grid edits go straight into it. Apply sets the status to lookup entry 2, saves the
 * project with Update and closes with OK. Cancel closes with Cancel and places a freshly retrieved
 * copy of the project in Tag, because the object that was passed in may already hold the new
 * completion date and any grid edits.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;
using VELVATEC.Roadsoft.Shared.Properties;

namespace VELVATEC.PavementMark.Shared.Linear.Forms
{
    public class CompleteProjectForm : RSLDCBaseForm
    {
        /// <summary>
        /// The caller's project instance. The grid reads and writes its properties directly, so
        /// edits change this object before Apply or Cancel is pressed.
        /// </summary>
        private Project _Project;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Property grid row identifiers
        /// </summary>
        private enum PropertyGridField
        {
            /// <summary>
            /// These are the row identifiers passed to the grid. Root is 0, matching the id given
            /// to AppendRootCategory, and the property rows use negative values.
            /// </summary>
            Root = 0,
            CompletionDate = -1,
            ActualCost = -2,
            ActualMaterial = -3,
            ActualMaterialUnit = -4,
            ActualVolumeMaterial = -5,
            ActualVolumeMaterialUnit = -6
        }

        public CompleteProjectForm(Project project)
        {
            InitializeComponent();

            this.CancelButton.Image = Resources.cancel;
            this.ApplyButton.Image = Resources.accept;

            /// Sets style of the grid
            this._SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            /// Sets the tab behavior on units
            this._SmartPropertyGrid.SetTabStopOnUnits();

            _Project = project;
            // This is set before PopulateGrid so that the date row opens showing the current time.
            // The caller's object is changed even if the dialog is later cancelled.
            _Project.CompletionDate = DateTime.Now;

            PopulateGrid();
        }

        /// <summary>
        /// Creates the property grid items
        /// </summary>
        private void PopulateGrid()
        {
            PropertyEnumerator participantData;
            // These receive the label and description text for each row from
            // SmartPropertyGridInformation, which is given the property as an expression. They are
            // overwritten before each AppendProperty call.
            string canteditname, canteditinformation;
            /// Clears the property grid
            _SmartPropertyGrid.Clear();
            /// Adds the actual project details category
            participantData = _SmartPropertyGrid.AppendRootCategory(0, "Actual Project Details");
            /// Adds the completion date row
            SharedUtils.SmartPropertyGridInformation(out canteditname, out canteditinformation,
              () => _Project.CompletionDate);
            // The date row is given a PropertyValidatorSmallDateOnly, so entered values are
            // checked by that validator.
            _SmartPropertyGrid.AppendProperty(participantData, (int)PropertyGridField.CompletionDate,
              canteditname, _Project, canteditinformation, null).Property.Value.Validator = new PropertyValidatorSmallDateOnly();
            /// Adds the actual cost row
            SharedUtils.SmartPropertyGridInformation(out canteditname, out canteditinformation,
              () => _Project.ActualCost);
            _SmartPropertyGrid.AppendProperty(participantData, (int)PropertyGridField.ActualCost,
              canteditname, _Project, canteditinformation, null);
            /// Adds the material used row
            SharedUtils.SmartPropertyGridInformation(out canteditname, out canteditinformation,
              () => _Project.ActualMaterial);
            /// Adds the unit row
            var materialwithunit = _SmartPropertyGrid.AppendProperty(participantData,
              (int)PropertyGridField.ActualMaterial, canteditname, _Project, canteditinformation, null);
            // This fetches the text for the unit property. The unit is then added as a second
            // "unit" value on the same row, so one row holds both the amount and its unit. That
            // row is drawn with PropertyUnitLook and edited through the grid's registered
            // "editunit" feel.
            SharedUtils.SmartPropertyGridInformation(out canteditname, out canteditinformation,
              () => _Project.LengthMaterialUnit);
            materialwithunit.Property.AddValue("unit", _Project, canteditinformation, null);
            materialwithunit.Property.Look = new PropertyUnitLook();
            materialwithunit.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            /// Adds the volume used row
            SharedUtils.SmartPropertyGridInformation(out canteditname, out canteditinformation,
              () => _Project.ActualVolumeMaterial);
            /// Adds the unit row
            var volumewithunit = _SmartPropertyGrid.AppendProperty(participantData,
              (int)PropertyGridField.ActualVolumeMaterial, canteditname, _Project, canteditinformation, null);
            // The volume row repeats the material row's pattern, pairing the amount with
            // VolumeUnit.
            SharedUtils.SmartPropertyGridInformation(out canteditname, out canteditinformation,
              () => _Project.VolumeUnit);
            volumewithunit.Property.AddValue("unit", _Project, canteditinformation, null);
            volumewithunit.Property.Look = new PropertyUnitLook();
            volumewithunit.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
        }

        /// <summary>
        /// Applies any changes to the edited project and closes form
        /// </summary>
        private void ApplyButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            // Lookup ID 2 is taken as the completed status.
            _Project.Status = SharedLookups.StatusLookup.GetByID(2);
            // Update saves every value edited in the grid together with the new status.
            _Project.Update();
            this.Close();
        }

        /// <summary>
        /// Ignores any changes to the edited project and closes form
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // First throws if Retrieve returns no record for this ID. The stored copy goes into
            // Tag for the caller to use in place of the edited instance.
            this.Tag = Project.Retrieve(_Project.ID).First();
            this.Close();
        }

        #region Generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the form: the grid fills the top row of a one-column table, above a fixed
        /// 35-pixel strip of buttons. The strip flows right to left, so Cancel, added first, sits
        /// at the right edge.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompleteProjectForm));
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            _SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            CancelButton = new System.Windows.Forms.Button();
            ApplyButton = new System.Windows.Forms.Button();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_SmartPropertyGrid).BeginInit();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.Controls.Add(_SmartPropertyGrid, 0, 0);
            tableLayoutPanel1.Controls.Add(flowLayoutPanel1, 0, 1);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            tableLayoutPanel1.Size = new System.Drawing.Size(345, 242);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // _SmartPropertyGrid
            // 
            _SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            _SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            _SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            _SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            _SmartPropertyGrid.Location = new System.Drawing.Point(3, 3);
            _SmartPropertyGrid.Name = "_SmartPropertyGrid";
            _SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.Color.WhiteSmoke;
            _SmartPropertyGrid.PropertyValueBackColor = System.Drawing.Color.White;
            _SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            _SmartPropertyGrid.Size = new System.Drawing.Size(339, 200);
            _SmartPropertyGrid.TabIndex = 10;
            _SmartPropertyGrid.Text = "_SmartPropertyGrid";
            _SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.All;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.Controls.Add(CancelButton);
            flowLayoutPanel1.Controls.Add(ApplyButton);
            flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            flowLayoutPanel1.Location = new System.Drawing.Point(3, 209);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            flowLayoutPanel1.Size = new System.Drawing.Size(339, 30);
            flowLayoutPanel1.TabIndex = 2;
            // 
            // CancelButton
            // 
            CancelButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            CancelButton.Location = new System.Drawing.Point(270, 3);
            CancelButton.Name = "CancelButton";
            CancelButton.Size = new System.Drawing.Size(66, 23);
            CancelButton.TabIndex = 1;
            CancelButton.Text = "Cancel";
            CancelButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            CancelButton.UseVisualStyleBackColor = true;
            CancelButton.Click += CancelButton_Click;
            // 
            // ApplyButton
            // 
            ApplyButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            ApplyButton.Location = new System.Drawing.Point(206, 3);
            ApplyButton.Name = "ApplyButton";
            ApplyButton.Size = new System.Drawing.Size(58, 23);
            ApplyButton.TabIndex = 0;
            ApplyButton.Text = "Apply";
            ApplyButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            ApplyButton.UseVisualStyleBackColor = true;
            ApplyButton.Click += ApplyButton_Click;
            // 
            // CompleteProjectForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(345, 242);
            Controls.Add(tableLayoutPanel1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "CompleteProjectForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Complete Project";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_SmartPropertyGrid).EndInit();
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button ApplyButton;
        private System.Windows.Forms.Button CancelButton;
        private PropertyGrid _SmartPropertyGrid;
    }
}
