using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

namespace VELVATEC.Roadsoft.Guardrail.OM
{
  /// <summary>
  /// A class representing a guardrail post.
  /// </summary>
  public class Post : Material, INotifyPropertyChanged, IAssociatedModel<Post>
  {
    #region static memebers
    /// <summary>
    /// returns a list of posts for the specified guardrail
    /// </summary>
    /// <param name="guardrailID">whose post we are searching for.</param>
    /// <returns></returns>
    public static IEnumerable<Post> GetPosts(int guardrailID)
    {
      List<Post> posts = new List<Post>();
      // Returns only Post-type materials for this guardrail; an empty table gives an empty list.
      using (DataTable dt = DAL.OMDAL.Material.GetMaterials(guardrailID, MaterialType.Post))
      {
        foreach (DataRow dr in dt.Rows)
        {
          // The direct casts require id and Type to be int and Quantity to be a short in the
          // table; any other type throws InvalidCastException.
          int id = (int)dr["id"];
          MaterialType t = MaterialType.Post;
          string size = dr["sSize"].ToString();
          short quant = (short)dr["Quantity"];
          string desc = dr["sDesc"].ToString();
          // The type ID is resolved against the cached post lookup, so a newly added type may need
          // RefreshLookups first.
          PostLookupValue type = Lookups.PostLookup.GetByID((int)dr["Type"]);

          Post m = new Post(id, guardrailID, desc, t, quant, size, type);

          posts.Add(m);
        }
      }
      return posts;
    }

    /// <summary>
    /// returns the post with the specified materialID for the specified guardrail.
    /// </summary>
    /// <param name="guardrailID">whose post we are retrieving</param>
    /// <param name="materialID">for the post we want</param>
    /// <returns></returns>
    /// <exception cref="GuardrailOMException">thrown if the result from the database is not unique</exception>
    public static Post GetPost(int guardrailID, int materialID)
    {
      Post post = null;
      using (DataTable dt = DAL.OMDAL.Material.GetMaterial(guardrailID, materialID))
      {
        // Zero or duplicate rows are both treated as errors rather than returning null.
        if (dt.Rows.Count != 1)
        {
          // For example, an unknown materialID gives "0 rows returns when 1 was expected."
          throw new GuardrailOMException(dt.Rows.Count + " rows returns when 1 was expected.");
        }
        DataRow dr = dt.Rows[0];
        // The material type is set to Post without reading it from the row.
        MaterialType t = MaterialType.Post;
        string size = dr["sSize"].ToString();
        short quant = (short)dr["Quantity"];
        string desc = dr["sDesc"].ToString();
        PostLookupValue type = Lookups.PostLookup.GetByID((int)dr["Type"]);
        post = new Post(materialID, guardrailID, desc, t, quant, size, type);
      }

      return post;
    }
    #endregion

    // member fields
    PostLookupValue _PostType = Lookups.PostLookup.GetByID(0);

