namespace VELVATEC.Roadsoft.LDC.Road
{
    partial class RoadRatingForm
    {
        /// <summary>
        /// Method required for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._RatingButton1 = new System.Windows.Forms.RadioButton();
            this._RatingButton2 = new System.Windows.Forms.RadioButton();
            this._RatingButton3 = new System.Windows.Forms.RadioButton();
            this._RatingButton4 = new System.Windows.Forms.RadioButton();
            this._RatingButton5 = new System.Windows.Forms.RadioButton();
            this._RatingButton6 = new System.Windows.Forms.RadioButton();
            this._RatingButton7 = new System.Windows.Forms.RadioButton();
            this._RatingButton8 = new System.Windows.Forms.RadioButton();
            this._RatingButton9 = new System.Windows.Forms.RadioButton();
            this._RatingButton10 = new System.Windows.Forms.RadioButton();
            this._SurfaceTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._NextSurfaceTypeButton = new System.Windows.Forms.Button();
            this._PreviousSurfaceTypeButton = new System.Windows.Forms.Button();
            this._SurfaceTypeComboBox = new System.Windows.Forms.ComboBox();
            this._SurfaceTypeLabel = new System.Windows.Forms.Label();
            this._SurfaceRatingLabel = new System.Windows.Forms.Label();
            this._NumberOfLanesLabel = new System.Windows.Forms.Label();
            this._TreatmentComboBox = new System.Windows.Forms.ComboBox();
            this._BaseConditionLabel = new System.Windows.Forms.Label();
            this._BaseTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._BaseButton10 = new System.Windows.Forms.RadioButton();
            this._BaseButton8 = new System.Windows.Forms.RadioButton();
            this._BaseButton6 = new System.Windows.Forms.RadioButton();
            this._BaseButton4 = new System.Windows.Forms.RadioButton();
            this._BaseButton2 = new System.Windows.Forms.RadioButton();
            this._BaseButton0 = new System.Windows.Forms.RadioButton();
            this._DrainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._DrainButton10 = new System.Windows.Forms.RadioButton();
            this._DrainButton8 = new System.Windows.Forms.RadioButton();
            this._DrainButton6 = new System.Windows.Forms.RadioButton();
            this._DrainButton4 = new System.Windows.Forms.RadioButton();
            this._DrainButton2 = new System.Windows.Forms.RadioButton();
            this._DrainButton0 = new System.Windows.Forms.RadioButton();
            this._DrainConditionLabel = new System.Windows.Forms.Label();
            this._RideTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._RideButton10 = new System.Windows.Forms.RadioButton();
            this._RideButton8 = new System.Windows.Forms.RadioButton();
            this._RideButton6 = new System.Windows.Forms.RadioButton();
            this._RideButton4 = new System.Windows.Forms.RadioButton();
            this._RideButton2 = new System.Windows.Forms.RadioButton();
            this._RideButton0 = new System.Windows.Forms.RadioButton();
            this._TreatmentCheckBox = new System.Windows.Forms.CheckBox();
            this._PASERButtonTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._SaveButton = new System.Windows.Forms.Button();
            this._ClearButton = new System.Windows.Forms.Button();
            this._MainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._PaserQRCommentsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._PreviousPaserQRRatingLabel = new System.Windows.Forms.Label();
            this._CommentsLabel = new System.Windows.Forms.Label();
            this._CommentsTextBox = new System.Windows.Forms.TextBox();
            this._SurfaceSubtypeTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._LanesTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._UpButton = new System.Windows.Forms.Button();
            this._DownButton = new System.Windows.Forms.Button();
            this._NumberOfLanesTextBox = new System.Windows.Forms.TextBox();
            this._PASERRatingTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._TreatmentTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._RideConditionLabel = new System.Windows.Forms.Label();
            this._IBRRatingTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._IBRWidthTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._IBRWidthButtonGood = new System.Windows.Forms.RadioButton();
            this._IBRWidthButtonFair = new System.Windows.Forms.RadioButton();
            this._IBRWidthButtonPoor = new System.Windows.Forms.RadioButton();
            this._IBRWidthConditionLabel = new System.Windows.Forms.Label();
            this._IBRPreviousWidthConditionLabel = new System.Windows.Forms.Label();
            this._IBRDrainageTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._IBRDrainageButtonGood = new System.Windows.Forms.RadioButton();
            this._IBRDrainageButtonFair = new System.Windows.Forms.RadioButton();
            this._IBRDrainageButtonPoor = new System.Windows.Forms.RadioButton();
            this._IBRDrainageConditionLabel = new System.Windows.Forms.Label();
            this._IBRPreviousDrainageConditionLabel = new System.Windows.Forms.Label();
            this._IBRStructureTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._IBRStructureButtonGood = new System.Windows.Forms.RadioButton();
            this._IBRStructureButtonFair = new System.Windows.Forms.RadioButton();
            this._IBRStructureButtonPoor = new System.Windows.Forms.RadioButton();
            this._IBRStructureConditionLabel = new System.Windows.Forms.Label();
            this._IBRPreviousStructureConditionLabel = new System.Windows.Forms.Label();
            this._IBRSummaryTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._IBRFullRatingLabel = new System.Windows.Forms.Label();
            this._IBRMemoButton = new System.Windows.Forms.Button();
            this._ToolTips = new System.Windows.Forms.ToolTip(this.components);
            this._SurfaceTableLayoutPanel.SuspendLayout();
            this._BaseTableLayoutPanel.SuspendLayout();
            this._DrainTableLayoutPanel.SuspendLayout();
            this._RideTableLayoutPanel.SuspendLayout();
            this._PASERButtonTableLayoutPanel.SuspendLayout();
            this._MainTableLayoutPanel.SuspendLayout();
            this._PaserQRCommentsTableLayoutPanel.SuspendLayout();
            this._SurfaceSubtypeTableLayoutPanel.SuspendLayout();
            this._LanesTableLayoutPanel.SuspendLayout();
            this._PASERRatingTableLayoutPanel.SuspendLayout();
            this._TreatmentTableLayoutPanel.SuspendLayout();
            this._IBRRatingTableLayoutPanel.SuspendLayout();
            this._IBRWidthTableLayoutPanel.SuspendLayout();
            this._IBRDrainageTableLayoutPanel.SuspendLayout();
            this._IBRStructureTableLayoutPanel.SuspendLayout();
            this._IBRSummaryTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _RatingButton1
            // 
            this._RatingButton1.Appearance = System.Windows.Forms.Appearance.Button;
            this._RatingButton1.BackColor = System.Drawing.SystemColors.Control;
            this._RatingButton1.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RatingButton1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._RatingButton1.ForeColor = System.Drawing.Color.Black;
            this._RatingButton1.Location = new System.Drawing.Point(3, 3);
            this._RatingButton1.Margin = new System.Windows.Forms.Padding(1);
            this._RatingButton1.MaximumSize = new System.Drawing.Size(0, 59);
            this._RatingButton1.Name = "_RatingButton1";
            this._RatingButton1.Size = new System.Drawing.Size(93, 59);
            this._RatingButton1.TabIndex = 0;
            this._RatingButton1.Tag = "1";
            this._RatingButton1.Text = "1";
            this._RatingButton1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._RatingButton1.UseVisualStyleBackColor = false;
            this._RatingButton1.CheckedChanged += new System.EventHandler(this._RatingButton_CheckedChanged);
            // 
            // _RatingButton2
            // 
            this._RatingButton2.Appearance = System.Windows.Forms.Appearance.Button;
            this._RatingButton2.BackColor = System.Drawing.SystemColors.Control;
            this._RatingButton2.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RatingButton2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._RatingButton2.ForeColor = System.Drawing.Color.Black;
            this._RatingButton2.Location = new System.Drawing.Point(100, 3);
            this._RatingButton2.Margin = new System.Windows.Forms.Padding(1);
            this._RatingButton2.MaximumSize = new System.Drawing.Size(0, 59);
            this._RatingButton2.Name = "_RatingButton2";
            this._RatingButton2.Size = new System.Drawing.Size(93, 59);
            this._RatingButton2.TabIndex = 1;
            this._RatingButton2.Tag = "2";
            this._RatingButton2.Text = "2";
            this._RatingButton2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._RatingButton2.UseVisualStyleBackColor = false;
            this._RatingButton2.CheckedChanged += new System.EventHandler(this._RatingButton_CheckedChanged);
            // 
            // _RatingButton3
            // 
            this._RatingButton3.Appearance = System.Windows.Forms.Appearance.Button;
            this._RatingButton3.BackColor = System.Drawing.SystemColors.Control;
            this._RatingButton3.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RatingButton3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._RatingButton3.ForeColor = System.Drawing.Color.Black;
            this._RatingButton3.Location = new System.Drawing.Point(197, 3);
            this._RatingButton3.Margin = new System.Windows.Forms.Padding(1);
            this._RatingButton3.MaximumSize = new System.Drawing.Size(0, 59);
            this._RatingButton3.Name = "_RatingButton3";
            this._RatingButton3.Size = new System.Drawing.Size(93, 59);
            this._RatingButton3.TabIndex = 2;
            this._RatingButton3.Tag = "3";
            this._RatingButton3.Text = "3";
            this._RatingButton3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._RatingButton3.UseVisualStyleBackColor = false;
            this._RatingButton3.CheckedChanged += new System.EventHandler(this._RatingButton_CheckedChanged);
            // 
            // _RatingButton4
            // 
            this._RatingButton4.Appearance = System.Windows.Forms.Appearance.Button;
            this._RatingButton4.BackColor = System.Drawing.SystemColors.Control;
            this._RatingButton4.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RatingButton4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._RatingButton4.ForeColor = System.Drawing.Color.Black;
            this._RatingButton4.Location = new System.Drawing.Point(294, 3);
            this._RatingButton4.Margin = new System.Windows.Forms.Padding(1);
            this._RatingButton4.MaximumSize = new System.Drawing.Size(0, 59);
            this._RatingButton4.Name = "_RatingButton4";
            this._RatingButton4.Size = new System.Drawing.Size(93, 59);
            this._RatingButton4.TabIndex = 3;
            this._RatingButton4.Tag = "4";
            this._RatingButton4.Text = "4";
            this._RatingButton4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._RatingButton4.UseVisualStyleBackColor = false;
            this._RatingButton4.CheckedChanged += new System.EventHandler(this._RatingButton_CheckedChanged);
            // 
            // _RatingButton5
            // 
            this._RatingButton5.Appearance = System.Windows.Forms.Appearance.Button;
            this._RatingButton5.BackColor = System.Drawing.SystemColors.Control;
            this._RatingButton5.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RatingButton5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._RatingButton5.ForeColor = System.Drawing.Color.Black;
            this._RatingButton5.Location = new System.Drawing.Point(391, 3);
            this._RatingButton5.Margin = new System.Windows.Forms.Padding(1);
            this._RatingButton5.MaximumSize = new System.Drawing.Size(0, 59);
            this._RatingButton5.Name = "_RatingButton5";
            this._RatingButton5.Size = new System.Drawing.Size(93, 59);
            this._RatingButton5.TabIndex = 4;
            this._RatingButton5.Tag = "5";
            this._RatingButton5.Text = "5";
            this._RatingButton5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._RatingButton5.UseVisualStyleBackColor = false;
            this._RatingButton5.CheckedChanged += new System.EventHandler(this._RatingButton_CheckedChanged);
            // 
            // _RatingButton6
            // 
            this._RatingButton6.Appearance = System.Windows.Forms.Appearance.Button;
            this._RatingButton6.BackColor = System.Drawing.SystemColors.Control;
            this._RatingButton6.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RatingButton6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._RatingButton6.ForeColor = System.Drawing.Color.Black;
            this._RatingButton6.Location = new System.Drawing.Point(488, 3);
            this._RatingButton6.Margin = new System.Windows.Forms.Padding(1);
            this._RatingButton6.MaximumSize = new System.Drawing.Size(0, 59);
            this._RatingButton6.Name = "_RatingButton6";
            this._RatingButton6.Size = new System.Drawing.Size(93, 59);
            this._RatingButton6.TabIndex = 5;
            this._RatingButton6.Tag = "6";
            this._RatingButton6.Text = "6";
            this._RatingButton6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._RatingButton6.UseVisualStyleBackColor = false;
            this._RatingButton6.CheckedChanged += new System.EventHandler(this._RatingButton_CheckedChanged);
            // 
            // _RatingButton7
            // 
            this._RatingButton7.Appearance = System.Windows.Forms.Appearance.Button;
            this._RatingButton7.BackColor = System.Drawing.SystemColors.Control;
            this._RatingButton7.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RatingButton7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._RatingButton7.ForeColor = System.Drawing.Color.Black;
            this._RatingButton7.Location = new System.Drawing.Point(585, 3);
            this._RatingButton7.Margin = new System.Windows.Forms.Padding(1);
            this._RatingButton7.MaximumSize = new System.Drawing.Size(0, 59);
            this._RatingButton7.Name = "_RatingButton7";
            this._RatingButton7.Size = new System.Drawing.Size(93, 59);
            this._RatingButton7.TabIndex = 6;
            this._RatingButton7.Tag = "7";
            this._RatingButton7.Text = "7";
            this._RatingButton7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._RatingButton7.UseVisualStyleBackColor = false;
            this._RatingButton7.CheckedChanged += new System.EventHandler(this._RatingButton_CheckedChanged);
            // 
            // _RatingButton8
            // 
            this._RatingButton8.Appearance = System.Windows.Forms.Appearance.Button;
            this._RatingButton8.BackColor = System.Drawing.SystemColors.Control;
            this._RatingButton8.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RatingButton8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._RatingButton8.ForeColor = System.Drawing.Color.Black;
            this._RatingButton8.Location = new System.Drawing.Point(682, 3);
            this._RatingButton8.Margin = new System.Windows.Forms.Padding(1);
            this._RatingButton8.MaximumSize = new System.Drawing.Size(0, 59);
            this._RatingButton8.Name = "_RatingButton8";
            this._RatingButton8.Size = new System.Drawing.Size(93, 59);
            this._RatingButton8.TabIndex = 7;
            this._RatingButton8.Tag = "8";
            this._RatingButton8.Text = "8";
            this._RatingButton8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._RatingButton8.UseVisualStyleBackColor = false;
            this._RatingButton8.CheckedChanged += new System.EventHandler(this._RatingButton_CheckedChanged);
            // 
            // _RatingButton9
            // 
            this._RatingButton9.Appearance = System.Windows.Forms.Appearance.Button;
            this._RatingButton9.BackColor = System.Drawing.SystemColors.Control;
            this._RatingButton9.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RatingButton9.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._RatingButton9.ForeColor = System.Drawing.Color.Black;
            this._RatingButton9.Location = new System.Drawing.Point(779, 3);
            this._RatingButton9.Margin = new System.Windows.Forms.Padding(1);
            this._RatingButton9.MaximumSize = new System.Drawing.Size(0, 59);
            this._RatingButton9.Name = "_RatingButton9";
            this._RatingButton9.Size = new System.Drawing.Size(93, 59);
            this._RatingButton9.TabIndex = 8;
            this._RatingButton9.Tag = "9";
            this._RatingButton9.Text = "9";
            this._RatingButton9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._RatingButton9.UseVisualStyleBackColor = false;
            this._RatingButton9.CheckedChanged += new System.EventHandler(this._RatingButton_CheckedChanged);
            // 
            // _RatingButton10
            // 
            this._RatingButton10.Appearance = System.Windows.Forms.Appearance.Button;
            this._RatingButton10.BackColor = System.Drawing.SystemColors.Control;
            this._RatingButton10.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RatingButton10.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._RatingButton10.ForeColor = System.Drawing.Color.Black;
            this._RatingButton10.Location = new System.Drawing.Point(876, 3);
            this._RatingButton10.Margin = new System.Windows.Forms.Padding(1);
            this._RatingButton10.MaximumSize = new System.Drawing.Size(0, 59);
            this._RatingButton10.Name = "_RatingButton10";
            this._RatingButton10.Size = new System.Drawing.Size(98, 59);
            this._RatingButton10.TabIndex = 9;
            this._RatingButton10.Tag = "10";
            this._RatingButton10.Text = "10";
            this._RatingButton10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._RatingButton10.UseVisualStyleBackColor = false;
            this._RatingButton10.CheckedChanged += new System.EventHandler(this._RatingButton_CheckedChanged);
            // 
            // _SurfaceTableLayoutPanel
            // 
            this._SurfaceTableLayoutPanel.AutoSize = true;
            this._SurfaceTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SurfaceTableLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
            this._SurfaceTableLayoutPanel.ColumnCount = 10;
            this._SurfaceTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._SurfaceTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._SurfaceTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._SurfaceTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._SurfaceTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._SurfaceTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._SurfaceTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._SurfaceTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._SurfaceTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._SurfaceTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._SurfaceTableLayoutPanel.Controls.Add(this._RatingButton10, 9, 0);
            this._SurfaceTableLayoutPanel.Controls.Add(this._RatingButton9, 8, 0);
            this._SurfaceTableLayoutPanel.Controls.Add(this._RatingButton8, 7, 0);
            this._SurfaceTableLayoutPanel.Controls.Add(this._RatingButton7, 6, 0);
            this._SurfaceTableLayoutPanel.Controls.Add(this._RatingButton6, 5, 0);
            this._SurfaceTableLayoutPanel.Controls.Add(this._RatingButton5, 4, 0);
            this._SurfaceTableLayoutPanel.Controls.Add(this._RatingButton4, 3, 0);
            this._SurfaceTableLayoutPanel.Controls.Add(this._RatingButton3, 2, 0);
            this._SurfaceTableLayoutPanel.Controls.Add(this._RatingButton2, 1, 0);
            this._SurfaceTableLayoutPanel.Controls.Add(this._RatingButton1, 0, 0);
            this._SurfaceTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SurfaceTableLayoutPanel.Location = new System.Drawing.Point(3, 14);
            this._SurfaceTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this._SurfaceTableLayoutPanel.Name = "_SurfaceTableLayoutPanel";
            this._SurfaceTableLayoutPanel.RowCount = 1;
            this._SurfaceTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._SurfaceTableLayoutPanel.Size = new System.Drawing.Size(977, 65);
            this._SurfaceTableLayoutPanel.TabIndex = 0;
            // 
            // _NextSurfaceTypeButton
            // 
            this._NextSurfaceTypeButton.AutoSize = true;
            this._NextSurfaceTypeButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._NextSurfaceTypeButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._NextSurfaceTypeButton.Location = new System.Drawing.Point(928, 17);
            this._NextSurfaceTypeButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._NextSurfaceTypeButton.MinimumSize = new System.Drawing.Size(52, 59);
            this._NextSurfaceTypeButton.Name = "_NextSurfaceTypeButton";
            this._NextSurfaceTypeButton.Size = new System.Drawing.Size(52, 59);
            this._NextSurfaceTypeButton.TabIndex = 3;
            this._NextSurfaceTypeButton.UseVisualStyleBackColor = true;
            this._NextSurfaceTypeButton.Click += new System.EventHandler(this._NextSurfaceTypeButton_Click);
            // 
            // _PreviousSurfaceTypeButton
            // 
            this._PreviousSurfaceTypeButton.AutoSize = true;
            this._PreviousSurfaceTypeButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._PreviousSurfaceTypeButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._PreviousSurfaceTypeButton.Location = new System.Drawing.Point(3, 17);
            this._PreviousSurfaceTypeButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._PreviousSurfaceTypeButton.MinimumSize = new System.Drawing.Size(52, 59);
            this._PreviousSurfaceTypeButton.Name = "_PreviousSurfaceTypeButton";
            this._PreviousSurfaceTypeButton.Size = new System.Drawing.Size(52, 59);
            this._PreviousSurfaceTypeButton.TabIndex = 1;
            this._PreviousSurfaceTypeButton.UseVisualStyleBackColor = true;
            this._PreviousSurfaceTypeButton.Click += new System.EventHandler(this._PreviousSurfaceTypeButton_Click);
            // 
            // _SurfaceTypeComboBox
            // 
            this._SurfaceTypeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._SurfaceTypeComboBox.CausesValidation = false;
            this._SurfaceTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._SurfaceTypeComboBox.Location = new System.Drawing.Point(61, 34);
            this._SurfaceTypeComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._SurfaceTypeComboBox.MaxLength = 50;
            this._SurfaceTypeComboBox.Name = "_SurfaceTypeComboBox";
            this._SurfaceTypeComboBox.Size = new System.Drawing.Size(861, 25);
            this._SurfaceTypeComboBox.TabIndex = 4;
            this._SurfaceTypeComboBox.TabStop = false;            
            this._SurfaceTypeComboBox.SelectedIndexChanged += new System.EventHandler(this._SurfaceTypeComboBox_SelectedIndexChanged);
            // 
            // _SurfaceTypeLabel
            // 
            this._SurfaceTypeLabel.AutoSize = true;
            this._SurfaceSubtypeTableLayoutPanel.SetColumnSpan(this._SurfaceTypeLabel, 2);
            this._SurfaceTypeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._SurfaceTypeLabel.Location = new System.Drawing.Point(3, 0);
            this._SurfaceTypeLabel.Name = "_SurfaceTypeLabel";
            this._SurfaceTypeLabel.Size = new System.Drawing.Size(101, 13);
            this._SurfaceTypeLabel.TabIndex = 5;
            this._SurfaceTypeLabel.Text = "Surface Subtype";
            // 
            // _SurfaceRatingLabel
            // 
            this._SurfaceRatingLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._SurfaceRatingLabel.AutoSize = true;
            this._SurfaceRatingLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._SurfaceRatingLabel.Location = new System.Drawing.Point(3, 0);
            this._SurfaceRatingLabel.Name = "_SurfaceRatingLabel";
            this._SurfaceRatingLabel.Size = new System.Drawing.Size(92, 13);
            this._SurfaceRatingLabel.TabIndex = 6;
            this._SurfaceRatingLabel.Text = "Surface Rating";
            // 
            // _NumberOfLanesLabel
            // 
            this._NumberOfLanesLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._NumberOfLanesLabel.AutoSize = true;
            this._NumberOfLanesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._NumberOfLanesLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._NumberOfLanesLabel.Location = new System.Drawing.Point(3, 23);
            this._NumberOfLanesLabel.Name = "_NumberOfLanesLabel";
            this._NumberOfLanesLabel.Size = new System.Drawing.Size(103, 13);
            this._NumberOfLanesLabel.TabIndex = 8;
            this._NumberOfLanesLabel.Text = "Number of Lanes";
            // 
            // _TreatmentComboBox
            // 
            this._TreatmentComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TreatmentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._TreatmentComboBox.Location = new System.Drawing.Point(118, 4);
            this._TreatmentComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._TreatmentComboBox.MaxLength = 50;
            this._TreatmentComboBox.Name = "_TreatmentComboBox";
            this._TreatmentComboBox.Size = new System.Drawing.Size(856, 25);
            this._TreatmentComboBox.TabIndex = 10;
            this._TreatmentComboBox.Visible = false;
            // 
            // _BaseConditionLabel
            // 
            this._BaseConditionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._BaseConditionLabel.AutoSize = true;
            this._BaseConditionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._BaseConditionLabel.Location = new System.Drawing.Point(3, 113);
            this._BaseConditionLabel.Name = "_BaseConditionLabel";
            this._BaseConditionLabel.Size = new System.Drawing.Size(92, 13);
            this._BaseConditionLabel.TabIndex = 11;
            this._BaseConditionLabel.Text = "Base Condition";
            // 
            // _BaseTableLayoutPanel
            // 
            this._BaseTableLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
            this._BaseTableLayoutPanel.ColumnCount = 6;
            this._BaseTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._BaseTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._BaseTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._BaseTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._BaseTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._BaseTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._BaseTableLayoutPanel.Controls.Add(this._BaseButton10, 5, 0);
            this._BaseTableLayoutPanel.Controls.Add(this._BaseButton8, 4, 0);
            this._BaseTableLayoutPanel.Controls.Add(this._BaseButton6, 3, 0);
            this._BaseTableLayoutPanel.Controls.Add(this._BaseButton4, 2, 0);
            this._BaseTableLayoutPanel.Controls.Add(this._BaseButton2, 1, 0);
            this._BaseTableLayoutPanel.Controls.Add(this._BaseButton0, 0, 0);
            this._BaseTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._BaseTableLayoutPanel.Location = new System.Drawing.Point(3, 126);
            this._BaseTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._BaseTableLayoutPanel.MinimumSize = new System.Drawing.Size(0, 47);
            this._BaseTableLayoutPanel.Name = "_BaseTableLayoutPanel";
            this._BaseTableLayoutPanel.RowCount = 1;
            this._BaseTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._BaseTableLayoutPanel.Size = new System.Drawing.Size(977, 47);
            this._BaseTableLayoutPanel.TabIndex = 12;
            // 
            // _BaseButton10
            // 
            this._BaseButton10.Appearance = System.Windows.Forms.Appearance.Button;
            this._BaseButton10.BackColor = System.Drawing.SystemColors.Control;
            this._BaseButton10.Dock = System.Windows.Forms.DockStyle.Fill;
            this._BaseButton10.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._BaseButton10.ForeColor = System.Drawing.Color.Black;
            this._BaseButton10.Location = new System.Drawing.Point(813, 3);
            this._BaseButton10.Margin = new System.Windows.Forms.Padding(1);
            this._BaseButton10.MaximumSize = new System.Drawing.Size(0, 39);
            this._BaseButton10.Name = "_BaseButton10";
            this._BaseButton10.Size = new System.Drawing.Size(161, 39);
            this._BaseButton10.TabIndex = 9;
            this._BaseButton10.Tag = "10";
            this._BaseButton10.Text = "10";
            this._BaseButton10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._BaseButton10.UseVisualStyleBackColor = false;
            this._BaseButton10.CheckedChanged += new System.EventHandler(this._BaseButton_CheckedChanged);
            // 
            // _BaseButton8
            // 
            this._BaseButton8.Appearance = System.Windows.Forms.Appearance.Button;
            this._BaseButton8.BackColor = System.Drawing.SystemColors.Control;
            this._BaseButton8.Dock = System.Windows.Forms.DockStyle.Fill;
            this._BaseButton8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._BaseButton8.ForeColor = System.Drawing.Color.Black;
            this._BaseButton8.Location = new System.Drawing.Point(651, 3);
            this._BaseButton8.Margin = new System.Windows.Forms.Padding(1);
            this._BaseButton8.MaximumSize = new System.Drawing.Size(0, 39);
            this._BaseButton8.Name = "_BaseButton8";
            this._BaseButton8.Size = new System.Drawing.Size(158, 39);
            this._BaseButton8.TabIndex = 7;
            this._BaseButton8.Tag = "8";
            this._BaseButton8.Text = "8";
            this._BaseButton8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._BaseButton8.UseVisualStyleBackColor = false;
            this._BaseButton8.CheckedChanged += new System.EventHandler(this._BaseButton_CheckedChanged);
            // 
            // _BaseButton6
            // 
            this._BaseButton6.Appearance = System.Windows.Forms.Appearance.Button;
            this._BaseButton6.BackColor = System.Drawing.SystemColors.Control;
            this._BaseButton6.Dock = System.Windows.Forms.DockStyle.Fill;
            this._BaseButton6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._BaseButton6.ForeColor = System.Drawing.Color.Black;
            this._BaseButton6.Location = new System.Drawing.Point(489, 3);
            this._BaseButton6.Margin = new System.Windows.Forms.Padding(1);
            this._BaseButton6.MaximumSize = new System.Drawing.Size(0, 39);
            this._BaseButton6.Name = "_BaseButton6";
            this._BaseButton6.Size = new System.Drawing.Size(158, 39);
            this._BaseButton6.TabIndex = 5;
            this._BaseButton6.Tag = "6";
            this._BaseButton6.Text = "6";
            this._BaseButton6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._BaseButton6.UseVisualStyleBackColor = false;
            this._BaseButton6.CheckedChanged += new System.EventHandler(this._BaseButton_CheckedChanged);
            // 
            // _BaseButton4
            // 
            this._BaseButton4.Appearance = System.Windows.Forms.Appearance.Button;
            this._BaseButton4.BackColor = System.Drawing.SystemColors.Control;
            this._BaseButton4.Dock = System.Windows.Forms.DockStyle.Fill;
            this._BaseButton4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._BaseButton4.ForeColor = System.Drawing.Color.Black;
            this._BaseButton4.Location = new System.Drawing.Point(327, 3);
            this._BaseButton4.Margin = new System.Windows.Forms.Padding(1);
            this._BaseButton4.MaximumSize = new System.Drawing.Size(0, 39);
            this._BaseButton4.Name = "_BaseButton4";
            this._BaseButton4.Size = new System.Drawing.Size(158, 39);
            this._BaseButton4.TabIndex = 3;
            this._BaseButton4.Tag = "4";
            this._BaseButton4.Text = "4";
            this._BaseButton4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._BaseButton4.UseVisualStyleBackColor = false;
            this._BaseButton4.CheckedChanged += new System.EventHandler(this._BaseButton_CheckedChanged);
            // 
            // _BaseButton2
            // 
            this._BaseButton2.Appearance = System.Windows.Forms.Appearance.Button;
            this._BaseButton2.BackColor = System.Drawing.SystemColors.Control;
            this._BaseButton2.Dock = System.Windows.Forms.DockStyle.Fill;
            this._BaseButton2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._BaseButton2.ForeColor = System.Drawing.Color.Black;
            this._BaseButton2.Location = new System.Drawing.Point(165, 3);
            this._BaseButton2.Margin = new System.Windows.Forms.Padding(1);
            this._BaseButton2.MaximumSize = new System.Drawing.Size(0, 39);
            this._BaseButton2.Name = "_BaseButton2";
            this._BaseButton2.Size = new System.Drawing.Size(158, 39);
            this._BaseButton2.TabIndex = 1;
            this._BaseButton2.Tag = "2";
            this._BaseButton2.Text = "2";
            this._BaseButton2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._BaseButton2.UseVisualStyleBackColor = false;
            this._BaseButton2.CheckedChanged += new System.EventHandler(this._BaseButton_CheckedChanged);
            // 
            // _BaseButton0
            // 
            this._BaseButton0.Appearance = System.Windows.Forms.Appearance.Button;
            this._BaseButton0.BackColor = System.Drawing.SystemColors.Control;
            this._BaseButton0.Dock = System.Windows.Forms.DockStyle.Fill;
            this._BaseButton0.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._BaseButton0.ForeColor = System.Drawing.Color.Black;
            this._BaseButton0.Location = new System.Drawing.Point(3, 3);
            this._BaseButton0.Margin = new System.Windows.Forms.Padding(1);
            this._BaseButton0.MaximumSize = new System.Drawing.Size(0, 39);
            this._BaseButton0.Name = "_BaseButton0";
            this._BaseButton0.Size = new System.Drawing.Size(158, 39);
            this._BaseButton0.TabIndex = 0;
            this._BaseButton0.Tag = "0";
            this._BaseButton0.Text = "NR";
            this._BaseButton0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._BaseButton0.UseVisualStyleBackColor = false;
            this._BaseButton0.CheckedChanged += new System.EventHandler(this._BaseButton_CheckedChanged);
            // 
            // _DrainTableLayoutPanel
            // 
            this._DrainTableLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
            this._DrainTableLayoutPanel.ColumnCount = 6;
            this._DrainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._DrainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._DrainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._DrainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._DrainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._DrainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._DrainTableLayoutPanel.Controls.Add(this._DrainButton10, 5, 0);
            this._DrainTableLayoutPanel.Controls.Add(this._DrainButton8, 4, 0);
            this._DrainTableLayoutPanel.Controls.Add(this._DrainButton6, 3, 0);
            this._DrainTableLayoutPanel.Controls.Add(this._DrainButton4, 2, 0);
            this._DrainTableLayoutPanel.Controls.Add(this._DrainButton2, 1, 0);
            this._DrainTableLayoutPanel.Controls.Add(this._DrainButton0, 0, 0);
            this._DrainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DrainTableLayoutPanel.Location = new System.Drawing.Point(3, 186);
            this._DrainTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._DrainTableLayoutPanel.MinimumSize = new System.Drawing.Size(0, 47);
            this._DrainTableLayoutPanel.Name = "_DrainTableLayoutPanel";
            this._DrainTableLayoutPanel.RowCount = 1;
            this._DrainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._DrainTableLayoutPanel.Size = new System.Drawing.Size(977, 47);
            this._DrainTableLayoutPanel.TabIndex = 14;
            // 
            // _DrainButton10
            // 
            this._DrainButton10.Appearance = System.Windows.Forms.Appearance.Button;
            this._DrainButton10.BackColor = System.Drawing.SystemColors.Control;
            this._DrainButton10.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DrainButton10.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._DrainButton10.ForeColor = System.Drawing.Color.Black;
            this._DrainButton10.Location = new System.Drawing.Point(813, 3);
            this._DrainButton10.Margin = new System.Windows.Forms.Padding(1);
            this._DrainButton10.MaximumSize = new System.Drawing.Size(0, 39);
            this._DrainButton10.Name = "_DrainButton10";
            this._DrainButton10.Size = new System.Drawing.Size(161, 39);
            this._DrainButton10.TabIndex = 9;
            this._DrainButton10.Tag = "10";
            this._DrainButton10.Text = "10";
            this._DrainButton10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._DrainButton10.UseVisualStyleBackColor = false;
            this._DrainButton10.CheckedChanged += new System.EventHandler(this._DrainButton_CheckedChanged);
            // 
            // _DrainButton8
            // 
            this._DrainButton8.Appearance = System.Windows.Forms.Appearance.Button;
            this._DrainButton8.BackColor = System.Drawing.SystemColors.Control;
            this._DrainButton8.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DrainButton8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._DrainButton8.ForeColor = System.Drawing.Color.Black;
            this._DrainButton8.Location = new System.Drawing.Point(651, 3);
            this._DrainButton8.Margin = new System.Windows.Forms.Padding(1);
            this._DrainButton8.MaximumSize = new System.Drawing.Size(0, 39);
            this._DrainButton8.Name = "_DrainButton8";
            this._DrainButton8.Size = new System.Drawing.Size(158, 39);
            this._DrainButton8.TabIndex = 7;
            this._DrainButton8.Tag = "8";
            this._DrainButton8.Text = "8";
            this._DrainButton8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._DrainButton8.UseVisualStyleBackColor = false;
            this._DrainButton8.CheckedChanged += new System.EventHandler(this._DrainButton_CheckedChanged);
            // 
            // _DrainButton6
            // 
            this._DrainButton6.Appearance = System.Windows.Forms.Appearance.Button;
            this._DrainButton6.BackColor = System.Drawing.SystemColors.Control;
            this._DrainButton6.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DrainButton6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._DrainButton6.ForeColor = System.Drawing.Color.Black;
            this._DrainButton6.Location = new System.Drawing.Point(489, 3);
            this._DrainButton6.Margin = new System.Windows.Forms.Padding(1);
            this._DrainButton6.MaximumSize = new System.Drawing.Size(0, 39);
            this._DrainButton6.Name = "_DrainButton6";
            this._DrainButton6.Size = new System.Drawing.Size(158, 39);
            this._DrainButton6.TabIndex = 5;
            this._DrainButton6.Tag = "6";
            this._DrainButton6.Text = "6";
            this._DrainButton6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._DrainButton6.UseVisualStyleBackColor = false;
            this._DrainButton6.CheckedChanged += new System.EventHandler(this._DrainButton_CheckedChanged);
            // 
            // _DrainButton4
            // 
            this._DrainButton4.Appearance = System.Windows.Forms.Appearance.Button;
            this._DrainButton4.BackColor = System.Drawing.SystemColors.Control;
            this._DrainButton4.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DrainButton4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._DrainButton4.ForeColor = System.Drawing.Color.Black;
            this._DrainButton4.Location = new System.Drawing.Point(327, 3);
            this._DrainButton4.Margin = new System.Windows.Forms.Padding(1);
            this._DrainButton4.MaximumSize = new System.Drawing.Size(0, 39);
            this._DrainButton4.Name = "_DrainButton4";
            this._DrainButton4.Size = new System.Drawing.Size(158, 39);
            this._DrainButton4.TabIndex = 3;
            this._DrainButton4.Tag = "4";
            this._DrainButton4.Text = "4";
            this._DrainButton4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._DrainButton4.UseVisualStyleBackColor = false;
            this._DrainButton4.CheckedChanged += new System.EventHandler(this._DrainButton_CheckedChanged);
            // 
            // _DrainButton2
            // 
            this._DrainButton2.Appearance = System.Windows.Forms.Appearance.Button;
            this._DrainButton2.BackColor = System.Drawing.SystemColors.Control;
            this._DrainButton2.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DrainButton2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._DrainButton2.ForeColor = System.Drawing.Color.Black;
            this._DrainButton2.Location = new System.Drawing.Point(165, 3);
            this._DrainButton2.Margin = new System.Windows.Forms.Padding(1);
            this._DrainButton2.MaximumSize = new System.Drawing.Size(0, 39);
            this._DrainButton2.Name = "_DrainButton2";
            this._DrainButton2.Size = new System.Drawing.Size(158, 39);
            this._DrainButton2.TabIndex = 1;
            this._DrainButton2.Tag = "2";
            this._DrainButton2.Text = "2";
            this._DrainButton2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._DrainButton2.UseVisualStyleBackColor = false;
            this._DrainButton2.CheckedChanged += new System.EventHandler(this._DrainButton_CheckedChanged);
            // 
            // _DrainButton0
            // 
            this._DrainButton0.Appearance = System.Windows.Forms.Appearance.Button;
            this._DrainButton0.BackColor = System.Drawing.SystemColors.Control;
            this._DrainButton0.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DrainButton0.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._DrainButton0.ForeColor = System.Drawing.Color.Black;
            this._DrainButton0.Location = new System.Drawing.Point(3, 3);
            this._DrainButton0.Margin = new System.Windows.Forms.Padding(1);
            this._DrainButton0.MaximumSize = new System.Drawing.Size(0, 39);
            this._DrainButton0.Name = "_DrainButton0";
            this._DrainButton0.Size = new System.Drawing.Size(158, 39);
            this._DrainButton0.TabIndex = 0;
            this._DrainButton0.Tag = "0";
            this._DrainButton0.Text = "NR";
            this._DrainButton0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._DrainButton0.UseVisualStyleBackColor = false;
            this._DrainButton0.CheckedChanged += new System.EventHandler(this._DrainButton_CheckedChanged);
            // 
            // _DrainConditionLabel
            // 
            this._DrainConditionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._DrainConditionLabel.AutoSize = true;
            this._DrainConditionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._DrainConditionLabel.Location = new System.Drawing.Point(3, 173);
            this._DrainConditionLabel.Name = "_DrainConditionLabel";
            this._DrainConditionLabel.Size = new System.Drawing.Size(94, 13);
            this._DrainConditionLabel.TabIndex = 13;
            this._DrainConditionLabel.Text = "Drain Condition";
            // 
            // _RideTableLayoutPanel
            // 
            this._RideTableLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
            this._RideTableLayoutPanel.ColumnCount = 6;
            this._RideTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._RideTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._RideTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._RideTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._RideTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._RideTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._RideTableLayoutPanel.Controls.Add(this._RideButton10, 5, 0);
            this._RideTableLayoutPanel.Controls.Add(this._RideButton8, 4, 0);
            this._RideTableLayoutPanel.Controls.Add(this._RideButton6, 3, 0);
            this._RideTableLayoutPanel.Controls.Add(this._RideButton4, 2, 0);
            this._RideTableLayoutPanel.Controls.Add(this._RideButton2, 1, 0);
            this._RideTableLayoutPanel.Controls.Add(this._RideButton0, 0, 0);
            this._RideTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RideTableLayoutPanel.Location = new System.Drawing.Point(3, 246);
            this._RideTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._RideTableLayoutPanel.MinimumSize = new System.Drawing.Size(0, 47);
            this._RideTableLayoutPanel.Name = "_RideTableLayoutPanel";
            this._RideTableLayoutPanel.RowCount = 1;
            this._RideTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._RideTableLayoutPanel.Size = new System.Drawing.Size(977, 47);
            this._RideTableLayoutPanel.TabIndex = 16;
            // 
            // _RideButton10
            // 
            this._RideButton10.Appearance = System.Windows.Forms.Appearance.Button;
            this._RideButton10.BackColor = System.Drawing.SystemColors.Control;
            this._RideButton10.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RideButton10.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._RideButton10.ForeColor = System.Drawing.Color.Black;
            this._RideButton10.Location = new System.Drawing.Point(813, 3);
            this._RideButton10.Margin = new System.Windows.Forms.Padding(1);
            this._RideButton10.MaximumSize = new System.Drawing.Size(0, 39);
            this._RideButton10.Name = "_RideButton10";
            this._RideButton10.Size = new System.Drawing.Size(161, 39);
            this._RideButton10.TabIndex = 9;
            this._RideButton10.Tag = "10";
            this._RideButton10.Text = "10";
            this._RideButton10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._RideButton10.UseVisualStyleBackColor = false;
            this._RideButton10.CheckedChanged += new System.EventHandler(this._RideButton_CheckedChanged);
            // 
            // _RideButton8
            // 
            this._RideButton8.Appearance = System.Windows.Forms.Appearance.Button;
            this._RideButton8.BackColor = System.Drawing.SystemColors.Control;
            this._RideButton8.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RideButton8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._RideButton8.ForeColor = System.Drawing.Color.Black;
            this._RideButton8.Location = new System.Drawing.Point(651, 3);
            this._RideButton8.Margin = new System.Windows.Forms.Padding(1);
            this._RideButton8.MaximumSize = new System.Drawing.Size(0, 39);
            this._RideButton8.Name = "_RideButton8";
            this._RideButton8.Size = new System.Drawing.Size(158, 39);
            this._RideButton8.TabIndex = 7;
            this._RideButton8.Tag = "8";
            this._RideButton8.Text = "8";
            this._RideButton8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._RideButton8.UseVisualStyleBackColor = false;
            this._RideButton8.CheckedChanged += new System.EventHandler(this._RideButton_CheckedChanged);
            // 
            // _RideButton6
            // 
            this._RideButton6.Appearance = System.Windows.Forms.Appearance.Button;
            this._RideButton6.BackColor = System.Drawing.SystemColors.Control;
            this._RideButton6.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RideButton6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._RideButton6.ForeColor = System.Drawing.Color.Black;
            this._RideButton6.Location = new System.Drawing.Point(489, 3);
            this._RideButton6.Margin = new System.Windows.Forms.Padding(1);
            this._RideButton6.MaximumSize = new System.Drawing.Size(0, 39);
            this._RideButton6.Name = "_RideButton6";
            this._RideButton6.Size = new System.Drawing.Size(158, 39);
            this._RideButton6.TabIndex = 5;
            this._RideButton6.Tag = "6";
            this._RideButton6.Text = "6";
            this._RideButton6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._RideButton6.UseVisualStyleBackColor = false;
            this._RideButton6.CheckedChanged += new System.EventHandler(this._RideButton_CheckedChanged);
            // 
            // _RideButton4
            // 
            this._RideButton4.Appearance = System.Windows.Forms.Appearance.Button;
            this._RideButton4.BackColor = System.Drawing.SystemColors.Control;
            this._RideButton4.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RideButton4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._RideButton4.ForeColor = System.Drawing.Color.Black;
            this._RideButton4.Location = new System.Drawing.Point(327, 3);
            this._RideButton4.Margin = new System.Windows.Forms.Padding(1);
            this._RideButton4.MaximumSize = new System.Drawing.Size(0, 39);
            this._RideButton4.Name = "_RideButton4";
            this._RideButton4.Size = new System.Drawing.Size(158, 39);
            this._RideButton4.TabIndex = 3;
            this._RideButton4.Tag = "4";
            this._RideButton4.Text = "4";
            this._RideButton4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._RideButton4.UseVisualStyleBackColor = false;
            this._RideButton4.CheckedChanged += new System.EventHandler(this._RideButton_CheckedChanged);
            // 
            // _RideButton2
            // 
            this._RideButton2.Appearance = System.Windows.Forms.Appearance.Button;
            this._RideButton2.BackColor = System.Drawing.SystemColors.Control;
            this._RideButton2.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RideButton2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._RideButton2.ForeColor = System.Drawing.Color.Black;
            this._RideButton2.Location = new System.Drawing.Point(165, 3);
            this._RideButton2.Margin = new System.Windows.Forms.Padding(1);
            this._RideButton2.MaximumSize = new System.Drawing.Size(0, 39);
            this._RideButton2.Name = "_RideButton2";
            this._RideButton2.Size = new System.Drawing.Size(158, 39);
            this._RideButton2.TabIndex = 1;
            this._RideButton2.Tag = "2";
            this._RideButton2.Text = "2";
            this._RideButton2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._RideButton2.UseVisualStyleBackColor = false;
            this._RideButton2.CheckedChanged += new System.EventHandler(this._RideButton_CheckedChanged);
            // 
            // _RideButton0
            // 
            this._RideButton0.Appearance = System.Windows.Forms.Appearance.Button;
            this._RideButton0.BackColor = System.Drawing.SystemColors.Control;
            this._RideButton0.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RideButton0.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._RideButton0.ForeColor = System.Drawing.Color.Black;
            this._RideButton0.Location = new System.Drawing.Point(3, 3);
            this._RideButton0.Margin = new System.Windows.Forms.Padding(1);
            this._RideButton0.MaximumSize = new System.Drawing.Size(0, 39);
            this._RideButton0.Name = "_RideButton0";
            this._RideButton0.Size = new System.Drawing.Size(158, 39);
            this._RideButton0.TabIndex = 0;
            this._RideButton0.Tag = "0";
            this._RideButton0.Text = "NR";
            this._RideButton0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._RideButton0.UseVisualStyleBackColor = false;
            this._RideButton0.CheckedChanged += new System.EventHandler(this._RideButton_CheckedChanged);
            // 
            // _TreatmentCheckBox
            // 
            this._TreatmentCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this._TreatmentCheckBox.AutoSize = true;
            this._TreatmentCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._TreatmentCheckBox.Location = new System.Drawing.Point(3, 8);
            this._TreatmentCheckBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._TreatmentCheckBox.Name = "_TreatmentCheckBox";
            this._TreatmentCheckBox.Size = new System.Drawing.Size(109, 17);
            this._TreatmentCheckBox.TabIndex = 17;
            this._TreatmentCheckBox.Text = "Add Treatment";
            this._TreatmentCheckBox.UseVisualStyleBackColor = true;
            this._TreatmentCheckBox.CheckedChanged += new System.EventHandler(this._TreatmentCheckBox_CheckedChanged);
            // 
            // _PASERButtonTableLayoutPanel
            // 
            this._PASERButtonTableLayoutPanel.AutoSize = true;
            this._PASERButtonTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._PASERButtonTableLayoutPanel.ColumnCount = 2;
            this._PASERButtonTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._PASERButtonTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._PASERButtonTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this._PASERButtonTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this._PASERButtonTableLayoutPanel.Controls.Add(this._SaveButton, 1, 0);
            this._PASERButtonTableLayoutPanel.Controls.Add(this._ClearButton, 0, 0);
            this._PASERButtonTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._PASERButtonTableLayoutPanel.Location = new System.Drawing.Point(5, 2);
            this._PASERButtonTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._PASERButtonTableLayoutPanel.Name = "_PASERButtonTableLayoutPanel";
            this._PASERButtonTableLayoutPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._PASERButtonTableLayoutPanel.RowCount = 1;
            this._PASERButtonTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._PASERButtonTableLayoutPanel.Size = new System.Drawing.Size(983, 65);
            this._PASERButtonTableLayoutPanel.TabIndex = 16;
            // 
            // _SaveButton
            // 
            this._SaveButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._SaveButton.AutoSize = true;
            this._SaveButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;            
            this._SaveButton.Location = new System.Drawing.Point(884, 1);
            this._SaveButton.Margin = new System.Windows.Forms.Padding(1, 1, 3, 0);
            this._SaveButton.MaximumSize = new System.Drawing.Size(0, 59);
            this._SaveButton.MinimumSize = new System.Drawing.Size(0, 59);
            this._SaveButton.Name = "_SaveButton";
            this._SaveButton.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._SaveButton.Size = new System.Drawing.Size(96, 59);
            this._SaveButton.TabIndex = 20;
            this._SaveButton.Text = "Save Rating";
            this._SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._SaveButton.UseVisualStyleBackColor = true;
            this._SaveButton.Click += new System.EventHandler(this._SaveButton_Click);
            // 
            // _ClearButton
            // 
            this._ClearButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._ClearButton.AutoSize = true;
            this._ClearButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ClearButton.Location = new System.Drawing.Point(1, 1);
            this._ClearButton.Margin = new System.Windows.Forms.Padding(1, 1, 3, 0);
            this._ClearButton.MaximumSize = new System.Drawing.Size(0, 59);
            this._ClearButton.MinimumSize = new System.Drawing.Size(0, 59);
            this._ClearButton.Name = "_ClearButton";
            this._ClearButton.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._ClearButton.Size = new System.Drawing.Size(102, 59);
            this._ClearButton.TabIndex = 20;
            this._ClearButton.Text = "Undo Rating";
            this._ClearButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._ClearButton.UseVisualStyleBackColor = true;
            this._ClearButton.Click += new System.EventHandler(this._ClearButton_Click);
            // 
            // _MainTableLayoutPanel
            // 
            this._MainTableLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Outset;
            this._MainTableLayoutPanel.ColumnCount = 1;
            this._MainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._MainTableLayoutPanel.Controls.Add(this._PaserQRCommentsTableLayoutPanel, 0, 3);
            this._MainTableLayoutPanel.Controls.Add(this._IBRMemoButton, 0, 6);
            this._MainTableLayoutPanel.Controls.Add(this._PASERButtonTableLayoutPanel, 0, 0);
            this._MainTableLayoutPanel.Controls.Add(this._SurfaceSubtypeTableLayoutPanel, 0, 1);
            this._MainTableLayoutPanel.Controls.Add(this._LanesTableLayoutPanel, 0, 2);
            this._MainTableLayoutPanel.Controls.Add(this._PASERRatingTableLayoutPanel, 0, 3);
            this._MainTableLayoutPanel.Controls.Add(this._IBRRatingTableLayoutPanel, 0, 5);
            this._MainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._MainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._MainTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._MainTableLayoutPanel.Name = "_MainTableLayoutPanel";
            this._MainTableLayoutPanel.RowCount = 7;
            this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._MainTableLayoutPanel.Size = new System.Drawing.Size(993, 1053);
            this._MainTableLayoutPanel.TabIndex = 21;
            // 
            // _PaserQRCommentsTableLayoutPanel
            // 
            this._PaserQRCommentsTableLayoutPanel.AutoSize = true;
            this._PaserQRCommentsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._PaserQRCommentsTableLayoutPanel.ColumnCount = 2;
            this._PaserQRCommentsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._PaserQRCommentsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._PaserQRCommentsTableLayoutPanel.Controls.Add(this._PreviousPaserQRRatingLabel, 1, 0);
            this._PaserQRCommentsTableLayoutPanel.Controls.Add(this._CommentsLabel, 0, 1);
            this._PaserQRCommentsTableLayoutPanel.Controls.Add(this._CommentsTextBox, 1, 1);
            this._PaserQRCommentsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._PaserQRCommentsTableLayoutPanel.Location = new System.Drawing.Point(3, 523);
            this._PaserQRCommentsTableLayoutPanel.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this._PaserQRCommentsTableLayoutPanel.Name = "_PaserQRCommentsTableLayoutPanel";
            this._PaserQRCommentsTableLayoutPanel.RowCount = 2;
            this._PaserQRCommentsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._PaserQRCommentsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._PaserQRCommentsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this._PaserQRCommentsTableLayoutPanel.Size = new System.Drawing.Size(988, 119);
            this._PaserQRCommentsTableLayoutPanel.TabIndex = 42;
            this._PaserQRCommentsTableLayoutPanel.Visible = false;
            // 
            // _PreviousPaserQRRatingLabel
            // 
            this._PreviousPaserQRRatingLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._PreviousPaserQRRatingLabel.AutoSize = true;
            this._PreviousPaserQRRatingLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._PreviousPaserQRRatingLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._PreviousPaserQRRatingLabel.Location = new System.Drawing.Point(884, 0);
            this._PreviousPaserQRRatingLabel.Name = "_PreviousPaserQRRatingLabel";
            this._PreviousPaserQRRatingLabel.Size = new System.Drawing.Size(101, 13);
            this._PreviousPaserQRRatingLabel.TabIndex = 10;
            this._PreviousPaserQRRatingLabel.Text = "Previous Rating:";
            this._PreviousPaserQRRatingLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _CommentsLabel
            // 
            this._CommentsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._CommentsLabel.AutoSize = true;
            this._CommentsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._CommentsLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._CommentsLabel.Location = new System.Drawing.Point(3, 13);
            this._CommentsLabel.Name = "_CommentsLabel";
            this._CommentsLabel.Size = new System.Drawing.Size(64, 13);
            this._CommentsLabel.TabIndex = 8;
            this._CommentsLabel.Text = "Comments";
            this._CommentsLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _CommentsTextBox
            // 
            this._CommentsTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._CommentsTextBox.Location = new System.Drawing.Point(73, 17);
            this._CommentsTextBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._CommentsTextBox.Multiline = true;
            this._CommentsTextBox.Name = "_CommentsTextBox";
            this._CommentsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._CommentsTextBox.Size = new System.Drawing.Size(912, 98);
            this._CommentsTextBox.TabIndex = 9;
            // 
            // _SurfaceSubtypeTableLayoutPanel
            // 
            this._SurfaceSubtypeTableLayoutPanel.AutoSize = true;
            this._SurfaceSubtypeTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SurfaceSubtypeTableLayoutPanel.ColumnCount = 3;
            this._SurfaceSubtypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._SurfaceSubtypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._SurfaceSubtypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._SurfaceSubtypeTableLayoutPanel.Controls.Add(this._SurfaceTypeLabel, 0, 0);
            this._SurfaceSubtypeTableLayoutPanel.Controls.Add(this._PreviousSurfaceTypeButton, 0, 1);
            this._SurfaceSubtypeTableLayoutPanel.Controls.Add(this._SurfaceTypeComboBox, 1, 1);
            this._SurfaceSubtypeTableLayoutPanel.Controls.Add(this._NextSurfaceTypeButton, 2, 1);
            this._SurfaceSubtypeTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SurfaceSubtypeTableLayoutPanel.Location = new System.Drawing.Point(5, 73);
            this._SurfaceSubtypeTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._SurfaceSubtypeTableLayoutPanel.Name = "_SurfaceSubtypeTableLayoutPanel";
            this._SurfaceSubtypeTableLayoutPanel.RowCount = 2;
            this._SurfaceSubtypeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._SurfaceSubtypeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._SurfaceSubtypeTableLayoutPanel.Size = new System.Drawing.Size(983, 80);
            this._SurfaceSubtypeTableLayoutPanel.TabIndex = 41;
            // 
            // _LanesTableLayoutPanel
            // 
            this._LanesTableLayoutPanel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._LanesTableLayoutPanel.AutoSize = true;
            this._LanesTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._LanesTableLayoutPanel.ColumnCount = 4;
            this._LanesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._LanesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._LanesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._LanesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._LanesTableLayoutPanel.Controls.Add(this._NumberOfLanesLabel, 0, 0);
            this._LanesTableLayoutPanel.Controls.Add(this._UpButton, 2, 0);
            this._LanesTableLayoutPanel.Controls.Add(this._DownButton, 3, 0);
            this._LanesTableLayoutPanel.Controls.Add(this._NumberOfLanesTextBox, 1, 0);
            this._LanesTableLayoutPanel.Location = new System.Drawing.Point(3, 159);
            this._LanesTableLayoutPanel.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this._LanesTableLayoutPanel.Name = "_LanesTableLayoutPanel";
            this._LanesTableLayoutPanel.RowCount = 1;
            this._LanesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LanesTableLayoutPanel.Size = new System.Drawing.Size(261, 59);
            this._LanesTableLayoutPanel.TabIndex = 22;
            // 
            // _UpButton
            // 
            this._UpButton.AutoSize = true;
            this._UpButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._UpButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._UpButton.Location = new System.Drawing.Point(157, 0);
            this._UpButton.Margin = new System.Windows.Forms.Padding(0);
            this._UpButton.MinimumSize = new System.Drawing.Size(52, 59);
            this._UpButton.Name = "_UpButton";
            this._UpButton.Size = new System.Drawing.Size(52, 59);
            this._UpButton.TabIndex = 9;
            this._UpButton.UseVisualStyleBackColor = true;
            this._UpButton.Click += new System.EventHandler(this._UpButton_Click);
            // 
            // _DownButton
            // 
            this._DownButton.AutoSize = true;
            this._DownButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._DownButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DownButton.Location = new System.Drawing.Point(209, 0);
            this._DownButton.Margin = new System.Windows.Forms.Padding(0);
            this._DownButton.MinimumSize = new System.Drawing.Size(52, 59);
            this._DownButton.Name = "_DownButton";
            this._DownButton.Size = new System.Drawing.Size(52, 59);
            this._DownButton.TabIndex = 10;
            this._DownButton.UseVisualStyleBackColor = true;
            this._DownButton.Click += new System.EventHandler(this._DownButton_Click);
            // 
            // _NumberOfLanesTextBox
            // 
            this._NumberOfLanesTextBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._NumberOfLanesTextBox.Location = new System.Drawing.Point(112, 17);
            this._NumberOfLanesTextBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._NumberOfLanesTextBox.MaxLength = 2;
            this._NumberOfLanesTextBox.Name = "_NumberOfLanesTextBox";
            this._NumberOfLanesTextBox.Size = new System.Drawing.Size(42, 25);
            this._NumberOfLanesTextBox.TabIndex = 7;
            this._NumberOfLanesTextBox.Text = "0";
            this._NumberOfLanesTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._NumberOfLanesTextBox_KeyPress);
            this._NumberOfLanesTextBox.Validating += new System.ComponentModel.CancelEventHandler(this._NumberOfLanesTextBox_Validating);
            // 
            // _PASERRatingTableLayoutPanel
            // 
            this._PASERRatingTableLayoutPanel.AutoSize = true;            
            this._PASERRatingTableLayoutPanel.ColumnCount = 1;
            this._PASERRatingTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._PASERRatingTableLayoutPanel.Controls.Add(this._SurfaceRatingLabel, 0, 0);
            this._PASERRatingTableLayoutPanel.Controls.Add(this._SurfaceTableLayoutPanel, 0, 1);
            this._PASERRatingTableLayoutPanel.Controls.Add(this._TreatmentTableLayoutPanel, 0, 2);
            this._PASERRatingTableLayoutPanel.Controls.Add(this._BaseConditionLabel, 0, 3);
            this._PASERRatingTableLayoutPanel.Controls.Add(this._BaseTableLayoutPanel, 0, 4);
            this._PASERRatingTableLayoutPanel.Controls.Add(this._DrainConditionLabel, 0, 5);
            this._PASERRatingTableLayoutPanel.Controls.Add(this._DrainTableLayoutPanel, 0, 6);
            this._PASERRatingTableLayoutPanel.Controls.Add(this._RideConditionLabel, 0, 7);
            this._PASERRatingTableLayoutPanel.Controls.Add(this._RideTableLayoutPanel, 0, 8);
            this._PASERRatingTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._PASERRatingTableLayoutPanel.Location = new System.Drawing.Point(5, 224);
            this._PASERRatingTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._PASERRatingTableLayoutPanel.Name = "_PASERRatingTableLayoutPanel";
            this._PASERRatingTableLayoutPanel.RowCount = 9;
            this._PASERRatingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._PASERRatingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._PASERRatingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._PASERRatingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._PASERRatingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._PASERRatingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._PASERRatingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._PASERRatingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._PASERRatingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._PASERRatingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this._PASERRatingTableLayoutPanel.Size = new System.Drawing.Size(983, 293);
            this._PASERRatingTableLayoutPanel.TabIndex = 40;
            // 
            // _TreatmentTableLayoutPanel
            // 
            this._TreatmentTableLayoutPanel.AutoSize = true;
            this._TreatmentTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._TreatmentTableLayoutPanel.ColumnCount = 2;
            this._TreatmentTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TreatmentTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TreatmentTableLayoutPanel.Controls.Add(this._TreatmentCheckBox, 0, 0);
            this._TreatmentTableLayoutPanel.Controls.Add(this._TreatmentComboBox, 1, 0);
            this._TreatmentTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TreatmentTableLayoutPanel.Location = new System.Drawing.Point(3, 80);
            this._TreatmentTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._TreatmentTableLayoutPanel.Name = "_TreatmentTableLayoutPanel";
            this._TreatmentTableLayoutPanel.RowCount = 1;
            this._TreatmentTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TreatmentTableLayoutPanel.Size = new System.Drawing.Size(977, 33);
            this._TreatmentTableLayoutPanel.TabIndex = 22;
            // 
            // _RideConditionLabel
            // 
            this._RideConditionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._RideConditionLabel.AutoSize = true;
            this._RideConditionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._RideConditionLabel.Location = new System.Drawing.Point(3, 233);
            this._RideConditionLabel.Name = "_RideConditionLabel";
            this._RideConditionLabel.Size = new System.Drawing.Size(90, 13);
            this._RideConditionLabel.TabIndex = 23;
            this._RideConditionLabel.Text = "Ride Condition";
            // 
            // _IBRRatingTableLayoutPanel
            // 
            this._IBRRatingTableLayoutPanel.AutoSize = true;
            this._IBRRatingTableLayoutPanel.ColumnCount = 1;
            this._IBRRatingTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._IBRRatingTableLayoutPanel.Controls.Add(this._IBRWidthTableLayoutPanel, 0, 0);
            this._IBRRatingTableLayoutPanel.Controls.Add(this._IBRDrainageTableLayoutPanel, 0, 1);
            this._IBRRatingTableLayoutPanel.Controls.Add(this._IBRStructureTableLayoutPanel, 0, 2);
            this._IBRRatingTableLayoutPanel.Controls.Add(this._IBRSummaryTableLayoutPanel, 0, 3);
            this._IBRRatingTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._IBRRatingTableLayoutPanel.Location = new System.Drawing.Point(5, 648);
            this._IBRRatingTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._IBRRatingTableLayoutPanel.Name = "_IBRRatingTableLayoutPanel";
            this._IBRRatingTableLayoutPanel.RowCount = 4;
            this._IBRRatingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._IBRRatingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._IBRRatingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._IBRRatingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._IBRRatingTableLayoutPanel.Size = new System.Drawing.Size(983, 247);
            this._IBRRatingTableLayoutPanel.TabIndex = 21;
            // 
            // _IBRWidthTableLayoutPanel
            // 
            this._IBRWidthTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this._IBRWidthTableLayoutPanel.AutoSize = true;
            this._IBRWidthTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._IBRWidthTableLayoutPanel.ColumnCount = 3;
            this._IBRWidthTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33332F));
            this._IBRWidthTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this._IBRWidthTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this._IBRWidthTableLayoutPanel.Controls.Add(this._IBRWidthButtonGood, 0, 1);
            this._IBRWidthTableLayoutPanel.Controls.Add(this._IBRWidthButtonFair, 1, 1);
            this._IBRWidthTableLayoutPanel.Controls.Add(this._IBRWidthButtonPoor, 2, 1);
            this._IBRWidthTableLayoutPanel.Controls.Add(this._IBRWidthConditionLabel, 0, 0);
            this._IBRWidthTableLayoutPanel.Controls.Add(this._IBRPreviousWidthConditionLabel, 2, 0);
            this._IBRWidthTableLayoutPanel.Location = new System.Drawing.Point(3, 0);
            this._IBRWidthTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._IBRWidthTableLayoutPanel.Name = "_IBRWidthTableLayoutPanel";
            this._IBRWidthTableLayoutPanel.RowCount = 2;
            this._IBRWidthTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._IBRWidthTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._IBRWidthTableLayoutPanel.Size = new System.Drawing.Size(977, 77);
            this._IBRWidthTableLayoutPanel.TabIndex = 12;
            // 
            // _IBRWidthButtonGood
            // 
            this._IBRWidthButtonGood.Appearance = System.Windows.Forms.Appearance.Button;
            this._IBRWidthButtonGood.BackColor = System.Drawing.Color.CornflowerBlue;
            this._IBRWidthButtonGood.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._IBRWidthButtonGood.Dock = System.Windows.Forms.DockStyle.Fill;
            this._IBRWidthButtonGood.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._IBRWidthButtonGood.ForeColor = System.Drawing.Color.Black;
            this._IBRWidthButtonGood.Location = new System.Drawing.Point(1, 17);
            this._IBRWidthButtonGood.Margin = new System.Windows.Forms.Padding(1);
            this._IBRWidthButtonGood.MaximumSize = new System.Drawing.Size(0, 59);
            this._IBRWidthButtonGood.Name = "_IBRWidthButtonGood";
            this._IBRWidthButtonGood.Size = new System.Drawing.Size(323, 59);
            this._IBRWidthButtonGood.TabIndex = 9;
            this._IBRWidthButtonGood.Tag = "3";
            this._IBRWidthButtonGood.Text = "Good";
            this._IBRWidthButtonGood.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._IBRWidthButtonGood.UseVisualStyleBackColor = false;
            this._IBRWidthButtonGood.CheckedChanged += new System.EventHandler(this._IBRWidthButton_CheckedChanged);
            // 
            // _IBRWidthButtonFair
            // 
            this._IBRWidthButtonFair.Appearance = System.Windows.Forms.Appearance.Button;
            this._IBRWidthButtonFair.BackColor = System.Drawing.Color.Yellow;
            this._IBRWidthButtonFair.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._IBRWidthButtonFair.Dock = System.Windows.Forms.DockStyle.Fill;
            this._IBRWidthButtonFair.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._IBRWidthButtonFair.ForeColor = System.Drawing.Color.Black;
            this._IBRWidthButtonFair.Location = new System.Drawing.Point(326, 17);
            this._IBRWidthButtonFair.Margin = new System.Windows.Forms.Padding(1);
            this._IBRWidthButtonFair.MaximumSize = new System.Drawing.Size(0, 59);
            this._IBRWidthButtonFair.Name = "_IBRWidthButtonFair";
            this._IBRWidthButtonFair.Size = new System.Drawing.Size(323, 59);
            this._IBRWidthButtonFair.TabIndex = 5;
            this._IBRWidthButtonFair.Tag = "2";
            this._IBRWidthButtonFair.Text = "Fair";
            this._IBRWidthButtonFair.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._IBRWidthButtonFair.UseVisualStyleBackColor = false;
            this._IBRWidthButtonFair.CheckedChanged += new System.EventHandler(this._IBRWidthButton_CheckedChanged);
            // 
            // _IBRWidthButtonPoor
            // 
            this._IBRWidthButtonPoor.Appearance = System.Windows.Forms.Appearance.Button;
            this._IBRWidthButtonPoor.BackColor = System.Drawing.Color.Red;
            this._IBRWidthButtonPoor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._IBRWidthButtonPoor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._IBRWidthButtonPoor.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._IBRWidthButtonPoor.ForeColor = System.Drawing.Color.Black;
            this._IBRWidthButtonPoor.Location = new System.Drawing.Point(651, 17);
            this._IBRWidthButtonPoor.Margin = new System.Windows.Forms.Padding(1);
            this._IBRWidthButtonPoor.MaximumSize = new System.Drawing.Size(0, 59);
            this._IBRWidthButtonPoor.Name = "_IBRWidthButtonPoor";
            this._IBRWidthButtonPoor.Size = new System.Drawing.Size(325, 59);
            this._IBRWidthButtonPoor.TabIndex = 1;
            this._IBRWidthButtonPoor.Tag = "1";
            this._IBRWidthButtonPoor.Text = "Poor";
            this._IBRWidthButtonPoor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._IBRWidthButtonPoor.UseVisualStyleBackColor = false;
            this._IBRWidthButtonPoor.CheckedChanged += new System.EventHandler(this._IBRWidthButton_CheckedChanged);
            // 
            // _IBRWidthConditionLabel
            // 
            this._IBRWidthConditionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._IBRWidthConditionLabel.AutoSize = true;
            this._IBRWidthConditionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._IBRWidthConditionLabel.Location = new System.Drawing.Point(3, 0);
            this._IBRWidthConditionLabel.Name = "_IBRWidthConditionLabel";
            this._IBRWidthConditionLabel.Size = new System.Drawing.Size(47, 16);
            this._IBRWidthConditionLabel.TabIndex = 11;
            this._IBRWidthConditionLabel.Text = "Width";
            // 
            // _IBRPreviousWidthConditionLabel
            // 
            this._IBRPreviousWidthConditionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._IBRPreviousWidthConditionLabel.AutoSize = true;
            this._IBRPreviousWidthConditionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._IBRPreviousWidthConditionLabel.Location = new System.Drawing.Point(653, 0);
            this._IBRPreviousWidthConditionLabel.Name = "_IBRPreviousWidthConditionLabel";
            this._IBRPreviousWidthConditionLabel.Size = new System.Drawing.Size(57, 16);
            this._IBRPreviousWidthConditionLabel.TabIndex = 13;
            this._IBRPreviousWidthConditionLabel.Text = "Latest: n";
            this._IBRPreviousWidthConditionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _IBRDrainageTableLayoutPanel
            // 
            this._IBRDrainageTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this._IBRDrainageTableLayoutPanel.AutoSize = true;
            this._IBRDrainageTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._IBRDrainageTableLayoutPanel.ColumnCount = 3;
            this._IBRDrainageTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._IBRDrainageTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._IBRDrainageTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._IBRDrainageTableLayoutPanel.Controls.Add(this._IBRDrainageButtonGood, 0, 1);
            this._IBRDrainageTableLayoutPanel.Controls.Add(this._IBRDrainageButtonFair, 1, 1);
            this._IBRDrainageTableLayoutPanel.Controls.Add(this._IBRDrainageButtonPoor, 2, 1);
            this._IBRDrainageTableLayoutPanel.Controls.Add(this._IBRDrainageConditionLabel, 0, 0);
            this._IBRDrainageTableLayoutPanel.Controls.Add(this._IBRPreviousDrainageConditionLabel, 2, 0);
            this._IBRDrainageTableLayoutPanel.Location = new System.Drawing.Point(3, 77);
            this._IBRDrainageTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._IBRDrainageTableLayoutPanel.Name = "_IBRDrainageTableLayoutPanel";
            this._IBRDrainageTableLayoutPanel.RowCount = 2;
            this._IBRDrainageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._IBRDrainageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._IBRDrainageTableLayoutPanel.Size = new System.Drawing.Size(977, 77);
            this._IBRDrainageTableLayoutPanel.TabIndex = 14;
            // 
            // _IBRDrainageButtonGood
            // 
            this._IBRDrainageButtonGood.Appearance = System.Windows.Forms.Appearance.Button;
            this._IBRDrainageButtonGood.BackColor = System.Drawing.Color.CornflowerBlue;
            this._IBRDrainageButtonGood.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._IBRDrainageButtonGood.Dock = System.Windows.Forms.DockStyle.Fill;
            this._IBRDrainageButtonGood.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._IBRDrainageButtonGood.ForeColor = System.Drawing.Color.Black;
            this._IBRDrainageButtonGood.Location = new System.Drawing.Point(1, 17);
            this._IBRDrainageButtonGood.Margin = new System.Windows.Forms.Padding(1);
            this._IBRDrainageButtonGood.MaximumSize = new System.Drawing.Size(0, 59);
            this._IBRDrainageButtonGood.Name = "_IBRDrainageButtonGood";
            this._IBRDrainageButtonGood.Size = new System.Drawing.Size(323, 59);
            this._IBRDrainageButtonGood.TabIndex = 9;
            this._IBRDrainageButtonGood.Tag = "3";
            this._IBRDrainageButtonGood.Text = "Good";
            this._IBRDrainageButtonGood.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._IBRDrainageButtonGood.UseVisualStyleBackColor = false;
            this._IBRDrainageButtonGood.CheckedChanged += new System.EventHandler(this._IBRDrainageButton_CheckedChanged);
            // 
            // _IBRDrainageButtonFair
            // 
            this._IBRDrainageButtonFair.Appearance = System.Windows.Forms.Appearance.Button;
            this._IBRDrainageButtonFair.BackColor = System.Drawing.Color.Yellow;
            this._IBRDrainageButtonFair.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._IBRDrainageButtonFair.Dock = System.Windows.Forms.DockStyle.Fill;
            this._IBRDrainageButtonFair.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._IBRDrainageButtonFair.ForeColor = System.Drawing.Color.Black;
            this._IBRDrainageButtonFair.Location = new System.Drawing.Point(326, 17);
            this._IBRDrainageButtonFair.Margin = new System.Windows.Forms.Padding(1);
            this._IBRDrainageButtonFair.MaximumSize = new System.Drawing.Size(0, 59);
            this._IBRDrainageButtonFair.Name = "_IBRDrainageButtonFair";
            this._IBRDrainageButtonFair.Size = new System.Drawing.Size(323, 59);
            this._IBRDrainageButtonFair.TabIndex = 5;
            this._IBRDrainageButtonFair.Tag = "2";
            this._IBRDrainageButtonFair.Text = "Fair";
            this._IBRDrainageButtonFair.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._IBRDrainageButtonFair.UseVisualStyleBackColor = false;
            this._IBRDrainageButtonFair.CheckedChanged += new System.EventHandler(this._IBRDrainageButton_CheckedChanged);
            // 
            // _IBRDrainageButtonPoor
            // 
            this._IBRDrainageButtonPoor.Appearance = System.Windows.Forms.Appearance.Button;
            this._IBRDrainageButtonPoor.BackColor = System.Drawing.Color.Red;
            this._IBRDrainageButtonPoor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._IBRDrainageButtonPoor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._IBRDrainageButtonPoor.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._IBRDrainageButtonPoor.ForeColor = System.Drawing.Color.Black;
            this._IBRDrainageButtonPoor.Location = new System.Drawing.Point(651, 17);
            this._IBRDrainageButtonPoor.Margin = new System.Windows.Forms.Padding(1);
            this._IBRDrainageButtonPoor.MaximumSize = new System.Drawing.Size(0, 59);
            this._IBRDrainageButtonPoor.Name = "_IBRDrainageButtonPoor";
            this._IBRDrainageButtonPoor.Size = new System.Drawing.Size(325, 59);
            this._IBRDrainageButtonPoor.TabIndex = 1;
            this._IBRDrainageButtonPoor.Tag = "1";
            this._IBRDrainageButtonPoor.Text = "Poor";
            this._IBRDrainageButtonPoor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._IBRDrainageButtonPoor.UseVisualStyleBackColor = false;
            this._IBRDrainageButtonPoor.CheckedChanged += new System.EventHandler(this._IBRDrainageButton_CheckedChanged);
            // 
            // _IBRDrainageConditionLabel
            // 
            this._IBRDrainageConditionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._IBRDrainageConditionLabel.AutoSize = true;
            this._IBRDrainageConditionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._IBRDrainageConditionLabel.Location = new System.Drawing.Point(3, 0);
            this._IBRDrainageConditionLabel.Name = "_IBRDrainageConditionLabel";
            this._IBRDrainageConditionLabel.Size = new System.Drawing.Size(72, 16);
            this._IBRDrainageConditionLabel.TabIndex = 13;
            this._IBRDrainageConditionLabel.Text = "Drainage";
            // 
            // _IBRPreviousDrainageConditionLabel
            // 
            this._IBRPreviousDrainageConditionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._IBRPreviousDrainageConditionLabel.AutoSize = true;
            this._IBRPreviousDrainageConditionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._IBRPreviousDrainageConditionLabel.Location = new System.Drawing.Point(653, 0);
            this._IBRPreviousDrainageConditionLabel.Name = "_IBRPreviousDrainageConditionLabel";
            this._IBRPreviousDrainageConditionLabel.Size = new System.Drawing.Size(57, 16);
            this._IBRPreviousDrainageConditionLabel.TabIndex = 13;
            this._IBRPreviousDrainageConditionLabel.Text = "Latest: n";
            this._IBRPreviousDrainageConditionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _IBRStructureTableLayoutPanel
            // 
            this._IBRStructureTableLayoutPanel.AutoSize = true;
            this._IBRStructureTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._IBRStructureTableLayoutPanel.ColumnCount = 3;
            this._IBRStructureTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._IBRStructureTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._IBRStructureTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._IBRStructureTableLayoutPanel.Controls.Add(this._IBRStructureButtonGood, 0, 1);
            this._IBRStructureTableLayoutPanel.Controls.Add(this._IBRStructureButtonFair, 1, 1);
            this._IBRStructureTableLayoutPanel.Controls.Add(this._IBRStructureButtonPoor, 2, 1);
            this._IBRStructureTableLayoutPanel.Controls.Add(this._IBRStructureConditionLabel, 0, 0);
            this._IBRStructureTableLayoutPanel.Controls.Add(this._IBRPreviousStructureConditionLabel, 2, 0);
            this._IBRStructureTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._IBRStructureTableLayoutPanel.Location = new System.Drawing.Point(3, 154);
            this._IBRStructureTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._IBRStructureTableLayoutPanel.Name = "_IBRStructureTableLayoutPanel";
            this._IBRStructureTableLayoutPanel.RowCount = 2;
            this._IBRStructureTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._IBRStructureTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._IBRStructureTableLayoutPanel.Size = new System.Drawing.Size(977, 77);
            this._IBRStructureTableLayoutPanel.TabIndex = 16;
            // 
            // _IBRStructureButtonGood
            // 
            this._IBRStructureButtonGood.Appearance = System.Windows.Forms.Appearance.Button;
            this._IBRStructureButtonGood.BackColor = System.Drawing.Color.CornflowerBlue;
            this._IBRStructureButtonGood.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._IBRStructureButtonGood.Dock = System.Windows.Forms.DockStyle.Fill;
            this._IBRStructureButtonGood.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._IBRStructureButtonGood.ForeColor = System.Drawing.Color.Black;
            this._IBRStructureButtonGood.Location = new System.Drawing.Point(1, 17);
            this._IBRStructureButtonGood.Margin = new System.Windows.Forms.Padding(1);
            this._IBRStructureButtonGood.MaximumSize = new System.Drawing.Size(0, 59);
            this._IBRStructureButtonGood.Name = "_IBRStructureButtonGood";
            this._IBRStructureButtonGood.Size = new System.Drawing.Size(323, 59);
            this._IBRStructureButtonGood.TabIndex = 9;
            this._IBRStructureButtonGood.Tag = "3";
            this._IBRStructureButtonGood.Text = "Good";
            this._IBRStructureButtonGood.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._IBRStructureButtonGood.UseVisualStyleBackColor = false;
            this._IBRStructureButtonGood.CheckedChanged += new System.EventHandler(this._IBRStructureButton_CheckedChanged);
            // 
            // _IBRStructureButtonFair
            // 
            this._IBRStructureButtonFair.Appearance = System.Windows.Forms.Appearance.Button;
            this._IBRStructureButtonFair.BackColor = System.Drawing.Color.Yellow;
            this._IBRStructureButtonFair.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._IBRStructureButtonFair.Dock = System.Windows.Forms.DockStyle.Fill;
            this._IBRStructureButtonFair.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._IBRStructureButtonFair.ForeColor = System.Drawing.Color.Black;
            this._IBRStructureButtonFair.Location = new System.Drawing.Point(326, 17);
            this._IBRStructureButtonFair.Margin = new System.Windows.Forms.Padding(1);
            this._IBRStructureButtonFair.MaximumSize = new System.Drawing.Size(0, 59);
            this._IBRStructureButtonFair.Name = "_IBRStructureButtonFair";
            this._IBRStructureButtonFair.Size = new System.Drawing.Size(323, 59);
            this._IBRStructureButtonFair.TabIndex = 5;
            this._IBRStructureButtonFair.Tag = "2";
            this._IBRStructureButtonFair.Text = "Fair";
            this._IBRStructureButtonFair.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._IBRStructureButtonFair.UseVisualStyleBackColor = false;
            this._IBRStructureButtonFair.CheckedChanged += new System.EventHandler(this._IBRStructureButton_CheckedChanged);
            // 
            // _IBRStructureButtonPoor
            // 
            this._IBRStructureButtonPoor.Appearance = System.Windows.Forms.Appearance.Button;
            this._IBRStructureButtonPoor.BackColor = System.Drawing.Color.Red;
            this._IBRStructureButtonPoor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._IBRStructureButtonPoor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._IBRStructureButtonPoor.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._IBRStructureButtonPoor.ForeColor = System.Drawing.Color.Black;
            this._IBRStructureButtonPoor.Location = new System.Drawing.Point(651, 17);
            this._IBRStructureButtonPoor.Margin = new System.Windows.Forms.Padding(1);
            this._IBRStructureButtonPoor.MaximumSize = new System.Drawing.Size(0, 59);
            this._IBRStructureButtonPoor.Name = "_IBRStructureButtonPoor";
            this._IBRStructureButtonPoor.Size = new System.Drawing.Size(325, 59);
            this._IBRStructureButtonPoor.TabIndex = 1;
            this._IBRStructureButtonPoor.Tag = "1";
            this._IBRStructureButtonPoor.Text = "Poor";
            this._IBRStructureButtonPoor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._IBRStructureButtonPoor.UseVisualStyleBackColor = false;
            this._IBRStructureButtonPoor.CheckedChanged += new System.EventHandler(this._IBRStructureButton_CheckedChanged);
            // 
            // _IBRStructureConditionLabel
            // 
            this._IBRStructureConditionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._IBRStructureConditionLabel.AutoSize = true;
            this._IBRStructureConditionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._IBRStructureConditionLabel.Location = new System.Drawing.Point(3, 0);
            this._IBRStructureConditionLabel.Name = "_IBRStructureConditionLabel";
            this._IBRStructureConditionLabel.Size = new System.Drawing.Size(69, 16);
            this._IBRStructureConditionLabel.TabIndex = 15;
            this._IBRStructureConditionLabel.Text = "Structure";
            // 
            // _IBRPreviousStructureConditionLabel
            // 
            this._IBRPreviousStructureConditionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._IBRPreviousStructureConditionLabel.AutoSize = true;
            this._IBRPreviousStructureConditionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._IBRPreviousStructureConditionLabel.Location = new System.Drawing.Point(653, 0);
            this._IBRPreviousStructureConditionLabel.Name = "_IBRPreviousStructureConditionLabel";
            this._IBRPreviousStructureConditionLabel.Size = new System.Drawing.Size(57, 16);
            this._IBRPreviousStructureConditionLabel.TabIndex = 13;
            this._IBRPreviousStructureConditionLabel.Text = "Latest: n";
            this._IBRPreviousStructureConditionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _IBRSummaryTableLayoutPanel
            // 
            this._IBRSummaryTableLayoutPanel.AutoSize = true;
            this._IBRSummaryTableLayoutPanel.ColumnCount = 2;
            this._IBRSummaryTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._IBRSummaryTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._IBRSummaryTableLayoutPanel.Controls.Add(this._IBRFullRatingLabel, 0, 0);
            this._IBRSummaryTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._IBRSummaryTableLayoutPanel.Location = new System.Drawing.Point(3, 231);
            this._IBRSummaryTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._IBRSummaryTableLayoutPanel.Name = "_IBRSummaryTableLayoutPanel";
            this._IBRSummaryTableLayoutPanel.RowCount = 1;
            this._IBRSummaryTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._IBRSummaryTableLayoutPanel.Size = new System.Drawing.Size(977, 16);
            this._IBRSummaryTableLayoutPanel.TabIndex = 14;
            // 
            // _IBRFullRatingLabel
            // 
            this._IBRFullRatingLabel.AutoSize = true;
            this._IBRFullRatingLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._IBRFullRatingLabel.Location = new System.Drawing.Point(3, 0);
            this._IBRFullRatingLabel.Name = "_IBRFullRatingLabel";
            this._IBRFullRatingLabel.Size = new System.Drawing.Size(85, 16);
            this._IBRFullRatingLabel.TabIndex = 6;
            this._IBRFullRatingLabel.Text = "IBR Rating: n";
            // 
            // _IBRMemoButton
            // 
            this._IBRMemoButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._IBRMemoButton.AutoSize = true;
            this._IBRMemoButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._IBRMemoButton.Location = new System.Drawing.Point(866, 902);
            this._IBRMemoButton.Margin = new System.Windows.Forms.Padding(1, 1, 3, 0);
            this._IBRMemoButton.MinimumSize = new System.Drawing.Size(23, 39);
            this._IBRMemoButton.Name = "_IBRMemoButton";
            this._IBRMemoButton.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._IBRMemoButton.Size = new System.Drawing.Size(122, 39);
            this._IBRMemoButton.TabIndex = 20;
            this._IBRMemoButton.Text = "Add/Edit Memo";
            this._IBRMemoButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._IBRMemoButton.UseVisualStyleBackColor = true;
            this._IBRMemoButton.Click += new System.EventHandler(this._IBRMemoButton_Click);
            // 
            // RoadRatingForm
            // 
            this.AutoHidePortion = 0.75D;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(0, 650);
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(993, 1053);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this._MainTableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.Icon = global::VELVATEC.Roadsoft.LDC.Road.Properties.Resources.ratings_icon;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "RoadRatingForm";
            this.Text = "Rating";
            this.Load += new System.EventHandler(this.RoadRatingForm_Load);
            this._SurfaceTableLayoutPanel.ResumeLayout(false);
            this._BaseTableLayoutPanel.ResumeLayout(false);
            this._DrainTableLayoutPanel.ResumeLayout(false);
            this._RideTableLayoutPanel.ResumeLayout(false);
            this._PASERButtonTableLayoutPanel.ResumeLayout(false);
            this._PASERButtonTableLayoutPanel.PerformLayout();
            this._MainTableLayoutPanel.ResumeLayout(false);
            this._MainTableLayoutPanel.PerformLayout();
            this._PaserQRCommentsTableLayoutPanel.ResumeLayout(false);
            this._PaserQRCommentsTableLayoutPanel.PerformLayout();
            this._SurfaceSubtypeTableLayoutPanel.ResumeLayout(false);
            this._SurfaceSubtypeTableLayoutPanel.PerformLayout();
            this._LanesTableLayoutPanel.ResumeLayout(false);
            this._LanesTableLayoutPanel.PerformLayout();
            this._PASERRatingTableLayoutPanel.ResumeLayout(false);
            this._PASERRatingTableLayoutPanel.PerformLayout();
            this._TreatmentTableLayoutPanel.ResumeLayout(false);
            this._TreatmentTableLayoutPanel.PerformLayout();
            this._IBRRatingTableLayoutPanel.ResumeLayout(false);
            this._IBRRatingTableLayoutPanel.PerformLayout();
            this._IBRWidthTableLayoutPanel.ResumeLayout(false);
            this._IBRWidthTableLayoutPanel.PerformLayout();
            this._IBRDrainageTableLayoutPanel.ResumeLayout(false);
            this._IBRDrainageTableLayoutPanel.PerformLayout();
            this._IBRStructureTableLayoutPanel.ResumeLayout(false);
            this._IBRStructureTableLayoutPanel.PerformLayout();
            this._IBRSummaryTableLayoutPanel.ResumeLayout(false);
            this._IBRSummaryTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
