/*
 * Creates, updates and deletes the linear-mark default rows in LMARK_LinearDefaults. Each write is
 * paired with the matching DALBaseMobile marker call on the affected ID: SetIsNew after an insert,
 * SetIsUpdated after an update and SetIsDeleted after a delete. The Table override supplies the
 * table name that the base class reads.
 */
using DALRINOR.Common.WinForms.BindingLists;
using static VELVATEC.Common.DB.DALUtils;
using DAL = VELVATEC.Common.DB.DALUtils;
using VELVATEC.Roadsoft.PavementMark.OM;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.LDC.PavementMark.Linear
{
    #region iDal

    public class LinearDefaultDAL : DALBaseMobile, ILinearDefaultDAL
    {
        private const string _CREATE =
           @"INSERT INTO LMARK_LinearDefaults 
                                          (Name, Abbreviation, Description, UserDefined, MarkType, Material, Width, WidthUnit, Offset, OffsetUnit, OffsetSide, Recessed) 
                                          VALUES(@Name, @Abbreviation, @Description, @UserDefined, @MarkType, @Material, @Width, @WidthUnit, @Offset, @OffsetUnit, @OffsetSide, @Recessed);
                                       SELECT last_insert_rowid() AS [ID]";

        private const string _TABLE =
            @"LMARK_LinearDefaults";

        private const string _UPDATE =
           @"UPDATE LMARK_LinearDefaults SET Name=@Name, Abbreviation=@Abbreviation, Description=@Description, UserDefined=@UserDefined, MarkType=@MarkType, 
                                             Material=@Material, Width=@Width, WidthUnit=@WidthUnit,
                                             Offset=@Offset, OffsetUnit=@OffsetUnit, OffsetSide=@OffsetSide, Recessed=@Recessed
                                       WHERE ID=@ID;";

        /// <summary>
        /// Overrides the base class's Table so it works against LMARK_LinearDefaults.
        /// </summary>
        protected override string Table
        {
            get
            {
                return _TABLE;
            }
        }

        public LinearDefaultDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {

        }

        /// <summary>
        /// Lookup-valued arguments are stored by their ID, while the WidthUnit and OffsetUnit enums
        /// go in as parameter values directly. The OffsetSide column takes unitLookupValue.ID.
        /// </summary>
        public LinearMarkDefaultLookupValue Create(string name, string abbreviation, string description, bool userDefined, LinearMarkType markType, MaterialLookupValue material, int width, WidthUnit widthUnit, int offset, OffsetUnit offsetUnit, OffsetSideLookupValue unitLookupValue, bool recessed)
        {
            int id = int.Parse(
                DAL.Inline.GetScalar(
                    ConnectionProvider, _CREATE, 
                    "@Name", name, "@Abbreviation", abbreviation, "@Description", description, "@UserDefined", userDefined, 
                    "@MarkType", markType.ID, "@Material", material.ID, "@Width", width, "@WidthUnit", widthUnit,
                    "@Offset", offset, "@OffsetUnit", offsetUnit, "@OffsetSide", unitLookupValue.ID, "@Recessed", recessed).ToString());

            // Runs only after GetScalar has returned, because the marker needs the ID that the
            // insert produced.
            SetIsNew(id);
            return new LinearMarkDefaultLookupValue(id, name, abbreviation, description, userDefined, markType, material, width, widthUnit, offset, offsetUnit, unitLookupValue, recessed);
        }

        public void Delete(LinearMarkDefaultLookupValue val)
        {
            // Removes the row first, then records the deletion for that ID. val.ID is still
            // available from the object after the row is gone.
            DAL.Inline.ExecuteNonQuery(ConnectionProvider, "DELETE FROM LMARK_LinearDefaults WHERE ID=@ID", "@ID", val.ID);
            SetIsDeleted(val.ID);
        }

        public void Update(LinearMarkDefaultLookupValue val)
        {
            // Rewrites all twelve data columns from val, matched by ID, before SetIsUpdated flags
            // that ID.
            DAL.Inline.ExecuteNonQuery(ConnectionProvider, _UPDATE,
                "@ID", val.ID, "@Name", val.Name, "@Abbreviation", val.Abbreviation, "@Description", val.Description, "@UserDefined", val.UserDefined, "@MarkType", val.MarkType.ID, 
                    "@Material", val.Material.ID, "@Width", val.Width, "@WidthUnit", val.WidthUnit,
                    "@Offset", val.Offset, "@OffsetUnit", val.OffsetUnit, "@OffsetSide", val.OffsetSide.ID, "@Recessed", val.Recessed);
            SetIsUpdated(val.ID);
        }
    }

    #endregion
}