    /// <summary>
    /// Initializes a new instance of the <see cref="Post"/> class.
    /// </summary>
    /// <param name="id">The ID of the post.</param>
    /// <param name="guardrailID">The guardrail.</param>
    /// <param name="description">A description of the post.</param>
    /// <param name="materialType">The material type.</param>
    /// <param name="quantity">The number of posts.</param>
    /// <param name="size">The size of the post.</param>
    /// <param name="postType">The type of post.</param>
    public Post(int id, int guardrailID, string description, MaterialType materialType, short quantity, string size,
      PostLookupValue postType)
      : base(id, guardrailID, description, materialType, quantity, size)
    {
      // The field initializer runs first and is replaced here by the value passed in.
      _PostType = postType;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Post"/> class.
    /// </summary>
    /// <param name="guardrailID">whose post we are initializing</param>
    public Post(int guardrailID)
      : base(-1, guardrailID, "", MaterialType.Post, 0, "")
    {
      // ID -1 marks a post not yet stored; Create inserts it.
      _PostType = Lookups.PostLookup.GetByID(0);
    }

    /// <summary>
    /// default constructor
    /// </summary>
    public Post()
    {
      // Sets the same ID 0 default as the field initializer.
      _PostType = Lookups.PostLookup.GetByID(0);
    }

    #region public properties
    /// <summary>
    /// The type of post.
    /// </summary>
    [Description("The type of post.")]
    [DisplayName("Post Type")]
    [View(DALRINOR.Common.Extensions.PCL.ViewType.DropDownList, PropertyGridAppendRule.None, 3)]
    [LookupProperty("PostLookup", true)]
    [System.ComponentModel.DataAnnotations.Display(Order = 1)]
    [InvalidLookupSelection("UndefinedPostTypeLookupValue", "Please choose a valid post type.")]
    [System.ComponentModel.DataAnnotations.Required]
    public PostLookupValue PostType
    {
      [DebuggerStepThrough]
      get { return _PostType; }
      set
      {
        // Compares by reference unless the lookup type overrides equality; PropertyChanged fires
        // only on a real change.
        if (_PostType != value)
        {
          _PostType = value;
          OnPropertyChanged("PostType");
        }
      }
    }

    /// <summary>
    /// returns the GRAIL post lookup values.
    /// </summary>
    [Browsable(false)]
    public IEnumerable<LookupValue> PostLookup
    {
      get
      {
        return Lookups.PostLookup;
      }
    }

    /// <summary>
    /// returns the undefined post type lookup value.
    /// </summary>
    [Browsable(false)]
    public IEnumerable<LookupValue> UndefinedPostTypeLookupValue
    {
      get
      {
        // The grid reads this as the set of invalid choices named by InvalidLookupSelection on
        // PostType.
        yield return Lookups.PostLookup.GetByID(0);
      }
    }

    /// <summary>
    /// returns the type label for this post.
    /// </summary>
    [Browsable(false)]
    public string TypeLabel
    {
      get
      {
        // Throws if PostType was set to null.
        return _PostType.Description;
      }
    }
    #endregion

    /// <summary>
    /// inserts this post.
    /// </summary>
    public void Create()
    {
      // The base insert stores the post type ID in the Type column of GRAIL_Material.
      Create(PostType.ID);
    }

    #region IAssociatedModel
    /// <summary>
    /// returns a default model for the association with the linked assetID.
    /// </summary>
    /// <param name="assetID">whose default model we are creating.</param>
    /// <returns></returns>
    public object DefaultModel(int assetID)
    {
      return new Post(assetID);
    }

    Post IAssociatedModel<Post>.DefaultModel(int assocationID)
    {
      return new Post(assocationID);
    }

    /// <summary>
    /// orders the enumerable list of posts.
    /// </summary>
    /// <param name="enumerable">to be ordered</param>
    /// <returns></returns>
    public IEnumerable<Post> DefaultOrder(IEnumerable<Post> enumerable)
    {
      // The newest (highest) ID comes first, and a new post with ID -1 comes last.
      return enumerable.OrderByDescending(p => p.ID);
    }
    #endregion

    /// <summary>
    /// always true right now.
    /// </summary>
    /// <returns></returns>
    public bool IsValid(out string reason)
    {
      reason = "";
      return true;
    }

    /// <summary>
    /// updates this post.
    /// </summary>
    public void Save()
    {
      Save(PostType.ID);
      // Cleared only after the base Save returns, so a failing save leaves the post dirty.
      IsDirty = false;
    }

    #region IEditableObject
    /// <summary>
    /// not an OM function.
    /// </summary>
    public void BeginEdit()
    {
    }

    /// <summary>
    /// not an OM function.
    /// </summary>
    public void CancelEdit()
    {
    }

    /// <summary>
    /// calls <see cref="Save"/>.
    /// </summary>
    public void EndEdit()
    {
      // A grid that commits a row saves it to the database at once, even when nothing has changed.
      Save();
    }
    #endregion

    #region property changed members
    /// <summary>
    /// Nothing in Post raises this event; a subclass can raise it through OnIsDirtyChanged.
    /// </summary>
    public event EventHandler IsDirtyChanged;
    protected virtual void OnIsDirtyChanged()
    {
      IsDirtyChanged?.Invoke(this, EventArgs.Empty);
    }
    #endregion
  }

  /// <summary>
  /// a lookup value type representing a post type in Roadsoft.
  /// </summary>
  public class PostLookupValue : DefaultLookupValue
  {
    /// <summary>
    /// the Roadsoft table name.
    /// </summary>
    public const string TABLE = "zlkGRAIL_Post";

    /// <summary>
    /// creates a new instance of the lookup value class.
    /// </summary>
    public PostLookupValue()
    { }

    /// <summary>
    /// creates a new instance of the lookup value class.
    /// </summary>
    /// <param name="id">the ID of the lookup value</param>
    /// <param name="desc">the description of the lookup value</param>
    public PostLookupValue(int id, string desc)
      : base(id, desc)
    { }

    /// <summary>
    /// creates a new instance of the lookup value class.
    /// </summary>
    /// <param name="id">the ID of the lookup value</param>
    /// <param name="abbr">the abbreviation of the lookup value</param>
    /// <param name="desc">the description of the lookup value</param>
    public PostLookupValue(int id, string abbr, string desc)
      : base(id, abbr, desc)
    { }

    /// <summary>
    /// Unlike the other guardrail lookups, post abbreviations may be up to 50 characters long.
    /// </summary>
    [System.ComponentModel.DataAnnotations.StringLength(50, MinimumLength = 1)]
    public override string Abbreviation
    {
      get
      {
        return base.Abbreviation;
      }
      set
      {
        base.Abbreviation = value;
      }
    }

    /// <summary>
    /// Must match the StringLength on Abbreviation.
    /// </summary>
    public override int AbbreviationMaxLength
    {
      get
      {
        return 50;
      }
    }

    /// <summary>
    /// a list of tables and columns referencing this lookup value
    /// </summary>
    public override List<KeyValuePair<string, string>> Dependencies
    {
      // A new list is built on each read, so callers can change it without touching other callers.
      get
      {
        // Post types are used in the Type column of GRAIL_Material, which is also read by
        // Post.GetPosts.
        return new List<KeyValuePair<string, string>>()
        {
          new KeyValuePair<string, string>("GRAIL_Material", "Type")
        };
      }
    }

    [System.ComponentModel.DataAnnotations.StringLength(50, MinimumLength = 1)]
    public override string Description
    {
      get
      {
        return base.Description;
      }
      set
      {
        base.Description = value;
      }
    }

    /// <summary>
    /// Must match the StringLength on Description.
    /// </summary>
    public override int DescriptionMaxLength
    {
      get
      {
        return 50;
      }
    }

    /// <summary>
    /// Points back at the shared cached list in Lookups.
    /// </summary>
    public override IEnhancedLookup Lookup
    {
      get
      {
        return Lookups.PostLookup;
      }
    }

    public override string Table
    {
      get
      {
        return TABLE;
      }
    }
  }
}
