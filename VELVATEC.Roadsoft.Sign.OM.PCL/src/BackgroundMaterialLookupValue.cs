using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Lookup value for background materials, backed by zlkSIGN_BackgroundMaterial and listed
    /// through Lookups.BackgroundMaterialLookup in the shared Undefined/Unknown-last order.
    /// </summary>
    public class BackgroundMaterialLookupValue : DefaultLookupValue
    {
        #region Constructors
        /// <summary>
        /// Base constructor. Specific for Abbr and Desc because those are the common lookup values.
        /// </summary>
        /// <param name="abbr">Primary Name for the Lookup (Abbreviation)</param>
        /// <param name="desc">Secondary Name for the Lookup (Description)</param>
        public BackgroundMaterialLookupValue()
            : base(-1, "", "")
        {
        }

        /// <summary>
        /// Builds a value from a table row; id is the row identity and abbr and desc fill
        /// Abbreviation and Description, each of which must be 1 to 50 characters to pass
        /// validation.
        /// </summary>
        public BackgroundMaterialLookupValue(int id, string abbr, string desc)
            : base(id, abbr, desc) { }

        /// <summary>
        /// For use with value sets that do not have an abbreviation property. 
        /// 
        /// By Default ABBREVIATION = ""
        /// </summary>
        /// <param name="id">Table Row Identity for RoadsoftLookup items</param>
        /// <param name="desc"></param>
        public BackgroundMaterialLookupValue(int id, string desc)
            : base(id, desc)
        { }
        #endregion //Constructors
        #region Specific Properties
        #region Properties Implemented From DefaultLookupValue

        /// <summary>
        /// <para>SCHEMA:</para>
        /// <list type="bullet">
        /// <item>RID (int, PK)</item>
        /// <item>Description (nvarchar(50))</item>
        /// <item>Abbreviation (nvarchar(50))</item>
        /// </list>
        /// <para>MANDATORY: Yes</para>
        /// <para>MAX LENGTH: 50</para>
        /// <para>MIN LENGTH: 1</para>
        /// <para>PROCESS: Bi-Directional Memory Flow</para>
        /// </summary> 
        [StringLengthAttribute(50, MinimumLength = 1)]
        public override string Abbreviation { get => base.Abbreviation; set => base.Abbreviation = value; }

        /// <summary>
        /// Maximum length for Abbreviation. 
        /// </summary>
        [Browsable(false)]
        public override int AbbreviationMaxLength => 50;

        /// <summary>
        /// Dependencies for this LookupType.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies => new List<KeyValuePair<string, string>>()
        {
            new KeyValuePair<string, string>("SIGN", "BackgrdMat"),
        };

        /// <summary>
        /// <para>SCHEMA:</para>
        /// <list type="bullet">
        /// <item>RID (int, PK)</item>
        /// <item>Description (nvarchar(50))</item>
        /// <item>Abbreviation (nvarchar(50))</item>
        /// </list>
        /// <para>MANDATORY: Yes</para>
        /// <para>MAX LENGTH: 50</para>
        /// <para>MIN LENGTH: 1</para>
        /// <para>PROCESS: Bi-Directional Memory Flow</para>
        /// </summary>
        [StringLengthAttribute(50, MinimumLength = 1)]
        public override string Description { get => base.Description; set => base.Description = value; }

        /// <summary>
        /// Maximum length for Description. 
        /// </summary>
        [Browsable(false)]
        public override int DescriptionMaxLength => 50;

        /// <summary>
        /// Returns the value for this RoadsoftLookup.
        /// </summary>
        public override IEnhancedLookup Lookup => Lookups.BackgroundMaterialLookup;

        /// <summary>
        /// Maximum length for Name. 
        /// </summary>
        [Browsable(false)]
        public override int NameMaxLength => 1;

        #endregion //Defaults

        /// <summary>
        /// Backing Table for this RoadsoftLookup type.
        /// </summary>
        public override string Table => TABLE;

        #endregion //Specific Properties
        #region Static Members

        /// <summary>
        /// Backing Table for this LookupTypes ValueType.
        /// </summary>
        public const string TABLE = "zlkSIGN_BackgroundMaterial";

        #endregion //Static Members
    };
}
