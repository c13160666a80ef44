using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using VELVATEC.Roadsoft.Guardrail.OM;
using VELVATEC.Roadsoft.Shared;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    /// <summary>
    /// Shown after a guardrail was added with the default beams, posts and blocks: lists the materials the defaults
    /// gave the new guardrail so the crew can keep each one (with its quantity set to what was found in the field) or
    /// drop it. OK writes the changes; Cancel keeps the materials as the defaults made them.
    /// </summary>
    public class DefaultMtrlApplyForm : RSLDCBaseForm
    {
        private const string KEEP = "Keep";
        private const string QUANTITY = "Quantity";

        private readonly int _GuardrailID;
        private readonly DataTable _Materials = new DataTable();
        private readonly DataGridView _Grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };

        public DefaultMtrlApplyForm(GuardrailDataManager guardrailDataManager, long grailID)
        {
            // A checked cast: an ID outside the int range throws OverflowException here instead of
            // wrapping to a wrong ID.
            _GuardrailID = checked((int)grailID);

            Text = "Apply Default Materials";
            Size = new Size(560, 320);
            StartPosition = FormStartPosition.CenterParent;
            var okButton = new Button { Text = "OK", Dock = DockStyle.Right };
            // Cancel closes through its DialogResult and writes nothing. OK has no DialogResult,
            // so the dialog stays open until OkButton_Click has written every row.
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            okButton.Click += OkButton_Click;
            AcceptButton = okButton;
            CancelButton = cancelButton;
            var bottom = new Panel { Dock = DockStyle.Bottom, Height = 34, Padding = new Padding(4) };
            bottom.Controls.Add(new Label { Text = "Guardrail " + guardrailDataManager.CurrentGuardrail?.UserGrailID, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft });
            bottom.Controls.Add(okButton);
            bottom.Controls.Add(cancelButton);
            // The Fill grid is added before the bottom panel, so the panel is docked first and the
            // grid takes the space left over.
            Controls.Add(_Grid);
            Controls.Add(bottom);

            LoadMaterials();
        }

        /// <summary>
        /// One row per beam, post and block of the guardrail; only Keep and Quantity can be edited.
        /// </summary>
        private void LoadMaterials()
        {
            _Materials.Columns.Add(KEEP, typeof(bool));
            _Materials.Columns.Add("Material", typeof(string));
            _Materials.Columns.Add("Type", typeof(string));
            _Materials.Columns.Add("Size", typeof(string));
            // This is typed short to match Material.Quantity. OkButton_Click unboxes it as short,
            // so changing the type breaks the cast.
            _Materials.Columns.Add(QUANTITY, typeof(short));
            _Materials.Columns.Add("Description", typeof(string));
            // Each row carries its Material in a hidden column, so OK can delete or save it
            // without reading it again.
            _Materials.Columns.Add("Row", typeof(Material));
            _Materials.Columns.Add("TypeID", typeof(int));

            // The order of this array sets the row order: beams, then posts, then blocks.
            foreach (MaterialType materialType in new[] { MaterialType.Beam, MaterialType.Post, MaterialType.Block })
            {
                using (DataTable table = DAL.OMDAL.Material.GetMaterials(_GuardrailID, materialType))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        int typeID = row["Type"].ToValueOrDefault<int>();
                        var material = new Material(row["ID"].ToValueOrDefault<int>(), _GuardrailID, row["sDesc"].ToSafeString(), materialType,
                            row["Quantity"].ToValueOrDefault<short>(), row["sSize"].ToSafeString());
                        // Every row starts with Keep ticked, so pressing OK without edits deletes
                        // nothing.
                        _Materials.Rows.Add(true, materialType.ToString(), TypeName(materialType, typeID), material.Size, material.Quantity,
                            material.Description, material, typeID);
                    }
                }
            }

            _Grid.DataSource = _Materials;
            // The grid creates its columns only when binding completes. Setting ReadOnly and
            // Visible earlier would find no columns.
            _Grid.DataBindingComplete += (s, e) =>
            {
                foreach (DataGridViewColumn column in _Grid.Columns)
                    column.ReadOnly = column.Name != KEEP && column.Name != QUANTITY;
                _Grid.Columns["Row"].Visible = false;
                _Grid.Columns["TypeID"].Visible = false;
            };
        }

        private static string TypeName(MaterialType materialType, int typeID)
        {
            switch (materialType)
            {
                case MaterialType.Beam: return Lookups.BeamLookup.GetByID(typeID)?.Name;
                case MaterialType.Post: return Lookups.PostLookup.GetByID(typeID)?.Name;
                // Any type other than Beam or Post is looked up as a block. An unknown type ID
                // leaves the name null.
                default: return Lookups.BlockLookup.GetByID(typeID)?.Name;
            }
        }

        /// <summary>
        /// Deletes the materials not kept and saves the changed quantities of the others.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Pushes a cell still being edited into the table, so the loop reads the last
                // ticked box or typed quantity.
                _Grid.EndEdit();
                foreach (DataRow row in _Materials.Rows)
                {
                    var material = (Material)row["Row"];
                    // Unticked rows are deleted whatever their quantity.
                    if (!(bool)row[KEEP])
                    {
                        material.Delete();
                    }
                    else if ((short)row[QUANTITY] != material.Quantity)
                    {
                        material.Quantity = (short)row[QUANTITY];
                        material.Save((int)row["TypeID"]);
                    }
                }
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // A failing delete or save stops the loop. Rows handled before it stay written,
                // and the dialog stays open.
                ex.DisplayException(this);
            }
        }
    }
}
