using System.Windows.Forms;
namespace VELVATEC.PavementMark.Shared.Linear.Forms
{
    partial class LinearMarkDataCollectForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel _CurrentMarksFlowLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private FlowLayoutPanel _AddNewFlowLayoutPanel;
        private Label label2;
        private Label label1;
        private System.Windows.Forms.Button _InvertOrderPerspectiveButton;
        private System.Windows.Forms.Button _TrashCan;
        private System.Windows.Forms.Timer _HasUnsavedChangesTimer;
        private System.Windows.Forms.ToolTip _ToolTip;
        private System.Windows.Forms.ContextMenuStrip _SettingsContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _EditMarkTypeDefaultsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _EditMarkTypesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _UnhideMarkTypesToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip _HideMarkTypeContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem hideMarkTypeToolStripMenuItem;
        private TableLayoutPanel tableLayoutPanel2;
        private Button _SaveButton;
        private Button _PrintButton;
        private Button _DefaultsButton;
        private Button _UsePrevMarksButton;
        private Label _MeasuredLengthLabel;
        private ComboBox _UnitsCombobox;
        private NumericUpDown _MeasuredLengthTextBox;
        private Label label3;
        private ComboBox _MarkingsComboBox;
        private Button _SetToNoneButton;
        private TabControl _TabControl;
        private TabPage _TabPageLinearMark;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private TabPage _TabPageCustomFields;
        public WeifenLuo.WinFormsUI.Docking.DockPanel _DockPanel;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LinearMarkDataCollectForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this._TrashCan = new System.Windows.Forms.Button();
            this._InvertOrderPerspectiveButton = new System.Windows.Forms.Button();
            this._CurrentMarksFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this._SetToNoneButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this._UnitsCombobox = new System.Windows.Forms.ComboBox();
            this._MeasuredLengthLabel = new System.Windows.Forms.Label();
            this._MeasuredLengthTextBox = new System.Windows.Forms.NumericUpDown();
            this._MarkingsComboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this._SaveButton = new System.Windows.Forms.Button();
            this._PrintButton = new System.Windows.Forms.Button();
            this._DefaultsButton = new System.Windows.Forms.Button();
            this._UsePrevMarksButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this._AddNewFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this._HasUnsavedChangesTimer = new System.Windows.Forms.Timer(this.components);
            this._ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this._SettingsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._EditMarkTypeDefaultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._EditMarkTypesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._UnhideMarkTypesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._HideMarkTypeContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.hideMarkTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._TabControl = new System.Windows.Forms.TabControl();
            this._TabPageLinearMark = new System.Windows.Forms.TabPage();
            this._TabPageCustomFields = new System.Windows.Forms.TabPage();
            this._DockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._MeasuredLengthTextBox)).BeginInit();
            this.tableLayoutPanel4.SuspendLayout();
            this._SettingsContextMenuStrip.SuspendLayout();
            this._HideMarkTypeContextMenuStrip.SuspendLayout();
            this._TabControl.SuspendLayout();
            this._TabPageLinearMark.SuspendLayout();
            this._TabPageCustomFields.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel4, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this._TabControl, 0, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 83F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(928, 691);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel3.ColumnCount = 3;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.tableLayoutPanel3.Controls.Add(this._TrashCan, 2, 1);
            this.tableLayoutPanel3.Controls.Add(this._InvertOrderPerspectiveButton, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this._CurrentMarksFlowLayoutPanel, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this._SetToNoneButton, 0, 1);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 170);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(928, 100);
            this.tableLayoutPanel3.TabIndex = 12;
            // 
            // _TrashCan
            // 
            this._TrashCan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._TrashCan.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TrashCan.Location = new System.Drawing.Point(838, 50);
            this._TrashCan.Margin = new System.Windows.Forms.Padding(0);
            this._TrashCan.Name = "_TrashCan";
            this._TrashCan.Size = new System.Drawing.Size(90, 50);
            this._TrashCan.TabIndex = 1;
            this._TrashCan.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._TrashCan.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._ToolTip.SetToolTip(this._TrashCan, "Deletes the linear mark from the segment, by selection/click or drag/drop.");
            this._TrashCan.UseVisualStyleBackColor = true;
            this._TrashCan.Click += new System.EventHandler(this.TrashCan_Click);
            // 
            // _InvertOrderPerspectiveButton
            // 
            this._InvertOrderPerspectiveButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._InvertOrderPerspectiveButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._InvertOrderPerspectiveButton.Location = new System.Drawing.Point(838, 0);
            this._InvertOrderPerspectiveButton.Margin = new System.Windows.Forms.Padding(0);
            this._InvertOrderPerspectiveButton.Name = "_InvertOrderPerspectiveButton";
            this._InvertOrderPerspectiveButton.Size = new System.Drawing.Size(90, 50);
            this._InvertOrderPerspectiveButton.TabIndex = 0;
            this._InvertOrderPerspectiveButton.Text = "Invert Order";
            this._InvertOrderPerspectiveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._ToolTip.SetToolTip(this._InvertOrderPerspectiveButton, "Reverses the line order and flips asymmetric mark types");
            this._InvertOrderPerspectiveButton.UseVisualStyleBackColor = true;
            this._InvertOrderPerspectiveButton.Click += new System.EventHandler(this.InvertOrderPerspectiveButton_Click);
            // 
            // _CurrentMarksFlowLayoutPanel
            // 
            this._CurrentMarksFlowLayoutPanel.AutoScroll = true;
            this._CurrentMarksFlowLayoutPanel.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this._CurrentMarksFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._CurrentMarksFlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._CurrentMarksFlowLayoutPanel.Location = new System.Drawing.Point(62, 2);
            this._CurrentMarksFlowLayoutPanel.Margin = new System.Windows.Forms.Padding(2);
            this._CurrentMarksFlowLayoutPanel.Name = "_CurrentMarksFlowLayoutPanel";
            this.tableLayoutPanel3.SetRowSpan(this._CurrentMarksFlowLayoutPanel, 2);
            this._CurrentMarksFlowLayoutPanel.Size = new System.Drawing.Size(774, 96);
            this._CurrentMarksFlowLayoutPanel.TabIndex = 10;
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Location = new System.Drawing.Point(2, 2);
            this.label2.Margin = new System.Windows.Forms.Padding(2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 46);
            this.label2.TabIndex = 11;
            this.label2.Text = "Current Marks";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._ToolTip.SetToolTip(this.label2, "Drag marks to reorder or click to select");
            // 
            // _SetToNoneButton
            // 
            this._SetToNoneButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SetToNoneButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SetToNoneButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._SetToNoneButton.Location = new System.Drawing.Point(0, 50);
            this._SetToNoneButton.Margin = new System.Windows.Forms.Padding(0);
            this._SetToNoneButton.Name = "_SetToNoneButton";
            this._SetToNoneButton.Size = new System.Drawing.Size(60, 50);
            this._SetToNoneButton.TabIndex = 13;
            this._SetToNoneButton.Text = "Set to None";
            this._ToolTip.SetToolTip(this._SetToNoneButton, "Set Segment Marking Status to None");
            this._SetToNoneButton.UseVisualStyleBackColor = true;
            this._SetToNoneButton.Click += new System.EventHandler(this._SetToNoneButton_Click);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel2.ColumnCount = 7;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this._UnitsCombobox, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this._MeasuredLengthLabel, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this._MeasuredLengthTextBox, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this._MarkingsComboBox, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.label3, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this._SaveButton, 6, 0);
            this.tableLayoutPanel2.Controls.Add(this._PrintButton, 5, 0);
            this.tableLayoutPanel2.Controls.Add(this._DefaultsButton, 4, 0);
            this.tableLayoutPanel2.Controls.Add(this._UsePrevMarksButton, 3, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(928, 87);
            this.tableLayoutPanel2.TabIndex = 11;
            // 
            // _UnitsCombobox
            // 
            this._UnitsCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._UnitsCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._UnitsCombobox.FormattingEnabled = true;
            this._UnitsCombobox.Location = new System.Drawing.Point(72, 58);
            this._UnitsCombobox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._UnitsCombobox.Name = "_UnitsCombobox";
            this._UnitsCombobox.Size = new System.Drawing.Size(89, 25);
            this._UnitsCombobox.TabIndex = 12;
            // 
            // _MeasuredLengthLabel
            // 
            this._MeasuredLengthLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._MeasuredLengthLabel.AutoSize = true;
            this.tableLayoutPanel2.SetColumnSpan(this._MeasuredLengthLabel, 2);
            this._MeasuredLengthLabel.Location = new System.Drawing.Point(0, 35);
            this._MeasuredLengthLabel.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this._MeasuredLengthLabel.Name = "_MeasuredLengthLabel";
            this._MeasuredLengthLabel.Size = new System.Drawing.Size(117, 19);
            this._MeasuredLengthLabel.TabIndex = 10;
            this._MeasuredLengthLabel.Text = "Measured Length";
            // 
            // _MeasuredLengthTextBox
            // 
            this._MeasuredLengthTextBox.Location = new System.Drawing.Point(3, 58);
            this._MeasuredLengthTextBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._MeasuredLengthTextBox.Maximum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this._MeasuredLengthTextBox.Name = "_MeasuredLengthTextBox";
            this._MeasuredLengthTextBox.Size = new System.Drawing.Size(63, 25);
            this._MeasuredLengthTextBox.TabIndex = 11;
            this._MeasuredLengthTextBox.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            // 
            // _MarkingsComboBox
            // 
            this._MarkingsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._MarkingsComboBox.FormattingEnabled = true;
            this._MarkingsComboBox.Location = new System.Drawing.Point(72, 4);
            this._MarkingsComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._MarkingsComboBox.Name = "_MarkingsComboBox";
            this._MarkingsComboBox.Size = new System.Drawing.Size(89, 25);
            this._MarkingsComboBox.TabIndex = 13;
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(22, 7);
            this.label3.Margin = new System.Windows.Forms.Padding(0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 19);
            this.label3.TabIndex = 11;
            this.label3.Text = "Status";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _SaveButton
            // 
            this._SaveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._SaveButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SaveButton.Location = new System.Drawing.Point(833, 0);
            this._SaveButton.Margin = new System.Windows.Forms.Padding(0);
            this._SaveButton.Name = "_SaveButton";
            this.tableLayoutPanel2.SetRowSpan(this._SaveButton, 3);
            this._SaveButton.Size = new System.Drawing.Size(95, 85);
            this._SaveButton.TabIndex = 1;
            this._SaveButton.Text = "Save";
            this._SaveButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._SaveButton.UseVisualStyleBackColor = true;
            this._SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // _PrintButton
            // 
            this._PrintButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._PrintButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._PrintButton.Location = new System.Drawing.Point(833, 0);
            this._PrintButton.Margin = new System.Windows.Forms.Padding(0);
            this._PrintButton.Name = "_PrintButton";
            this.tableLayoutPanel2.SetRowSpan(this._PrintButton, 3);
            this._PrintButton.Size = new System.Drawing.Size(95, 85);
            this._PrintButton.TabIndex = 1;
            this._PrintButton.Text = "Print";
            this._PrintButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._PrintButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._PrintButton.UseVisualStyleBackColor = true;
            this._PrintButton.Click += new System.EventHandler(this.PrintButton_Click);
            // 
            // _DefaultsButton
            // 
            this._DefaultsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._DefaultsButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._DefaultsButton.Location = new System.Drawing.Point(738, 0);
            this._DefaultsButton.Margin = new System.Windows.Forms.Padding(0);
            this._DefaultsButton.Name = "_DefaultsButton";
            this.tableLayoutPanel2.SetRowSpan(this._DefaultsButton, 3);
            this._DefaultsButton.Size = new System.Drawing.Size(95, 85);
            this._DefaultsButton.TabIndex = 12;
            this._DefaultsButton.Text = "Defaults";
            this._DefaultsButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._DefaultsButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._DefaultsButton.UseVisualStyleBackColor = true;
            this._DefaultsButton.Click += new System.EventHandler(this.SettingsButton_Click);
            // 
            // _UsePrevMarksButton
            // 
            this._UsePrevMarksButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._UsePrevMarksButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._UsePrevMarksButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._UsePrevMarksButton.Location = new System.Drawing.Point(643, 0);
            this._UsePrevMarksButton.Margin = new System.Windows.Forms.Padding(0);
            this._UsePrevMarksButton.Name = "_UsePrevMarksButton";
            this.tableLayoutPanel2.SetRowSpan(this._UsePrevMarksButton, 3);
            this._UsePrevMarksButton.Size = new System.Drawing.Size(95, 85);
            this._UsePrevMarksButton.TabIndex = 13;
            this._UsePrevMarksButton.Text = "Use Previous Marks";
            this._UsePrevMarksButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._ToolTip.SetToolTip(this._UsePrevMarksButton, "Adds the previous set of pavement markings to current segment");
            this._UsePrevMarksButton.UseVisualStyleBackColor = true;
            this._UsePrevMarksButton.Click += new System.EventHandler(this.UseLastMarksButton_Click);
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.AutoSize = true;
            this.tableLayoutPanel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel4.ColumnCount = 3;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.Controls.Add(this._AddNewFlowLayoutPanel, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(0, 87);
            this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(928, 83);
            this.tableLayoutPanel4.TabIndex = 13;
            // 
            // _AddNewFlowLayoutPanel
            // 
            this._AddNewFlowLayoutPanel.AutoScroll = true;
            this._AddNewFlowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._AddNewFlowLayoutPanel.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.tableLayoutPanel4.SetColumnSpan(this._AddNewFlowLayoutPanel, 2);
            this._AddNewFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._AddNewFlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._AddNewFlowLayoutPanel.Location = new System.Drawing.Point(62, 2);
            this._AddNewFlowLayoutPanel.Margin = new System.Windows.Forms.Padding(2);
            this._AddNewFlowLayoutPanel.Name = "_AddNewFlowLayoutPanel";
            this._AddNewFlowLayoutPanel.Size = new System.Drawing.Size(864, 79);
            this._AddNewFlowLayoutPanel.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(2, 2);
            this.label1.Margin = new System.Windows.Forms.Padding(2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 79);
            this.label1.TabIndex = 1;
            this.label1.Text = "Add New Mark";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this._ToolTip.SetToolTip(this.label1, "Drag mark types to reorder or click to add to segment");
            // 
            // _HasUnsavedChangesTimer
            // 
            this._HasUnsavedChangesTimer.Interval = 750;
            this._HasUnsavedChangesTimer.Tick += new System.EventHandler(this.HasUnsavedChangesTimer_Tick);
            // 
            // _SettingsContextMenuStrip
            // 
            this._SettingsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._EditMarkTypeDefaultsToolStripMenuItem,
            this._EditMarkTypesToolStripMenuItem,
            this._UnhideMarkTypesToolStripMenuItem});
            this._SettingsContextMenuStrip.Name = "_SettingsContextMenuStrip";
            this._SettingsContextMenuStrip.Size = new System.Drawing.Size(192, 70);
            // 
            // _EditMarkTypeDefaultsToolStripMenuItem
            // 
            this._EditMarkTypeDefaultsToolStripMenuItem.Name = "_EditMarkTypeDefaultsToolStripMenuItem";
            this._EditMarkTypeDefaultsToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this._EditMarkTypeDefaultsToolStripMenuItem.Text = "Edit Defaults";
            this._EditMarkTypeDefaultsToolStripMenuItem.Click += new System.EventHandler(this.EditMarkTypeDefaultsToolStripMenuItem_Click);
            // 
            // _EditMarkTypesToolStripMenuItem
            // 
            this._EditMarkTypesToolStripMenuItem.Name = "_EditMarkTypesToolStripMenuItem";
            this._EditMarkTypesToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this._EditMarkTypesToolStripMenuItem.Text = "Edit Linear Mark Types";
            this._EditMarkTypesToolStripMenuItem.Click += new System.EventHandler(this.EditMarkTypesToolStripMenuItem_Click);
            // 
            // _UnhideMarkTypesToolStripMenuItem
            // 
            this._UnhideMarkTypesToolStripMenuItem.Name = "_UnhideMarkTypesToolStripMenuItem";
            this._UnhideMarkTypesToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this._UnhideMarkTypesToolStripMenuItem.Text = "Unhide Mark Types";
            // 
            // _HideMarkTypeContextMenuStrip
            // 
            this._HideMarkTypeContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hideMarkTypeToolStripMenuItem});
            this._HideMarkTypeContextMenuStrip.Name = "_HideMarkTypeContextMenuStrip";
            this._HideMarkTypeContextMenuStrip.Size = new System.Drawing.Size(157, 26);
            // 
            // hideMarkTypeToolStripMenuItem
            // 
            this.hideMarkTypeToolStripMenuItem.Name = "hideMarkTypeToolStripMenuItem";
            this.hideMarkTypeToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.hideMarkTypeToolStripMenuItem.Text = "Hide Mark Type";
            this.hideMarkTypeToolStripMenuItem.Click += new System.EventHandler(this.HideMarkTypeToolStripMenuItem_Click);
            // 
            // _TabControl
            // 
            this._TabControl.Controls.Add(this._TabPageLinearMark);
            this._TabControl.Controls.Add(this._TabPageCustomFields);
            this._TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TabControl.Location = new System.Drawing.Point(3, 273);
            this._TabControl.Name = "_TabControl";
            this._TabControl.SelectedIndex = 0;
            this._TabControl.Size = new System.Drawing.Size(922, 415);
            this._TabControl.TabIndex = 15;
            // 
            // _TabPageLinearMark
            // 
            this._TabPageLinearMark.Controls.Add(this._SmartPropertyGrid);
            this._TabPageLinearMark.Location = new System.Drawing.Point(4, 26);
            this._TabPageLinearMark.Name = "_TabPageLinearMark";
            this._TabPageLinearMark.Padding = new System.Windows.Forms.Padding(3);
            this._TabPageLinearMark.Size = new System.Drawing.Size(914, 385);
            this._TabPageLinearMark.TabIndex = 0;
            this._TabPageLinearMark.Text = "Linear Mark";
            this._TabPageLinearMark.UseVisualStyleBackColor = true;
            // 
            // _TabPageCustomFields
            // 
            this._TabPageCustomFields.Controls.Add(this._DockPanel);
            this._TabPageCustomFields.Location = new System.Drawing.Point(4, 26);
            this._TabPageCustomFields.Margin = new System.Windows.Forms.Padding(0);
            this._TabPageCustomFields.Name = "_TabPageCustomFields";
            this._TabPageCustomFields.Size = new System.Drawing.Size(914, 385);
            this._TabPageCustomFields.TabIndex = 1;
            this._TabPageCustomFields.Text = "Custom Fields";
            this._TabPageCustomFields.UseVisualStyleBackColor = true;
            // 
            // _DockPanel
            // 
            this._DockPanel.AllowEndUserDocking = false;
            this._DockPanel.AllowEndUserNestedDocking = false;
            this._DockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DockPanel.DockLeftPortion = 0.45;
            this._DockPanel.DockRightPortion = 0.45;
            this._DockPanel.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingSdi;
            this._DockPanel.Location = new System.Drawing.Point(0, 0);
            this._DockPanel.Margin = new System.Windows.Forms.Padding(0);
            this._DockPanel.Name = "_DockPanel";
            this._DockPanel.Size = new System.Drawing.Size(914, 385);
            this._DockPanel.TabIndex = 15;
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 3);
            this._SmartPropertyGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.Color.WhiteSmoke;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.Color.White;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(908, 379);
            this._SmartPropertyGrid.TabIndex = 9;
            this._SmartPropertyGrid.Text = "_SmartPropertyGrid";
            this._ToolTip.SetToolTip(this._SmartPropertyGrid, "Adds the previous set of pavement markings to current segment");
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ProperyValueCell;
            // 
            // LinearMarkDataCollectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(928, 691);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "LinearMarkDataCollectForm";
            this.Text = "Linear Marks";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._MeasuredLengthTextBox)).EndInit();
            this.tableLayoutPanel4.ResumeLayout(false);
            this._SettingsContextMenuStrip.ResumeLayout(false);
            this._HideMarkTypeContextMenuStrip.ResumeLayout(false);
            this._TabControl.ResumeLayout(false);
            this._TabPageLinearMark.ResumeLayout(false);
            this._TabPageCustomFields.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
