/*
 * Shows a modal dialog that edits one EnhancedLookupValue in a property grid and then saves it.
 * Construction fills the grid by reflecting over the value's displayable, publicly settable
 * properties, sorted by their order value. Each property gets one of three editors: a choice list
 * for lookup-typed properties, a two-label list for custom booleans, or a plain editor carrying
 * the first validation attribute. Save checks for blanks, length limits and name uniqueness, then
 * stores the value through the lookup container. For SQL connections it then rewrites text equal
 * to the value's Name to its Description in LegendItems and in the value's own table, inside one
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VisualHint.SmartPropertyGrid;
using VELVATEC.Roadsoft.Shared.Properties;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Storage.TSQL;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.Shared.Forms
{
    /// <summary>
    /// Exposes a module list and two data tables with private setters; the only constructor shown
    /// sets none of them, so all three stay null.
    /// </summary>
    internal class EnhancedLookupTableEditViewModel
    {
        public List<string> ModuleList { get; private set; }

        public DataTable LookupsDataSource { get; private set; }
        public DataTable LookupValuesDataSource { get; private set; }

        public EnhancedLookupTableEditViewModel()
        {
        }
    }

    /// <summary>
    /// Pairs a reflected property with its display order so PopulateData can sort with orderby;
    /// LINQ ordering is stable, so properties with equal order keep reflection order.
    /// </summary>
    internal class OrderedPropertyInfo
    {
        public OrderedPropertyInfo(PropertyInfo propInfo, int order)
        {
            Prop = propInfo;
            Order = order;
        }

        public int Order { get; private set; }
        public PropertyInfo Prop { get; private set; }
    }

    public class EnhancedLookupValueEditForm : RSLDCBaseForm
    {
        /// <summary>
        /// Maps each grid row id (-1, -2, ...) to the property shown in that row.
        /// </summary>
        private readonly Dictionary<int, PropertyInfo> _PropInfos = new Dictionary<int, PropertyInfo>();
        /// <summary>
        /// Supplies the default value when none is passed, performs CreateOrUpdate on save, and
        /// provides the connection used for the follow-up SQL updates.
        /// </summary>
        private readonly IEnhancedLookup<EnhancedLookupValue> _Alt;
        /// <summary>
        /// Source of choices for properties whose type derives from LookupValue; when it is null
        /// those properties fall through to the other editor branches.
        /// </summary>
        private readonly DALRINOR.Roadsoft.Shared.PCL.ILookupManager _LookupContainer;
        /// <summary>
        /// The grid binds straight to this instance, so edits write into it as the user types; on
        /// save it is replaced by CreateOrUpdate's result.
        /// </summary>
        private EnhancedLookupValue _AltVal;
        private string _FormCaption;

        private string _ConnectionInfo;

        public EnhancedLookupValue LookupValue
        {
            get { return _AltVal; }
        }

        /// <summary>
        /// The result is read from LookupValue after the dialog closes, not from the dialog result;
        /// the cast throws if the value is not a T.
        /// </summary>
        public static T ShowDialog<T>(EnhancedLookupValue selfLookupValue, IEnhancedLookup<EnhancedLookupValue> moduleLookupsContainer, DALRINOR.Roadsoft.Shared.PCL.ILookupManager currentLookupContainer, string caption) where T : EnhancedLookupValue
        {
            var editForm = new EnhancedLookupValueEditForm(selfLookupValue, moduleLookupsContainer, currentLookupContainer, caption);
            editForm.ShowDialog();
            return (T)editForm.LookupValue;
        }

        #region constructor

        /// <summary>
        /// Builds the designer controls, button icons and grid style; the public constructor chains
        /// here so the grid exists before PopulateData runs.
        /// </summary>
        private EnhancedLookupValueEditForm()
        {
            InitializeComponent();

            this._CancelButton.Image = Resources.cancel;
            this._SaveButton.Image = Resources.accept;

            this._SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);
        }

        public EnhancedLookupValueEditForm(EnhancedLookupValue val, IEnhancedLookup<EnhancedLookupValue> lookup, DALRINOR.Roadsoft.Shared.PCL.ILookupManager lookupContainer, string caption)
            : this()
        {
            this._Alt = lookup;
            this._AltVal = val;
            this._LookupContainer = lookupContainer;
            _FormCaption = caption;

            // Must follow the field assignments above, because PopulateData reads _AltVal, _Alt
            // and _LookupContainer.
            PopulateData();
        }

        private void PopulateData()
        {
            this._SmartPropertyGrid.Clear();
            var category = this._SmartPropertyGrid.AppendRootCategory(0, "Edit");

			// A null value is replaced by the container's default, so passing null edits a new
			// entry.
			_AltVal = _AltVal ?? _Alt.Default();
            var editablePropInfos = new List<PropertyInfo>(_AltVal.GetType().GetProperties());

            var orderedDisplayEnabledProps = new List<OrderedPropertyInfo>();
            foreach (var propInfo in editablePropInfos)
            {
                // Properties without a public setter are skipped even when marked for display,
                // because the grid could not write them back.
                if (propInfo.DisplayToUser()
                    && propInfo.SetMethod != null
                    && propInfo.SetMethod.IsPublic)
                {
                    int propOrder = propInfo.Order();

                    orderedDisplayEnabledProps.Add(new OrderedPropertyInfo(propInfo, propOrder));
                }
            }

            // Ids start at 0 and are decremented before use, giving -1, -2, ... and keeping clear
            // of id 0 used by the root category; with orders 5, 1 and 3, order 1 gets -1, order 3
            // gets -2 and order 5 gets -3.
            var counter = 0;
            foreach (var propInfo in (from op in orderedDisplayEnabledProps
                                      orderby op.Order
                                      select op).Select(x => x.Prop))
            {
                PropertyInfo aProp = propInfo;
                counter--;
                this._PropInfos.Add(counter, aProp);

                var displayName = aProp.DisplayName();
                var desc = aProp.Description();
                
                // Lookup-typed properties list the container's values of that exact type; the
                // boolean branch below instead passes value/label pairs (true, label, false,
                // label) with the flag set to true.
                if (aProp.PropertyType.IsSubclassOf(typeof(LookupValue)) && this._LookupContainer != null)
                {
                    PropertyValueDisplayedAsAttribute popACBound = new PropertyValueDisplayedAsAttribute(false, (object[])_LookupContainer.FindValuesByType(aProp.PropertyType));
                    _SmartPropertyGrid.AppendProperty(category, counter, displayName, _AltVal, aProp.Name, desc, popACBound);
                }
                else if (aProp.HasCustomBooleanDisplayString())
                {
                    PropertyValueDisplayedAsAttribute popACBound = new PropertyValueDisplayedAsAttribute(true, new object[] { true, aProp.GetBooleanDisplayString(true), false, aProp.GetBooleanDisplayString(false) });
                    _SmartPropertyGrid.AppendProperty(category, counter, displayName, _AltVal, aProp.Name, desc, popACBound);
                }
                else
                {
                    var pEnum = _SmartPropertyGrid.AppendProperty(category, counter, displayName, _AltVal, aProp.Name, desc);
                    // Validation is attached only in this plain branch, and only the first
                    // attribute becomes the grid validator.
                    var validationAttrs = aProp.ValidationAttributes();
                    if (validationAttrs != null && validationAttrs.Any())
                    {
                        var validator = validationAttrs.First().ToSPGValidator();
                        pEnum.Property.Value.Validator = validator;
                    }
                }
                
            }
        }

        /// <summary>
        /// True only when Name carries UniqueAttribute and another entry in the same lookup has the
        /// same name ignoring case; the ID check keeps the value from clashing with itself on
        /// re-save.
        /// </summary>
        private bool IsntUnique()
        {
            return _AltVal.GetType().GetProperty("Name").HasAttribute<UniqueAttribute>() &&
                (from value in _AltVal.Lookup
                 where value.Name.EqualsIgnoreCase(_AltVal.Name) && value.ID != _AltVal.ID
                 select true).Any();
        }

        #endregion

        #region form events

        /// <summary>
        /// Appends the caption to the designer title, so caption "Roads" gives "Edit Lookup:
        /// Roads"; an empty caption leaves it unchanged.
        /// </summary>
        private void EnhancedLookupValueEditForm_Load(object sender, EventArgs e)
        {
            try
            {
                if (!String.IsNullOrEmpty(this._FormCaption))
                {
                    this.Text += ": " + this._FormCaption;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
                this.Close();
            }
        }

        /// <summary>
        /// Checks run in order and only the first failure is reported, leaving the form open;
        /// exceptions are shown and also keep it open.
        /// </summary>
        private void _SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._AltVal.IsBlank())
                {
                    MessageBox.Show(this, "All data must be entered to save.", "Cannot Save", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if (this._AltVal.IsTooLong())
                {
                    String messageAddon = "Maximum length of";
                    // A limit of -1 means unlimited and is left out. With limits 10, 50 and 20 the
                    // text becomes "Maximum length of Abbreviation is 10, Description is 50, and
                    // Name is 20"; with Name unlimited the trailing comma is trimmed, giving
                    // "Abbreviation is 10, and Description is 50".
                    int numLimits = 0;
                    if (!this._AltVal.AbbreviationMaxLength.Equals(-1))
                    {
                        messageAddon += " Abbreviation is " + this._AltVal.AbbreviationMaxLength + ",";
                        numLimits++;
                    }
                    if (!this._AltVal.DescriptionMaxLength.Equals(-1))
                    {
                        messageAddon += " Description is " + this._AltVal.DescriptionMaxLength + ",";
                        numLimits++;
                    }
                    if (!this._AltVal.NameMaxLength.Equals(-1))
                    {
                        messageAddon += " Name is " + this._AltVal.NameMaxLength;
                        numLimits++;
                    }

                    messageAddon = messageAddon.TrimEnd(new char[] { ',' });

                    if (numLimits > 1)
                    {
                        messageAddon = messageAddon.Insert(messageAddon.LastIndexOf(',') + 1, " and");
                    }

                    MessageBox.Show(this, messageAddon, "Length Too Long", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if (this.IsntUnique())
                {
                    MessageBox.Show(this, "Lookup Name must be unique", "Length Too Long", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // The stored result replaces the edited instance, so the later updates and
                    // LookupValue use what the container returned.
                    _AltVal = this._Alt.CreateOrUpdate(ref _AltVal);

                    // Only SQL Server connection providers get the follow-up updates; others go
                    // straight to closing.
                    if (this._Alt.ConnectionProvider is SqlDBConnectionInfo)
                    {
                        this._ConnectionInfo = this._Alt.ConnectionProvider.ADONETConnectionString;

                        using (var con = new System.Data.SqlClient.SqlConnection(this._ConnectionInfo))
                        {
                            string sql = String.Empty;

                            con.Open();
                            // Both updates share one transaction and commit together; if either
                            // throws before Commit, disposing the transaction rolls the work back.
                            using (var trans = con.BeginTransaction())
                            {
                                // Each update is guarded by its own existence check, so a missing
                                // table is skipped rather than failing the save.
                                if (TableExists(trans, "[dbo].[LegendItems]"))
                                {
                                    sql = "  UPDATE [dbo].[LegendItems]" +
                                          "                      SET Label = @NewValue" +
                                          "                      WHERE Label = @OldValue";

                                    DAL.Inline.ExecuteNonQuery(trans, sql, "@NewValue", _AltVal.Description, "@OldValue", _AltVal.Name);
                                }

                                // A null Table becomes an empty name, for which OBJECT_ID yields
                                // null, so that update is skipped.
                                if (TableExists(trans, _AltVal.Table ?? ""))
                                {
                                    sql = "  UPDATE " + _AltVal.Table +
                                          "                         SET Description = @NewValue" +
                                          "                         WHERE Description = @OldValue";

                                    DAL.Inline.ExecuteNonQuery(trans, sql, "@NewValue", _AltVal.Description, "@OldValue", _AltVal.Name);
                                }

                                trans.Commit();                                
                            }
                        }
                    }

                    // Reached only after every check and write succeeds.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// OBJECT_ID returns null for an unknown name, so the query yields 0 or 1; the scalar is
        /// compared as the string "1".
        /// </summary>
        public static bool TableExists(System.Data.SqlClient.SqlTransaction trans, string tableName)
        {
            var query = "SELECT CASE WHEN OBJECT_ID(@TableName) IS NULL THEN 0 ELSE 1 END";

            if (DAL.Inline.GetScalar(trans, query, "@TableName", tableName).ToSafeString() == "1")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Also bound through the button's DialogResult property, so closing as cancelled happens
        /// either way.
        /// </summary>
        private void _CancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }
        #endregion

        #region Designer code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnhancedLookupValueEditForm));
            this._RooTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._CancelButton = new System.Windows.Forms.Button();
            this._SaveButton = new System.Windows.Forms.Button();
            this._RooTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _RooTableLayoutPanel
            // 
            this._RooTableLayoutPanel.ColumnCount = 2;
            this._RooTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RooTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._RooTableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 0);
            this._RooTableLayoutPanel.Controls.Add(this._CancelButton, 1, 1);
            this._RooTableLayoutPanel.Controls.Add(this._SaveButton, 0, 1);
            this._RooTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RooTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RooTableLayoutPanel.Name = "_RooTableLayoutPanel";
            this._RooTableLayoutPanel.RowCount = 2;
            this._RooTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RooTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._RooTableLayoutPanel.Size = new System.Drawing.Size(298, 350);
            this._RooTableLayoutPanel.TabIndex = 10;
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._RooTableLayoutPanel.SetColumnSpan(this._SmartPropertyGrid, 2);
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 3);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.BonusVSGridView;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.Color.WhiteSmoke;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(292, 311);
            this._SmartPropertyGrid.TabIndex = 4;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.BonusVSGridView;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            // 
            // _CancelButton
            // 
            this._CancelButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._CancelButton.Location = new System.Drawing.Point(220, 320);
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.Size = new System.Drawing.Size(75, 27);
            this._CancelButton.TabIndex = 8;
            this._CancelButton.Text = "Cancel";
            this._CancelButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._CancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._CancelButton.UseVisualStyleBackColor = true;
            this._CancelButton.Click += new System.EventHandler(this._CancelButton_Click);
            // 
            // _SaveButton
            // 
            this._SaveButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._SaveButton.Location = new System.Drawing.Point(139, 320);
            this._SaveButton.Name = "_SaveButton";
            this._SaveButton.Size = new System.Drawing.Size(75, 27);
            this._SaveButton.TabIndex = 7;
            this._SaveButton.Text = "Save";
            this._SaveButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._SaveButton.UseVisualStyleBackColor = true;
            this._SaveButton.Click += new System.EventHandler(this._SaveButton_Click);
            // 
            // EnhancedLookupValueEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(298, 350);
            this.Controls.Add(this._RooTableLayoutPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EnhancedLookupValueEditForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Lookup";
            this.Load += new System.EventHandler(this.EnhancedLookupValueEditForm_Load);
            this._RooTableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);

        }
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _RooTableLayoutPanel;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private System.Windows.Forms.Button _CancelButton;
        private System.Windows.Forms.Button _SaveButton;

        #endregion
    }

    /// <summary>
    /// Same behaviour as the form's own static ShowDialog, offered through a separate static class.
    /// </summary>
    public static class EnhancedLookupValueEdit
    {
        public static T ShowDialog<T>(EnhancedLookupValue selfLookupValue, IEnhancedLookup<EnhancedLookupValue> moduleLookupsContainer, DALRINOR.Roadsoft.Shared.PCL.ILookupManager currentLookupContainer, string caption) where T : EnhancedLookupValue
        {
            var editForm = new EnhancedLookupValueEditForm(selfLookupValue, moduleLookupsContainer, currentLookupContainer, caption);
            editForm.ShowDialog();
            return (T)editForm.LookupValue;
        }
    }
}
