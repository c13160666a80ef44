/*
 * Maps rows of LMARK_LinearType to LinearMarkType objects and back. Partials and safety priority
 * are stored as IDs and turned back into objects through the Lookups tables. Images are stored as
 * raw bytes: an empty array on write stands for no image, and on read it gives the built-in
 * default picture. Create returns an object whose ID comes from SQLite's last_insert_rowid. Save
 * and Delete key on the object's ID.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.WinForms.BindingLists;
using VELVATEC.Common.DB;
using VELVATEC.Roadsoft.PavementMark.OM;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared;

namespace VELVATEC.LDC.PavementMark.Linear
{
  public class LinearMarkTypeDAL : DALBase, ILinearMarkTypeDAL
  {
    /// <summary>
    /// The insert and the SELECT of last_insert_rowid run as one batch, so the scalar returned is
    /// the ID of the row just inserted.
    /// </summary>
    private const string _CREATE = @"INSERT INTO LMARK_LinearType (Name, Description, Abbreviation, UserDefined, DisplayPriority, SafetyPriority, IsDouble, LeftPartial, RightPartial, Image) 
                                 VALUES(@Name, @Description, @Abbreviation, @UserDefined, @DisplayPriority, @SafetyPriority, @IsDouble, @LeftPartial, @RightPartial, @Image); 
          SELECT last_insert_rowid() AS [ID]";

    private const string _RETRIEVE_BY_ID = @"SELECT ID, Name, Description, Abbreviation, UserDefined, DisplayPriority, SafetyPriority, IsDouble, LeftPartial, RightPartial, Image
            FROM LMARK_LinearType
            WHERE LMARK_LinearType.ID=@ID";

    /// <summary>
    /// A type matches when either its left or its right partial has the given color. The inner
    /// joins drop any type whose partial IDs have no LMARK_LinearPartial row.
    /// </summary>
    private const string _RETRIEVE_MARK_TYPES_BY_COLOR = @"SELECT LMARK_LinearType.ID, LMARK_LinearType.Name, LMARK_LinearType.Description, LMARK_LinearType.Abbreviation, LMARK_LinearType.UserDefined, LMARK_LinearType.DisplayPriority, LMARK_LinearType.SafetyPriority, LMARK_LinearType.IsDouble, LeftPartial, RightPartial, Image
            FROM LMARK_LinearType
               INNER JOIN LMARK_LinearPartial lpOne ON lpOne.ID=LMARK_LinearType.LeftPartial
               INNER JOIN LMARK_LinearPartial lpTwo ON lpTwo.ID=LMARK_LinearType.RightPartial
            WHERE lpOne.Color=@ColorID OR lpTwo.Color=@ColorID";

    private const string _RETRIEVE = @"SELECT ID, Name, Description, Abbreviation, UserDefined, DisplayPriority, SafetyPriority, IsDouble, LeftPartial, RightPartial, Image
            FROM LMARK_LinearType";

    private const string _UPDATE = @"UPDATE LMARK_LinearType 
            SET Name=@Name,
                Description=@Description,
                Abbreviation=@Abbreviation,
                DisplayPriority=@DisplayPriority,
                SafetyPriority=@SafetyPriority,
                UserDefined=@UserDefined,
                IsDouble=@IsDouble,
                LeftPartial=@LeftPartial,
                RightPartial=@RightPartial,
                Image=@Image
            WHERE ID=@ID";

    public LinearMarkTypeDAL(IDBConnectionProvider connectionProvider)
      : base(connectionProvider)
    {
    }

    /// <summary>
    /// Builds one LinearMarkType per row, in the order the query returned the rows. An empty table
    /// gives an empty list.
    /// </summary>
    private SortableBindingList<LinearMarkType> PopulateList(System.Data.DataTable typeTable)
    {
      SortableBindingList<LinearMarkType> list = new SortableBindingList<LinearMarkType>();
      foreach (System.Data.DataRow row in typeTable.Rows)
      {
        list.Add(PopulateMarkType(row));
      }
      return list;
    }

    /// <summary>
    /// Numeric columns are read through ToString and int.Parse, so a NULL in ID, either partial,
    /// DisplayPriority or SafetyPriority gives an empty string and throws FormatException.
    /// </summary>
    private LinearMarkType PopulateMarkType(System.Data.DataRow row)
    {
      int typeID = int.Parse(row["ID"].ToString());
      // The stored partial IDs are resolved through the in-memory lookup, not re-read from
      // LMARK_LinearPartial.
      LinearMarkTypePartial left = Lookups.PartialLookup.GetByID(int.Parse(row["LeftPartial"].ToString()));
      LinearMarkTypePartial right = Lookups.PartialLookup.GetByID(int.Parse(row["RightPartial"].ToString()));
      String name = row["Name"].ToString();
      String abbreviation = row["Abbreviation"].ToString();
      String description = row["Description"].ToString();
      bool isDouble = SharedUtils.ParseBool(row["IsDouble"].ToString());
      int priority = int.Parse(row["DisplayPriority"].ToString());
      SafetyPriorityLookupValue safetyPriority = Lookups.SafetyPriorityLookup.GetByID(int.Parse(row["SafetyPriority"].ToString()));
      bool userDefined = SharedUtils.ParseBool(row["UserDefined"].ToString());
      Image image;
      // A NULL or empty image falls back to the built-in default picture.
      if (row["Image"].GetType() != typeof(System.DBNull) && ((byte[])row["Image"]).Length > 0)
      {
        MemoryStream stream = new MemoryStream((byte[])row["Image"]);
        // The stream stays open for the image's lifetime, as GDI+ requires.
        image = Image.FromStream(stream);
      }
      else
      {
        image = VELVATEC.PavementMark.Shared.Linear.LinearMarkResources.DefaultLinearMarkTypeImage;
      }

      return new LinearMarkType(typeID, name, abbreviation, description, userDefined, left, right, isDouble, priority, safetyPriority, image);
    }

    /// <summary>
    /// A null image is stored as an empty byte array. Otherwise the image is saved in its
    /// RawFormat, so its original encoding is kept.
    /// </summary>
    public LinearMarkType Create(string name, string abbreviation, string description, bool userDefined, int priority, SafetyPriorityLookupValue safetyPriority, LinearMarkTypePartial left, LinearMarkTypePartial right, bool isDouble, Image image)
    {
      System.IO.MemoryStream ms = new System.IO.MemoryStream();
      byte[] imageBytes = new byte[0];
      if (image != null)
      {
        image.Save(ms, image.RawFormat);
        imageBytes = ms.ToArray();
      }

      // The returned object carries the caller's image and values rather than a re-read row. A
      // later Retrieve of a type created with a null image returns the default picture instead.
      return new LinearMarkType(int.Parse(DALUtils.Inline.GetScalar(ConnectionProvider, _CREATE,
        "@Name", name,
        "@Description", description,
        "@Abbreviation", abbreviation,
        "@UserDefined", userDefined,
        "@DisplayPriority", priority,
        "@SafetyPriority", safetyPriority.ID,
        "@LeftPartial", left.ID,
        "@RightPartial", right.ID,
        "@IsDouble", isDouble,
        "@Image", imageBytes).ToString()),
        name, 
        abbreviation, 
        description, 
        userDefined, 
        left, 
        right, 
        isDouble,
        priority,
        safetyPriority,
        image);
    }

    /// <summary>
    /// Rows[0] throws when no row has typeID, so callers must pass an existing ID.
    /// </summary>
    public LinearMarkType Retrieve(int typeID)
    {
      System.Data.DataTable table = DALUtils.Inline.GetDataTable(
        ConnectionProvider,
        _RETRIEVE_BY_ID,
        "@ID", typeID);
      System.Data.DataRow row = table.Rows[0]; 

      return PopulateMarkType(row);
    }

    /// <summary>
    /// Returns an empty list when no partial has the color.
    /// </summary>
    public SortableBindingList<LinearMarkType> Retrieve(ColorLookupValue color)
    {
      System.Data.DataTable table = DALUtils.Inline.GetDataTable(
        ConnectionProvider,
        _RETRIEVE_MARK_TYPES_BY_COLOR,
        "@ColorID", color.ID);

      return PopulateList(table);
    }

    public SortableBindingList<LinearMarkType> Retrieve()
    {
      System.Data.DataTable table = DALUtils.Inline.GetDataTable(
        ConnectionProvider,
        _RETRIEVE);

      return PopulateList(table);
    }

    public void Save(LinearMarkType type)
    {
      System.IO.MemoryStream ms = new System.IO.MemoryStream();
      // As in Create, a missing image is stored as an empty byte array. RawFormat keeps the encoding
      // the image was loaded with.
      byte[] image = new byte[0];
      if (type.Image != null)
      {
        type.Image.Save(ms, type.Image.RawFormat);
        image = ms.ToArray();
      }
      // The row is matched by type.ID. If that ID has no row, the update changes nothing and no
      // error is raised.
      DALUtils.Inline.ExecuteNonQuery(
        ConnectionProvider,
        _UPDATE,
        "@ID", type.ID,
        "@Name", type.Name,
        "@Description", type.Description,
        "@Abbreviation",type.Abbreviation,
        "@UserDefined", type.UserDefined,
        "@DisplayPriority",type.DisplayPriority,
        "@SafetyPriority", type.SafetyPriority.ID,
        "@LeftPartial", type.LeftPartial.ID,
        "@RightPartial", type.RightPartial.ID,
        "@IsDouble", type.IsDouble,
        "@Image", image);
    }

    /// <summary>
    /// Deletes only the type row. The partials it refers to stay in LMARK_LinearPartial.
    /// </summary>
    public void Delete(LinearMarkType type)
    {
      DALUtils.Inline.ExecuteNonQuery(
        ConnectionProvider,
        "DELETE FROM LMARK_LinearType WHERE ID=@ID",
        "@ID", type.ID);
    }

    /// <summary>
    /// Takes the first entry of the cached lookup, not a database row. First throws if the lookup
    /// is empty.
    /// </summary>
    public LinearMarkType Default()
    {
      return Lookups.LinearMarkTypeLookup.First();
    }   
  }
}
