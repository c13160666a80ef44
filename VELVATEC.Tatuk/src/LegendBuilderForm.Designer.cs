namespace VELVATEC.Tatuk
{
    partial class LegendBuilderForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._MainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._ApplyButton = new System.Windows.Forms.Button();
            this._CancelButton = new System.Windows.Forms.Button();
            this._FieldsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._DividerPanel1 = new System.Windows.Forms.Panel();
            this._LabelField = new System.Windows.Forms.Label();
            this._FieldComboBox = new System.Windows.Forms.ComboBox();
            this._ValuesTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._UniqueValuesRadioButton = new System.Windows.Forms.RadioButton();
            this._RangeValuesRadioButton = new System.Windows.Forms.RadioButton();
            this._UniqueValuesPanel = new System.Windows.Forms.Panel();
            this._UniqueValuesTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._LabelOtherValue = new System.Windows.Forms.Label();
            this._UniqueValuesListBox = new System.Windows.Forms.ListBox();
            this._UniqueValuesContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._SelectAllUniqueValuesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._OtherUniqueValueTextBox = new System.Windows.Forms.TextBox();
            this._AddValuesButton = new System.Windows.Forms.Button();
            this._RangeValuesPanel = new System.Windows.Forms.Panel();
            this._RangeValuesTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._AutoAddRangesUpDown = new System.Windows.Forms.NumericUpDown();
            this._RangeMaxValTextBox = new System.Windows.Forms.TextBox();
            this._LabelMaxValue = new System.Windows.Forms.Label();
            this._RangeMinValTextBox = new System.Windows.Forms.TextBox();
            this._LabelMinVal = new System.Windows.Forms.Label();
            this._AutoAddRangesButton = new System.Windows.Forms.Button();
            this._ProgressSpinner = new DALRINOR.WinForms.Controls.ProgressSpinnerControl(this.components);
            this._DividerPanel3 = new System.Windows.Forms.Panel();
            this._DividerPanel2 = new System.Windows.Forms.Panel();
            this._LegendItems = new LegendManagerUI();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this._MainTableLayoutPanel.SuspendLayout();
            this._FieldsTableLayoutPanel.SuspendLayout();
            this._ValuesTableLayoutPanel.SuspendLayout();
            this._UniqueValuesPanel.SuspendLayout();
            this._UniqueValuesTableLayoutPanel.SuspendLayout();
            this._UniqueValuesContextMenuStrip.SuspendLayout();
            this._RangeValuesPanel.SuspendLayout();
            this._RangeValuesTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._AutoAddRangesUpDown)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // _MainTableLayoutPanel
            // 
            this._MainTableLayoutPanel.AutoSize = true;
            this._MainTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._MainTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._MainTableLayoutPanel.ColumnCount = 3;
            this._MainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._MainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._MainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._MainTableLayoutPanel.Controls.Add(this._ApplyButton, 1, 5);
            this._MainTableLayoutPanel.Controls.Add(this._CancelButton, 2, 5);
            this._MainTableLayoutPanel.Controls.Add(this._FieldsTableLayoutPanel, 0, 0);
            this._MainTableLayoutPanel.Controls.Add(this._ProgressSpinner, 0, 5);
            this._MainTableLayoutPanel.Controls.Add(this._DividerPanel3, 0, 4);
            this._MainTableLayoutPanel.Controls.Add(this._DividerPanel2, 0, 2);
            this._MainTableLayoutPanel.Controls.Add(this._LegendItems, 0, 3);
            this._MainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._MainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._MainTableLayoutPanel.Name = "_MainTableLayoutPanel";
            this._MainTableLayoutPanel.RowCount = 6;
            this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._MainTableLayoutPanel.Size = new System.Drawing.Size(602, 614);
            this._MainTableLayoutPanel.TabIndex = 0;
            // 
            // _ApplyButton
            // 
            this._ApplyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._ApplyButton.AutoSize = true;
            this._ApplyButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ApplyButton.Location = new System.Drawing.Point(448, 584);
            this._ApplyButton.Name = "_ApplyButton";
            this._ApplyButton.Padding = new System.Windows.Forms.Padding(5, 2, 5, 2);
            this._ApplyButton.Size = new System.Drawing.Size(69, 27);
            this._ApplyButton.TabIndex = 11;
            this._ApplyButton.Text = "&Apply";
            this._ApplyButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._ApplyButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._ApplyButton.UseVisualStyleBackColor = true;
            this._ApplyButton.Click += new System.EventHandler(this._ApplyButton_Click);
            // 
            // _CancelButton
            // 
            this._CancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._CancelButton.AutoSize = true;
            this._CancelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._CancelButton.Location = new System.Drawing.Point(523, 584);
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.Padding = new System.Windows.Forms.Padding(5, 2, 5, 2);
            this._CancelButton.Size = new System.Drawing.Size(76, 27);
            this._CancelButton.TabIndex = 10;
            this._CancelButton.Text = "&Cancel";
            this._CancelButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._CancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._CancelButton.UseVisualStyleBackColor = true;
            this._CancelButton.Click += new System.EventHandler(this._CancelButton_Click);
            // 
            // _FieldsTableLayoutPanel
            // 
            this._FieldsTableLayoutPanel.AutoSize = true;
            this._FieldsTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._FieldsTableLayoutPanel.ColumnCount = 2;
            this._MainTableLayoutPanel.SetColumnSpan(this._FieldsTableLayoutPanel, 3);
            this._FieldsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._FieldsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._FieldsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._FieldsTableLayoutPanel.Controls.Add(this._DividerPanel1, 0, 1);
            this._FieldsTableLayoutPanel.Controls.Add(this._LabelField, 0, 0);
            this._FieldsTableLayoutPanel.Controls.Add(this._FieldComboBox, 1, 0);
            this._FieldsTableLayoutPanel.Controls.Add(this._ValuesTableLayoutPanel, 0, 2);
            this._FieldsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._FieldsTableLayoutPanel.Location = new System.Drawing.Point(3, 3);
            this._FieldsTableLayoutPanel.Name = "_FieldsTableLayoutPanel";
            this._FieldsTableLayoutPanel.RowCount = 3;
            this._FieldsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._FieldsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._FieldsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._FieldsTableLayoutPanel.Size = new System.Drawing.Size(596, 263);
            this._FieldsTableLayoutPanel.TabIndex = 0;
            // 
            // _DividerPanel1
            // 
            this._DividerPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._DividerPanel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._FieldsTableLayoutPanel.SetColumnSpan(this._DividerPanel1, 2);
            this._DividerPanel1.Location = new System.Drawing.Point(3, 37);
            this._DividerPanel1.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this._DividerPanel1.Name = "_DividerPanel1";
            this._DividerPanel1.Size = new System.Drawing.Size(636, 4);
            this._DividerPanel1.TabIndex = 25;
            // 
            // _LabelField
            // 
            this._LabelField.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._LabelField.AutoSize = true;
            this._LabelField.Location = new System.Drawing.Point(3, 7);
            this._LabelField.Name = "_LabelField";
            this._LabelField.Size = new System.Drawing.Size(71, 13);
            this._LabelField.TabIndex = 0;
            this._LabelField.Text = "Legend Field:";
            // 
            // _FieldComboBox
            // 
            this._FieldComboBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._FieldComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._FieldComboBox.FormattingEnabled = true;
            this._FieldComboBox.Location = new System.Drawing.Point(80, 3);
            this._FieldComboBox.Name = "_FieldComboBox";
            this._FieldComboBox.Size = new System.Drawing.Size(247, 21);
            this._FieldComboBox.TabIndex = 0;
            this._FieldComboBox.SelectedIndexChanged += new System.EventHandler(this._FieldComboBox_SelectedIndexChanged);
            // 
            // _ValuesTableLayoutPanel
            // 
            this._ValuesTableLayoutPanel.AutoSize = true;
            this._ValuesTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._ValuesTableLayoutPanel.ColumnCount = 2;
            this._FieldsTableLayoutPanel.SetColumnSpan(this._ValuesTableLayoutPanel, 2);
            this._ValuesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._ValuesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._ValuesTableLayoutPanel.Controls.Add(this._UniqueValuesRadioButton, 0, 0);
            this._ValuesTableLayoutPanel.Controls.Add(this._RangeValuesRadioButton, 1, 0);
            this._ValuesTableLayoutPanel.Controls.Add(this._UniqueValuesPanel, 0, 1);
            this._ValuesTableLayoutPanel.Controls.Add(this._AddValuesButton, 0, 2);
            this._ValuesTableLayoutPanel.Controls.Add(this._RangeValuesPanel, 1, 1);
            this._ValuesTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ValuesTableLayoutPanel.Location = new System.Drawing.Point(0, 44);
            this._ValuesTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._ValuesTableLayoutPanel.Name = "_ValuesTableLayoutPanel";
            this._ValuesTableLayoutPanel.RowCount = 3;
            this._ValuesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ValuesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._ValuesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ValuesTableLayoutPanel.Size = new System.Drawing.Size(642, 219);
            this._ValuesTableLayoutPanel.TabIndex = 28;
            // 
            // _UniqueValuesRadioButton
            // 
            this._UniqueValuesRadioButton.AutoSize = true;
            this._UniqueValuesRadioButton.Checked = true;
            this._UniqueValuesRadioButton.Location = new System.Drawing.Point(3, 3);
            this._UniqueValuesRadioButton.Name = "_UniqueValuesRadioButton";
            this._UniqueValuesRadioButton.Size = new System.Drawing.Size(97, 17);
            this._UniqueValuesRadioButton.TabIndex = 1;
            this._UniqueValuesRadioButton.TabStop = true;
            this._UniqueValuesRadioButton.Text = "Unique Values:";
            this._UniqueValuesRadioButton.UseVisualStyleBackColor = true;
            this._UniqueValuesRadioButton.CheckedChanged += new System.EventHandler(this._ValuesModeRadioButtons_CheckedChanged);
            // 
            // _RangeValuesRadioButton
            // 
            this._RangeValuesRadioButton.AutoSize = true;
            this._RangeValuesRadioButton.Enabled = false;
            this._RangeValuesRadioButton.Location = new System.Drawing.Point(324, 3);
            this._RangeValuesRadioButton.Name = "_RangeValuesRadioButton";
            this._RangeValuesRadioButton.Size = new System.Drawing.Size(95, 17);
            this._RangeValuesRadioButton.TabIndex = 4;
            this._RangeValuesRadioButton.Text = "Range Values:";
            this._RangeValuesRadioButton.UseVisualStyleBackColor = true;
            this._RangeValuesRadioButton.CheckedChanged += new System.EventHandler(this._ValuesModeRadioButtons_CheckedChanged);
            // 
            // _UniqueValuesPanel
            // 
            this._UniqueValuesPanel.AutoSize = true;
            this._UniqueValuesPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._UniqueValuesPanel.Controls.Add(this._UniqueValuesTableLayoutPanel);
            this._UniqueValuesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._UniqueValuesPanel.Location = new System.Drawing.Point(3, 26);
            this._UniqueValuesPanel.Name = "_UniqueValuesPanel";
            this._UniqueValuesPanel.Size = new System.Drawing.Size(315, 155);
            this._UniqueValuesPanel.TabIndex = 27;
            // 
            // _UniqueValuesTableLayoutPanel
            // 
            this._UniqueValuesTableLayoutPanel.AutoSize = true;
            this._UniqueValuesTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._UniqueValuesTableLayoutPanel.ColumnCount = 2;
            this._UniqueValuesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._UniqueValuesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._UniqueValuesTableLayoutPanel.Controls.Add(this._LabelOtherValue, 0, 1);
            this._UniqueValuesTableLayoutPanel.Controls.Add(this._UniqueValuesListBox, 0, 0);
            this._UniqueValuesTableLayoutPanel.Controls.Add(this._OtherUniqueValueTextBox, 1, 1);
            this._UniqueValuesTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._UniqueValuesTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._UniqueValuesTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._UniqueValuesTableLayoutPanel.Name = "_UniqueValuesTableLayoutPanel";
            this._UniqueValuesTableLayoutPanel.RowCount = 2;
            this._UniqueValuesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._UniqueValuesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._UniqueValuesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._UniqueValuesTableLayoutPanel.Size = new System.Drawing.Size(313, 153);
            this._UniqueValuesTableLayoutPanel.TabIndex = 26;
            // 
            // _LabelOtherValue
            // 
            this._LabelOtherValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._LabelOtherValue.AutoSize = true;
            this._LabelOtherValue.Location = new System.Drawing.Point(138, 130);
            this._LabelOtherValue.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this._LabelOtherValue.Name = "_LabelOtherValue";
            this._LabelOtherValue.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this._LabelOtherValue.Size = new System.Drawing.Size(66, 16);
            this._LabelOtherValue.TabIndex = 24;
            this._LabelOtherValue.Text = "Other Value:";
            // 
            // _UniqueValuesListBox
            // 
            this._UniqueValuesTableLayoutPanel.SetColumnSpan(this._UniqueValuesListBox, 2);
            this._UniqueValuesListBox.ContextMenuStrip = this._UniqueValuesContextMenuStrip;
            this._UniqueValuesListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._UniqueValuesListBox.FormattingEnabled = true;
            this._UniqueValuesListBox.Location = new System.Drawing.Point(3, 3);
            this._UniqueValuesListBox.Name = "_UniqueValuesListBox";
            this._UniqueValuesListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this._UniqueValuesListBox.Size = new System.Drawing.Size(307, 121);
            this._UniqueValuesListBox.TabIndex = 2;
            this._UniqueValuesListBox.DoubleClick += new System.EventHandler(this._AddValues_Click);
            this._UniqueValuesListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this._UniqueValuesListBox_KeyDown);
            // 
            // _UniqueValuesContextMenuStrip
            // 
            this._UniqueValuesContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._SelectAllUniqueValuesMenuItem});
            this._UniqueValuesContextMenuStrip.Name = "_UniqueValuesContextMenuStrip";
            this._UniqueValuesContextMenuStrip.Size = new System.Drawing.Size(123, 26);
            // 
            // _SelectAllUniqueValuesMenuItem
            // 
            this._SelectAllUniqueValuesMenuItem.Name = "_SelectAllUniqueValuesMenuItem";
            this._SelectAllUniqueValuesMenuItem.Size = new System.Drawing.Size(122, 22);
            this._SelectAllUniqueValuesMenuItem.Text = "Select All";
            this._SelectAllUniqueValuesMenuItem.Click += new System.EventHandler(this._SelectAllUniqueValuesMenuItem_Click);
            // 
            // _OtherUniqueValueTextBox
            // 
            this._OtherUniqueValueTextBox.Location = new System.Drawing.Point(210, 130);
            this._OtherUniqueValueTextBox.Name = "_OtherUniqueValueTextBox";
            this._OtherUniqueValueTextBox.Size = new System.Drawing.Size(100, 20);
            this._OtherUniqueValueTextBox.TabIndex = 3;
            // 
            // _AddValuesButton
            // 
            this._AddValuesButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._AddValuesButton.AutoSize = true;
            this._AddValuesButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._AddValuesButton.Location = new System.Drawing.Point(3, 187);
            this._AddValuesButton.Name = "_AddValuesButton";
            this._AddValuesButton.Padding = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this._AddValuesButton.Size = new System.Drawing.Size(96, 29);
            this._AddValuesButton.TabIndex = 7;
            this._AddValuesButton.Text = "Add &Item(s)";
            this._AddValuesButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._AddValuesButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._AddValuesButton.UseVisualStyleBackColor = true;
            this._AddValuesButton.Click += new System.EventHandler(this._AddValues_Click);
            // 
            // _RangeValuesPanel
            // 
            this._RangeValuesPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._RangeValuesPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._RangeValuesPanel.Controls.Add(this._RangeValuesTableLayoutPanel);
            this._RangeValuesPanel.Location = new System.Drawing.Point(324, 26);
            this._RangeValuesPanel.Name = "_RangeValuesPanel";
            this._RangeValuesPanel.Size = new System.Drawing.Size(188, 134);
            this._RangeValuesPanel.TabIndex = 28;
            // 
            // _RangeValuesTableLayoutPanel
            // 
            this._RangeValuesTableLayoutPanel.AutoSize = true;
            this._RangeValuesTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._RangeValuesTableLayoutPanel.ColumnCount = 2;
            this._RangeValuesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._RangeValuesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 53F));
            this._RangeValuesTableLayoutPanel.Controls.Add(this._AutoAddRangesUpDown, 1, 0);
            this._RangeValuesTableLayoutPanel.Controls.Add(this._RangeMaxValTextBox, 0, 5);
            this._RangeValuesTableLayoutPanel.Controls.Add(this._LabelMaxValue, 0, 4);
            this._RangeValuesTableLayoutPanel.Controls.Add(this._RangeMinValTextBox, 0, 3);
            this._RangeValuesTableLayoutPanel.Controls.Add(this._LabelMinVal, 0, 2);
            this._RangeValuesTableLayoutPanel.Controls.Add(this._AutoAddRangesButton, 0, 0);
            this._RangeValuesTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RangeValuesTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RangeValuesTableLayoutPanel.Margin = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this._RangeValuesTableLayoutPanel.Name = "_RangeValuesTableLayoutPanel";
            this._RangeValuesTableLayoutPanel.RowCount = 6;
            this._RangeValuesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RangeValuesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._RangeValuesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RangeValuesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RangeValuesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RangeValuesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RangeValuesTableLayoutPanel.Size = new System.Drawing.Size(186, 132);
            this._RangeValuesTableLayoutPanel.TabIndex = 23;
            // 
            // _AutoAddRangesUpDown
            // 
            this._AutoAddRangesUpDown.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._AutoAddRangesUpDown.Location = new System.Drawing.Point(136, 7);
            this._AutoAddRangesUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this._AutoAddRangesUpDown.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this._AutoAddRangesUpDown.Name = "_AutoAddRangesUpDown";
            this._AutoAddRangesUpDown.Size = new System.Drawing.Size(36, 20);
            this._AutoAddRangesUpDown.TabIndex = 9;
            this._AutoAddRangesUpDown.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // _RangeMaxValTextBox
            // 
            this._RangeMaxValTextBox.Location = new System.Drawing.Point(3, 109);
            this._RangeMaxValTextBox.MaxLength = 10;
            this._RangeMaxValTextBox.Name = "_RangeMaxValTextBox";
            this._RangeMaxValTextBox.Size = new System.Drawing.Size(100, 20);
            this._RangeMaxValTextBox.TabIndex = 6;
            this._RangeMaxValTextBox.Enter += new System.EventHandler(this._RangeValueTextBox_Enter);
            this._RangeMaxValTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this._RangeMaxValTextBox_KeyDown);
            this._RangeMaxValTextBox.Validating += new System.ComponentModel.CancelEventHandler(this._RangeValueTextBox_Validating);
            // 
            // _LabelMaxValue
            // 
            this._LabelMaxValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._LabelMaxValue.AutoSize = true;
            this._LabelMaxValue.Location = new System.Drawing.Point(3, 93);
            this._LabelMaxValue.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._LabelMaxValue.Name = "_LabelMaxValue";
            this._LabelMaxValue.Size = new System.Drawing.Size(84, 13);
            this._LabelMaxValue.TabIndex = 2;
            this._LabelMaxValue.Text = "Maximum Value:";
            // 
            // _RangeMinValTextBox
            // 
            this._RangeMinValTextBox.Location = new System.Drawing.Point(3, 67);
            this._RangeMinValTextBox.MaxLength = 10;
            this._RangeMinValTextBox.Name = "_RangeMinValTextBox";
            this._RangeMinValTextBox.Size = new System.Drawing.Size(100, 20);
            this._RangeMinValTextBox.TabIndex = 5;
            this._RangeMinValTextBox.Enter += new System.EventHandler(this._RangeValueTextBox_Enter);
            this._RangeMinValTextBox.Validating += new System.ComponentModel.CancelEventHandler(this._RangeValueTextBox_Validating);
            // 
            // _LabelMinVal
            // 
            this._LabelMinVal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._LabelMinVal.AutoSize = true;
            this._LabelMinVal.Location = new System.Drawing.Point(3, 51);
            this._LabelMinVal.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._LabelMinVal.Name = "_LabelMinVal";
            this._LabelMinVal.Size = new System.Drawing.Size(81, 13);
            this._LabelMinVal.TabIndex = 0;
            this._LabelMinVal.Text = "Minimum Value:";
            // 
            // _AutoAddRangesButton
            // 
            this._AutoAddRangesButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._AutoAddRangesButton.AutoSize = true;
            this._AutoAddRangesButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._AutoAddRangesButton.Location = new System.Drawing.Point(3, 3);
            this._AutoAddRangesButton.Name = "_AutoAddRangesButton";
            this._AutoAddRangesButton.Padding = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this._AutoAddRangesButton.Size = new System.Drawing.Size(127, 29);
            this._AutoAddRangesButton.TabIndex = 8;
            this._AutoAddRangesButton.Text = "Auto Add Ranges";
            this._AutoAddRangesButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._AutoAddRangesButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._AutoAddRangesButton.UseVisualStyleBackColor = true;
            this._AutoAddRangesButton.Click += new System.EventHandler(this._AutoAddRangesButton_Click);
            // 
            // _ProgressSpinner
            // 
            this._ProgressSpinner.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._ProgressSpinner.AnimationSpeed = ((short)(25));
            this._ProgressSpinner.BackColor = System.Drawing.Color.Transparent;
            this._ProgressSpinner.CirclesColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(149)))), ((int)(((byte)(237)))));
            this._ProgressSpinner.Font = new System.Drawing.Font("Segoe UI", 10F);
            this._ProgressSpinner.Location = new System.Drawing.Point(3, 584);
            this._ProgressSpinner.Name = "_ProgressSpinner";
            this._ProgressSpinner.Size = new System.Drawing.Size(439, 27);
            this._ProgressSpinner.TabIndex = 23;
            this._ProgressSpinner.Text = "Loading...";
            // 
            // _DividerPanel3
            // 
            this._DividerPanel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._DividerPanel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._MainTableLayoutPanel.SetColumnSpan(this._DividerPanel3, 3);
            this._DividerPanel3.Location = new System.Drawing.Point(1, 576);
            this._DividerPanel3.Margin = new System.Windows.Forms.Padding(1);
            this._DividerPanel3.Name = "_DividerPanel3";
            this._DividerPanel3.Size = new System.Drawing.Size(600, 4);
            this._DividerPanel3.TabIndex = 24;
            // 
            // _DividerPanel2
            // 
            this._DividerPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._DividerPanel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._MainTableLayoutPanel.SetColumnSpan(this._DividerPanel2, 3);
            this._DividerPanel2.Location = new System.Drawing.Point(1, 270);
            this._DividerPanel2.Margin = new System.Windows.Forms.Padding(1);
            this._DividerPanel2.Name = "_DividerPanel2";
            this._DividerPanel2.Size = new System.Drawing.Size(600, 4);
            this._DividerPanel2.TabIndex = 25;
            // 
            // _LegendItems
            // 
            this._LegendItems.AutoSize = true;
            this._LegendItems.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._MainTableLayoutPanel.SetColumnSpan(this._LegendItems, 3);
            this._LegendItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LegendItems.Location = new System.Drawing.Point(3, 278);
            this._LegendItems.Name = "_LegendItems";
            this._LegendItems.Size = new System.Drawing.Size(596, 294);
            this._LegendItems.TabIndex = 26;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(200, 100);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tableLayoutPanel1.SetColumnSpan(this.panel2, 4);
            this.panel2.Location = new System.Drawing.Point(3, 51);
            this.panel2.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(194, 4);
            this.panel2.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 17);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 13);
            this.label2.TabIndex = 24;
            this.label2.Text = "Items:";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 4;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.panel3, 0, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(200, 100);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tableLayoutPanel2.SetColumnSpan(this.panel3, 4);
            this.panel3.Location = new System.Drawing.Point(3, 51);
            this.panel3.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(194, 4);
            this.panel3.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 17);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 13);
            this.label3.TabIndex = 24;
            this.label3.Text = "Items:";
            // 
            // LegendBuilderForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(602, 614);
            this.Controls.Add(this._MainTableLayoutPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(460, 460);
            this.Name = "LegendBuilderForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Legend Builder";
            this.Load += new System.EventHandler(this.LegendBuilderForm_Load);
            this.Shown += new System.EventHandler(this.LegendBuilderForm_Shown);
            this._MainTableLayoutPanel.ResumeLayout(false);
            this._MainTableLayoutPanel.PerformLayout();
            this._FieldsTableLayoutPanel.ResumeLayout(false);
            this._FieldsTableLayoutPanel.PerformLayout();
            this._ValuesTableLayoutPanel.ResumeLayout(false);
            this._ValuesTableLayoutPanel.PerformLayout();
            this._UniqueValuesPanel.ResumeLayout(false);
            this._UniqueValuesPanel.PerformLayout();
            this._UniqueValuesTableLayoutPanel.ResumeLayout(false);
            this._UniqueValuesTableLayoutPanel.PerformLayout();
            this._UniqueValuesContextMenuStrip.ResumeLayout(false);
            this._RangeValuesPanel.ResumeLayout(false);
            this._RangeValuesPanel.PerformLayout();
            this._RangeValuesTableLayoutPanel.ResumeLayout(false);
            this._RangeValuesTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._AutoAddRangesUpDown)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _MainTableLayoutPanel;
        private System.Windows.Forms.Button _ApplyButton;
        private System.Windows.Forms.Button _CancelButton;
        private System.Windows.Forms.TableLayoutPanel _FieldsTableLayoutPanel;
        private System.Windows.Forms.Label _LabelField;
        private System.Windows.Forms.RadioButton _UniqueValuesRadioButton;
        private System.Windows.Forms.RadioButton _RangeValuesRadioButton;
        private System.Windows.Forms.ComboBox _FieldComboBox;
        private System.Windows.Forms.ListBox _UniqueValuesListBox;
        private System.Windows.Forms.TableLayoutPanel _RangeValuesTableLayoutPanel;
        private System.Windows.Forms.TextBox _RangeMaxValTextBox;
        private System.Windows.Forms.Label _LabelMinVal;
        private System.Windows.Forms.Label _LabelMaxValue;
        private System.Windows.Forms.TextBox _RangeMinValTextBox;
        private DALRINOR.WinForms.Controls.ProgressSpinnerControl _ProgressSpinner;
        private System.Windows.Forms.Panel _DividerPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label _LabelOtherValue;
        private System.Windows.Forms.TextBox _OtherUniqueValueTextBox;
        private System.Windows.Forms.Button _AddValuesButton;
        private System.Windows.Forms.TableLayoutPanel _UniqueValuesTableLayoutPanel;
        private System.Windows.Forms.Panel _UniqueValuesPanel;
        private System.Windows.Forms.TableLayoutPanel _ValuesTableLayoutPanel;
        private System.Windows.Forms.Panel _RangeValuesPanel;
        private System.Windows.Forms.Panel _DividerPanel3;
        private System.Windows.Forms.Panel _DividerPanel2;
        private LegendManagerUI _LegendItems;
        private System.Windows.Forms.Button _AutoAddRangesButton;
        private System.Windows.Forms.NumericUpDown _AutoAddRangesUpDown;
        private System.Windows.Forms.ContextMenuStrip _UniqueValuesContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _SelectAllUniqueValuesMenuItem;
    }
}
