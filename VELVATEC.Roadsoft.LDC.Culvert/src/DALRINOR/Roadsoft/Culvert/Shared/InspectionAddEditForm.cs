using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;

namespace DALRINOR.Roadsoft.Culvert.Shared
{
    /// <summary>
    /// The dialog that adds or edits a culvert inspection (CULV_Inspection): date, inspector, memo, the vicinity and
    /// appurtenant structure ratings and the barrel ratings of the culvert's material.
    /// </summary>
    public class InspectionAddEditForm : RSLDCBaseForm
    {
        /// <summary>
        /// AddInspection passes the ratings in this order, so it must match the order of the rating
        /// parameters in the Inspection constructor.
        /// </summary>
        private static readonly PropertyInfo[] RatingProperties = typeof(Inspection).GetProperties()
            .Where(p => p.PropertyType == typeof(InspectionRating)).ToArray();

        private readonly Inspection _Inspection;
        private readonly VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid { Dock = DockStyle.Fill };

        private InspectionAddEditForm(VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert, Inspection inspection, bool isNew)
        {
            _Inspection = inspection;
            Text = isNew ? "Add Inspection" : "Edit Inspection";
            ClientSize = new Size(460, 620);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            Button ok = new Button { Text = "Save", Image = VELVATEC.Roadsoft.Shared.Properties.Resources.accept, AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Image = VELVATEC.Roadsoft.Shared.Properties.Resources.cancel, AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(_SmartPropertyGrid);
            Controls.Add(buttons);
            CancelButton = cancel;
            ok.Click += OkButton_Click;

            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            // The culvert's material decides which barrel element rows are shown.
            PopulateGrid(culvert.MaterialType);
        }

        /// <summary>
        /// Adds an inspection of the culvert dated today; true when one was saved.
        /// </summary>
        public static bool AddInspection(VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert, string inspector, bool modal)
        {
            // The arguments are: ID, culvert ID, date, inspector, memo, one value per rating, and
            // a trailing flag. With 20 ratings that makes 26 arguments.
            object[] args = new object[3 + 2 + RatingProperties.Length + 1];
            // ID 0 marks an inspection that has not been stored yet.
            args[0] = 0;
            args[1] = culvert.ID;
            args[2] = DateTime.Today;
            // A null inspector becomes an empty string.
            args[3] = inspector ?? "";
            args[4] = "";
            for (int i = 0; i < RatingProperties.Length; i++)
                args[5 + i] = InspectionRating.NotRated;
            args[args.Length - 1] = true;
            // The constructor is picked by the count and types of the arguments. If they do not
            // match any constructor, this throws.
            Inspection inspection = (Inspection)Activator.CreateInstance(typeof(Inspection), args);
            return Show(culvert, inspection, true);
        }

        /// <summary>
        /// Edits a stored inspection; true when it was saved, otherwise its values are put back.
        /// </summary>
        public static bool EditInspection(VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert, Inspection inspection, bool modal)
        {
            // The grid writes into the inspection directly. These values are kept so that a
            // cancelled edit can be undone.
            object[] saved = RatingProperties.Select(p => p.GetValue(inspection)).ToArray();
            DateTime date = inspection.InspectionDate;
            string inspector = inspection.Inspector, memo = inspection.Memo;
            if (Show(culvert, inspection, false))
                return true;
            for (int i = 0; i < RatingProperties.Length; i++)
                RatingProperties[i].SetValue(inspection, saved[i]);
            inspection.InspectionDate = date;
            inspection.Inspector = inspector;
            inspection.Memo = memo;
            // Putting the old values back must not leave the inspection marked as changed.
            inspection.DataChanged = false;
            return false;
        }

        private static bool Show(VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert, Inspection inspection, bool isNew)
        {
            using (InspectionAddEditForm form = new InspectionAddEditForm(culvert, inspection, isNew))
                return form.ShowDialog() == DialogResult.OK;
        }

        private void PopulateGrid(MaterialType materialType)
        {
            PropertyEnumerator root = _SmartPropertyGrid.AppendRootCategory(0, "Inspection");
            _SmartPropertyGrid.AppendProperty(root, 0, "Inspection Date", _Inspection, "InspectionDate", "");
            _SmartPropertyGrid.AppendProperty(root, 0, "Inspector", _Inspection, "Inspector", "").Property.Value.Validator = new PropertyValidatorStringLength(50);
            PropertyEnumerator memo = _SmartPropertyGrid.AppendProperty(root, 0, "Memo", _Inspection, "Memo", "");
            memo.Property.Look = new PropertyMultilineEditLook();
            memo.Property.HeightMultiplier = 3;

            AppendRatings("Vicinity and Appurtenant Structures", "VicinityAndAppurtenantStructures", "vas");
            // For corrugated metal the prefix is "cbMetal". A material with no elements gives "cb"
            // plus null, which is "cb".
            AppendRatings("Culvert Barrel", "CulvertBarrel", "cb" + MaterialPrefix(materialType));

            _SmartPropertyGrid.AdjustLabelColumn();
            _SmartPropertyGrid.Refresh();
        }

        /// <summary>
        /// Returns null for any material that has no barrel element ratings.
        /// </summary>
        private static string MaterialPrefix(MaterialType materialType)
        {
            switch (materialType)
            {
                case MaterialType.CorrugatedMetal: return "Metal";
                case MaterialType.Concrete:
                case MaterialType.Plastic:
                case MaterialType.Masonry:
                case MaterialType.Timber: return materialType.ToString();
                default: return null;
            }
        }

        /// <summary>
        /// The overall rating, then one row per element whose name starts with the prefix (none when the culvert's
        /// material has no elements).
        /// </summary>
        private void AppendRatings(string label, string overall, string prefix)
        {
            PropertyEnumerator category = _SmartPropertyGrid.AppendRootCategory(0, label);
            _SmartPropertyGrid.AppendProperty(category, 0, "Overall", _Inspection, overall, "");
            // A bare "cb" prefix would match every barrel element, so the rows are skipped for it,
            // as they are for null.
            if (prefix == null || prefix == "cb") return;
            foreach (PropertyInfo property in RatingProperties.Where(p => p.Name.StartsWith(prefix, StringComparison.Ordinal)))
            {
                // The row label is the property name with the prefix removed.
                string element = property.Name.Substring(prefix.Length);
                // A space is inserted between a lower-case letter and an upper-case letter, so
                // "HeadWall" becomes "Head Wall".
                _SmartPropertyGrid.AppendProperty(category, 0, Regex.Replace(element, "(?<=[a-z])(?=[A-Z])", " "), _Inspection, property.Name, "");
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Dates later than today or earlier than 1900 are rejected before anything is
                // written.
                if (_Inspection.InspectionDate > DateTime.Today || _Inspection.InspectionDate.Year < 1900)
                {
                    MessageBox.Show(this, "The inspection date must be between 1900 and today.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // A culvert may have only one inspection on a given date.
                if (VELVATEC.Roadsoft.Culvert.OM.PCL.DAL.OMDAL.Inspection.CheckDuplicateInspectionDate(_Inspection))
                {
                    MessageBox.Show(this, "This culvert already has an inspection on " + _Inspection.InspectionDate.ToShortDateString() + ".", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                _Inspection.Save();
                // The result is set only after Save succeeds. A failure is shown and the dialog
                // stays open.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
    }
}
