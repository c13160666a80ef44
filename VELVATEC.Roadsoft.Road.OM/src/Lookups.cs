/*
 * Keeps the road module's lookup lists as lazily built static caches and hands them out through
 * one shared ILookupManager instance. Each static property creates its lookup on first read,
 * usually from a table name and an SQL ordering clause, then returns that cached object until
 * ResetLookups or ResetLookup clears the backing field. RefreshLookups asks only the lookups
 * already built to refresh, while the reset methods drop them so the getters build new ones.
 * Building the instance reads four labels from ROAD_GenericRef and stores them on the generic
 * lookups. FindValuesByType maps a value type to the contents of the matching lookup.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using static VELVATEC.Roadsoft.Road.OM.DAL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Road.OM
{
    /// <summary>
    /// Default implementation of ILookupManager for the road module. Contains
    /// lazy-loaded static properties for each lookup in the module.
    /// </summary>
    public class Lookups : ILookupManager
    {
        /// <summary>
        /// Shared instance handed out by Instance. ResetLookup("Instance") also matches this field,
        /// which clears it so the next read of Instance runs the private constructor again.
        /// </summary>
        private static ILookupManager _Instance = null;

        /// <summary>
        /// Resets the specified lookup of the Lookups class by using reflection
        /// </summary>
        /// <param name="property"></param>
        public static void ResetLookup(string property)
        {
            // The field name is the property name with an underscore in front, e.g. "CountyLookup"
            // gives "_CountyLookup". No IgnoreCase flag is passed, so the match is case-sensitive.
            // A name with no such private static field makes GetField return null, and the
            // SetValue call then throws NullReferenceException.
            FieldInfo info = typeof(Lookups).GetField("_" + property, BindingFlags.Static | BindingFlags.NonPublic);
            // The field is cleared, so the next read of the property builds the lookup through its
            // getter, with its table name, ordering clause and anything the getter sets after
            // construction, such as IsEditable.
            info.SetValue(null, null);
        }

        #region .ctor()

        /// <summary>
        /// Private, so code outside the class gets an object only through Instance. It runs one
        /// query against ROAD_GenericRef and copies its four label columns onto the generic
        /// lookups, and the using block disposes the DataTable once they are copied.
        /// </summary>
        private Lookups()
        {
            //Initialize Generic Lookoups
            using (DataTable dtRes = DALUtils.Inline.GetDataTable(OMDAL.ConnectionProvider, "SELECT InvLblGen1, InvLblGen2, InvLblGen3, InvLblGen4 from ROAD_GenericRef ", null))
            {
                // Zero rows and several rows are both rejected. An empty table, for example, gives
                // "0 rows returned when 1 was expected.", and no instance is stored.
                if (dtRes.Rows.Count != 1)
                    throw new RoadOMException(dtRes.Rows.Count + " rows returned when 1 was expected.");

                // Index 0 is the single row that the count check above guarantees.
                DataRow dr = dtRes.Rows[0];

                // Reading Generic1Lookup here runs its getter, so the four generic lookups are
                // built during instance construction if they do not exist yet. The names land on
                // the shared static objects. A NULL column becomes an empty string through
                // DBNull.ToString rather than throwing. These names are set only here, so a
                // generic lookup rebuilt after a reset gets no name from this class until a new
                // instance is built.
                Generic1Lookup.LookupName = dr["InvLblGen1"].ToString();
                Generic2Lookup.LookupName = dr["InvLblGen2"].ToString();
                Generic3Lookup.LookupName = dr["InvLblGen3"].ToString();
                Generic4Lookup.LookupName = dr["InvLblGen4"].ToString();
            }
        }

        #endregion .ctor()

        #region Instance Property

        /// <summary>
        /// Gets the static default instance of the Lookups.
        /// </summary>
        public static ILookupManager Instance
        {
            // The null-coalescing assignment builds the instance on the first read and reuses it
            // after that. If the constructor throws, _Instance stays null and the next read
            // queries ROAD_GenericRef again.
            get
            { return _Instance = _Instance ?? new Lookups(); }
        }

        #endregion Instance Property

        #region Static Lookup Properties

        /// <summary>
        /// An explicit static constructor, even an empty one, keeps the type from being marked
        /// beforefieldinit. The static field initializers therefore run right before the class is
        /// first used.
        /// </summary>
        static Lookups()
        {
        }

        /// <summary>
        /// Backing field of CityTownshipLookup. It is null until the first read, and null again
        /// after ResetLookups or ResetLookup("CityTownshipLookup"). This lookup and the other
        /// parameterless ones (CityTownshipOwnership, County, IRRClass, IRRCode, NFC, SurfaceType,
        /// SurfaceSubType) are built with no arguments, so this file supplies no table name or
        /// ordering for them.
        /// </summary>
        private static CityTownshipLookup _CityTownshipLookup = null;

        /// <summary>
        /// Gets the city township lookup.
        /// </summary>
        /// <value>The city township lookup.</value>

        public static CityTownshipLookup CityTownshipLookup
        { [DebuggerStepThrough] get { return _CityTownshipLookup = _CityTownshipLookup ?? new CityTownshipLookup(); } }

        private static CityTownshipOwnershipLookup _CityTownshipOwnershipLookup = null;

        /// <summary>
        /// Gets the city township ownership lookup.
        /// </summary>
        /// <value>The city township ownership lookup.</value>
        public static CityTownshipOwnershipLookup CityTownshipOwnershipLookup
        { [DebuggerStepThrough] get { return _CityTownshipOwnershipLookup = _CityTownshipOwnershipLookup ?? new CityTownshipOwnershipLookup(); } }

        private static CountyLookup _CountyLookup = null;

        /// <summary>
        /// Gets the county lookup.
        /// </summary>
        /// <value>The county lookup.</value>

        public static CountyLookup CountyLookup
        { [DebuggerStepThrough] get { return _CountyLookup = _CountyLookup ?? new CountyLookup(); } }

        /// <summary>
        /// The generic argument is the value type that FindValuesByType compares against when it
        /// picks this lookup.
        /// </summary>
        private static DefaultLookup<CurbGutterConfigurationLookupValue> _CurbGutterConfigurationLookup = null;

        /// <summary>
        /// Gets the curb configuration lookup.
        /// </summary>
        /// <value>The curb configuration lookup.</value>
        [DisplayName("Curb Configuration")]
        public static DefaultLookup<CurbGutterConfigurationLookupValue> CurbGutterConfigurationLookup
        {
            // The first CASE key sends 'Undefined' after every other row. The second sends
            // 'Unknown' after the rest of its group, and [Description] then sorts alphabetically.
            // For Brick, Unknown, Asphalt, Undefined the keys are (1,1), (1,2), (1,1), (2,1),
            // which gives Asphalt, Brick, Unknown, Undefined. Most lookups below reuse this
            // clause.
            [DebuggerStepThrough]
            get
            { return _CurbGutterConfigurationLookup = _CurbGutterConfigurationLookup ?? new DefaultLookup<CurbGutterConfigurationLookupValue>("zlkROAD_CurbGutterConfig", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"); }
        }

        private static DefaultLookup<CurbGutterRevealLookupValue> _CurbGutterRevealLookup = null;

        /// <summary>
        /// Gets the curb reveal lookup.
        /// </summary>
        /// <value>The curb reveal lookup.</value>

        [DisplayName("Curb Reveal")]
        public static DefaultLookup<CurbGutterRevealLookupValue> CurbGutterRevealLookup
        {
            // As in the getters above, the field is written on every read. Once the lookup exists,
            // the field is just set to itself, so each read returns the same object.
            [DebuggerStepThrough]
            get
            { return _CurbGutterRevealLookup = _CurbGutterRevealLookup ?? new DefaultLookup<CurbGutterRevealLookupValue>("zlkROAD_CurbReveal", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"); }
        }

        private static DefaultLookup<CurbGutterTypeLookupValue> _CurbGutterTypeLookup = null;

        /// <summary>
        /// Gets the curb and gutter type commodity lookup.
        /// </summary>
        /// <value>The curb and gutter type lookup.</value>
        [DisplayName("Curb and Gutter Type")]
        public static DefaultLookup<CurbGutterTypeLookupValue> CurbGutterTypeLookup
        {
            // DebuggerStepThrough makes the debugger step over this getter instead of into it.
            // ShoulderTypeLookup below lacks the attribute, so stepping does enter that one.
            [DebuggerStepThrough]
            get
            {
                return _CurbGutterTypeLookup = _CurbGutterTypeLookup ?? new DefaultLookup<CurbGutterTypeLookupValue>("zlkROAD_CurbAndGutter", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]");
            }
        }

        private static DefaultLookup<ShoulderTypeLookupValue> _ShoulderTypeLookup = null;

        /// <summary>
        /// Gets the shoulder type lookup.
        /// </summary>
        /// <value>The shoulder type commondity lookup.</value>
        [DisplayName("Shoulder Type")]
        public static DefaultLookup<ShoulderTypeLookupValue> ShoulderTypeLookup
        {
            // Unlike the other one-line getters, this writes the field only when it is null. The
            // result is the same: one lookup built on first read and returned on every later read.
            get
            {
                return _ShoulderTypeLookup ?? (_ShoulderTypeLookup = new DefaultLookup<ShoulderTypeLookupValue>("zlkROAD_ShoulderType", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));
            }
        }

        private static DefaultLookup<RestrictionTypeLookupValue> _RestrictionTypeLookup = null;

        /// <summary>
        /// Gets the restriction type lookup.
        /// </summary>
        /// <value>The restriction type commodity lookup.</value>
        [DisplayName("Restriction Type")]
        public static DefaultLookup<RestrictionTypeLookupValue> RestrictionTypeLookup
        {
            [DebuggerStepThrough]
            get
            { return _RestrictionTypeLookup = _RestrictionTypeLookup ?? new DefaultLookup<RestrictionTypeLookupValue>("zlkROAD_RestrictType", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"); }
        }

        /// <summary>
        /// Generic1 through Generic4 differ only in value type and table, and none has a
        /// DisplayName attribute. Their LookupName is copied from ROAD_GenericRef by the private
        /// constructor, not set by these getters.
        /// </summary>
        private static DefaultLookup<Generic1LookupValue> _Generic1Lookup = null;

        /// <summary>
        /// Gets the Generic1Lookup
        /// </summary>
        /// <value>The Generic1Lookup</value>
        public static DefaultLookup<Generic1LookupValue> Generic1Lookup
        {
            [DebuggerStepThrough]
            get
            { return _Generic1Lookup = _Generic1Lookup ?? new DefaultLookup<Generic1LookupValue>("zlkROAD_InvGeneric1", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"); }
        }

        private static DefaultLookup<Generic2LookupValue> _Generic2Lookup = null;

        /// <summary>
        /// Gets the Generic2Lookup
        /// </summary>
        /// <value>The Generic2Lookup</value>
        public static DefaultLookup<Generic2LookupValue> Generic2Lookup
        {
            [DebuggerStepThrough]
            get
            { return _Generic2Lookup = _Generic2Lookup ?? new DefaultLookup<Generic2LookupValue>("zlkROAD_InvGeneric2", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"); }
        }

        private static DefaultLookup<Generic3LookupValue> _Generic3Lookup = null;

        /// <summary>
        /// Gets the Generic3Lookup
        /// </summary>
        /// <value>The Generic3Lookup</value>
        public static DefaultLookup<Generic3LookupValue> Generic3Lookup
        {
            [DebuggerStepThrough]
            get
            { return _Generic3Lookup = _Generic3Lookup ?? new DefaultLookup<Generic3LookupValue>("zlkROAD_InvGeneric3", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"); }
        }

        private static DefaultLookup<Generic4LookupValue> _Generic4Lookup = null;

        /// <summary>
        /// Gets the Generic4Lookup
        /// </summary>
        /// <value>The Generic4Lookup</value>
        public static DefaultLookup<Generic4LookupValue> Generic4Lookup
        {
            [DebuggerStepThrough]
            get
            { return _Generic4Lookup = _Generic4Lookup ?? new DefaultLookup<Generic4LookupValue>("zlkROAD_InvGeneric4", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"); }
        }

        private static IRRClassLookup _IRRClassLookup = null;

        /// <summary>
        /// Gets the IRR class lookup.
        /// </summary>
        /// <value>The IRR class lookup.</value>

        public static IRRClassLookup IRRClassLookup
        { [DebuggerStepThrough] get { return _IRRClassLookup = _IRRClassLookup ?? new IRRClassLookup(); } }

        private static IRRCodeLookup _IRRCodeLookup = null;

        /// <summary>
        /// Gets the IRR code lookup.
        /// </summary>
        /// <value>The IRR code lookup.</value>

        public static IRRCodeLookup IRRCodeLookup
        { [DebuggerStepThrough] get { return _IRRCodeLookup = _IRRCodeLookup ?? new IRRCodeLookup(); } }

        private static DefaultLookup<LegalSystemLookupValue> _LegalSystemLookup = null;

        /// <summary>
        /// Gets the legal system lookup.
        /// </summary>
        /// <value>The legal system lookup.</value>
        [DisplayName("Legal System")]
        public static DefaultLookup<LegalSystemLookupValue> LegalSystemLookup
        {
            [DebuggerStepThrough]
            get
            {
                // This getter builds into a local and sets IsEditable before storing it, so the
                // field never holds a lookup whose flag is not set yet. IsEditable is false when
                // OMDAL.IsFrameworkMichigan is true and true otherwise. The flag is read only at
                // build time, so a later change takes effect only after this field is reset.
                if (_LegalSystemLookup != null)
                    return _LegalSystemLookup;

                var lookup = new DefaultLookup<LegalSystemLookupValue>("zlkROAD_Act51", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]");
                lookup.IsEditable = !OMDAL.IsFrameworkMichigan;
                _LegalSystemLookup = lookup;
                return _LegalSystemLookup;
            }
        }

        private static NFCLookup _NFCLookup = null;

        /// <summary>
        /// Gets the NFC lookup.
        /// </summary>
        /// <value>The NFC lookup.</value>
        [DisplayName("Function Class")]
        public static NFCLookup NFCLookup
        { [DebuggerStepThrough] get { return _NFCLookup = _NFCLookup ?? new NFCLookup(); } }

        private static DefaultLookup<NHSLookupValue> _NHSLookup = null;

        /// <summary>
        /// Gets the NHS lookup.
        /// </summary>
        /// <value>The NHS lookup.</value>
        [DisplayName("National Highway System")]
        public static DefaultLookup<NHSLookupValue> NHSLookup
        {
            [DebuggerStepThrough]
            get
            {
                // Uses the same build-then-store order and the same IsEditable rule as
                // LegalSystemLookup. Reading the field once into a local means the value returned
                // is the one just checked or just stored.
                var lookup = _NHSLookup;
                if (lookup == null)
                {
                    lookup = new DefaultLookup<NHSLookupValue>("zlkFW_NHS", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]");
                    lookup.IsEditable = !OMDAL.IsFrameworkMichigan;
                    _NHSLookup = lookup;
                }
                return lookup;
            }
        }

        /// <summary>
        /// InactiveLookup is built from the same table-and-ordering pair as DefaultLookup, and
        /// FindValuesByType reads it the same way, through ToArray.
        /// </summary>
        private static InactiveLookup<BaseTreatmentLookupValue> _BaseTreatmentLookup = null;

        /// <summary>
        /// Gets the pavement design base treatment lookup.
        /// </summary>
        /// <value>The pavement design base treatment lookup.</value>
        [DisplayName("Pavement Design Base Treatment")]
        public static InactiveLookup<BaseTreatmentLookupValue> BaseTreatmentLookup
        {
            [DebuggerStepThrough]
            get
            { return _BaseTreatmentLookup = _BaseTreatmentLookup ?? new InactiveLookup<BaseTreatmentLookupValue>("ROAD_zlk_BaseTreat", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"); }
        }

        /// <summary>
        /// SubGroupLookup takes a column name between the table and the ordering clause. That
        /// column is MatlID here and for SubBaseSpecificationLookup, and SoilSysID for
        /// SubgradeGroupClassificationLookup.
        /// </summary>
        private static SubGroupLookup<BaseSpecificationLookupValue> _BaseSpecificationLookup = null;

        /// <summary>
        /// Gets the pavement design base spec lookup.
        /// </summary>
        /// <value>The pavement design base spec lookup.</value>
        [DisplayName("Pavement Design Base Spec")]
        public static SubGroupLookup<BaseSpecificationLookupValue> BaseSpecificationLookup
        {
            [DebuggerStepThrough]
            get
            {
                return _BaseSpecificationLookup = _BaseSpecificationLookup ?? new SubGroupLookup<BaseSpecificationLookupValue>("ROAD_zlk_BaseSpec", "MatlID", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]");
            }
        }

        private static InactiveLookup<BaseMaterialLookupValue> _BaseMaterialLookup = null;

        /// <summary>
        /// Gets the pavement design base material lookup.
        /// </summary>
        /// <value>The pavement design base material lookup.</value>
        [DisplayName("Pavement Design Base Material")]
        public static InactiveLookup<BaseMaterialLookupValue> BaseMaterialLookup
        {
            [DebuggerStepThrough]
            get
            { return _BaseMaterialLookup = _BaseMaterialLookup ?? new InactiveLookup<BaseMaterialLookupValue>("ROAD_zlk_BaseMatl", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"); }
        }

        private static InactiveLookup<SubBaseMaterialLookupValue> _SubBaseMaterialLookup = null;

        /// <summary>
        /// Gets the pavement design subbase material lookup.
        /// </summary>
        /// <value>The pavement design subbase material lookup.</value>
        [DisplayName("Pavement Design Subbase Material")]
        public static InactiveLookup<SubBaseMaterialLookupValue> SubBaseMaterialLookup
        {
            [DebuggerStepThrough]
            get
            { return _SubBaseMaterialLookup = _SubBaseMaterialLookup ?? new InactiveLookup<SubBaseMaterialLookupValue>("ROAD_zlk_SubBaseMatl", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"); }
        }

        /// <summary>
        /// This clause has only the Undefined key. 'Undefined' rows come last, but 'Unknown' gets
        /// no special place, and the other rows follow no order that SQL guarantees.
        /// </summary>
        private static InactiveLookup<ACTypeLookupValue> _ACTypeLookup = null;

        /// <summary>
        /// Gets the pavement design AC type lookup.
        /// </summary>
        /// <value>The pavement design AC type lookup.</value>
        [DisplayName("Pavement Design AC Type")]
        public static InactiveLookup<ACTypeLookupValue> ACTypeLookup
        { [DebuggerStepThrough] get { return _ACTypeLookup = _ACTypeLookup ?? new InactiveLookup<ACTypeLookupValue>("ROAD_zlk_ACType", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END"); } }

        private static SubGroupLookup<SubBaseSpecificationLookupValue> _SubBaseSpecificationLookup = null;

        /// <summary>
        /// Gets the pavement design subbase spec lookup.
        /// </summary>
        /// <value>The pavement design subbase spec lookup.</value>
        [DisplayName("Pavement Design Subbase Spec")]
        public static SubGroupLookup<SubBaseSpecificationLookupValue> SubBaseSpecificationLookup
        {
            [DebuggerStepThrough]
            get
            { return _SubBaseSpecificationLookup = _SubBaseSpecificationLookup ?? new SubGroupLookup<SubBaseSpecificationLookupValue>("ROAD_zlk_SubBaseSpec", "MatlID", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"); }
        }

        private static InactiveLookup<SubBaseTreatmentLookupValue> _SubBaseTreatmentLookup = null;

        /// <summary>
        /// Gets the pavement design subbase treatment lookup.
        /// </summary>
        /// <value>The pavement design subbase treatment lookup.</value>
        [DisplayName("Pavement Design Subbase Treatment")]
        public static InactiveLookup<SubBaseTreatmentLookupValue> SubBaseTreatmentLookup
        {
            [DebuggerStepThrough]
            get
            { return _SubBaseTreatmentLookup = _SubBaseTreatmentLookup ?? new InactiveLookup<SubBaseTreatmentLookupValue>("ROAD_zlk_SubBaseTreat", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"); }
        }

        private static SubGroupLookup<SubgradeGroupClassificationLookupValue> _SubgradeGroupClassificationLookup = null;

        /// <summary>
        /// Gets the pavement design subgrade group class
        /// </summary>
        /// <value>The pavement design subgrade group class</value>
        [DisplayName("Pavement Design Subgrade Group Class")]
        public static SubGroupLookup<SubgradeGroupClassificationLookupValue> SubgradeGroupClassificationLookup
        {
            [DebuggerStepThrough]
            get
            { return _SubgradeGroupClassificationLookup = _SubgradeGroupClassificationLookup ?? new SubGroupLookup<SubgradeGroupClassificationLookupValue>("ROAD_zlk_SubgrdGrpCls", "SoilSysID", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"); }
        }

        /// <summary>
        /// The field type SubGradeSoilSysLookup differs in spelling from the property name
        /// SubgradeSoilSystemLookup, but it still matches the "_" + property pattern that
        /// ResetLookup needs. FindValuesByType reaches this lookup through
        /// SubgradeSoilSystemLookupValue.
        /// </summary>
        private static SubGradeSoilSysLookup _SubgradeSoilSystemLookup = null;

        /// <summary>
        /// Gets the pavement design subgrade soil system lookup.
        /// </summary>
        /// <value>The pavement design subgrade soil system lookup.</value>
        [DisplayName("Pavement Design Subgrade Soil System")]
        public static SubGradeSoilSysLookup SubgradeSoilSystemLookup
        {
            [DebuggerStepThrough]
            get
            { return _SubgradeSoilSystemLookup = _SubgradeSoilSystemLookup ?? new SubGradeSoilSysLookup("ROAD_zlk_SubgrdSoilSys", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"); }
        }

        private static InactiveLookup<SubgradeTreatmentLookupValue> _SubgradeTreatmentLookup = null;

        /// <summary>
        /// Gets the pavement design subgrade treatment lookup.
        /// </summary>
        /// <value>The pavement design subgrade treatment lookup.</value>
        [DisplayName("Pavement Design Subgrade Treatment")]
        public static InactiveLookup<SubgradeTreatmentLookupValue> SubgradeTreatmentLookup
        {
            [DebuggerStepThrough]
            get
            { return _SubgradeTreatmentLookup = _SubgradeTreatmentLookup ?? new InactiveLookup<SubgradeTreatmentLookupValue>("ROAD_zlk_SubgrdTreat", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"); }
        }

        /// <summary>
        /// This clause moves 'Undefined' and then 'Unknown' to the end but has no [Description]
        /// key. The remaining rows come back in no order that SQL guarantees.
        /// </summary>
        private static InactiveLookup<SurfaceSpecificationLookupValue> _SurfaceSpecificationLookup = null;

        /// <summary>
        /// Gets the pavement design surface spec lookup.
        /// </summary>
        /// <value>The pavement design surface spec lookup.</value>
        [DisplayName("Pavement Design Surface Spec")]
        public static InactiveLookup<SurfaceSpecificationLookupValue> SurfaceSpecificationLookup
        {
            [DebuggerStepThrough]
            get
            { return _SurfaceSpecificationLookup = _SurfaceSpecificationLookup ?? new InactiveLookup<SurfaceSpecificationLookupValue>("ROAD_zlk_SurfSpec", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END"); }
        }

        private static DefaultLookup<RatingPurposeLookupValue> _RatingPurposeLookup = null;

        /// <summary>
        /// Gets the RatingPurpose lookup.
        /// </summary>
        /// <value>The rating purpose lookup.</value>
        [DisplayName("Rating Purpose")]
        public static DefaultLookup<RatingPurposeLookupValue> RatingPurposeLookup
        {
            [DebuggerStepThrough]
            get
            { return _RatingPurposeLookup = _RatingPurposeLookup ?? new DefaultLookup<RatingPurposeLookupValue>("ROAD_zlk_RatingPurpose", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"); }
        }

        /// <summary>
        /// Browsable(false) hides this property from designers and property grids that honor the
        /// attribute; SurfaceTypeLookup below is hidden the same way.
        /// </summary>
        private static SurfaceSubTypeLookup _SurfaceSubTypeLookup = null;

        /// <summary>
        /// Gets the Surface Subtype lookup.
        /// </summary>
        /// <value>The Surface Subtype lookup.</value>
        [Browsable(false)]
        public static SurfaceSubTypeLookup SurfaceSubTypeLookup
        {
            [DebuggerStepThrough]
            get
            { return _SurfaceSubTypeLookup = _SurfaceSubTypeLookup ?? new SurfaceSubTypeLookup(); }
        }

        private static SurfaceTypeLookup _SurfaceTypeLookup = null;

        /// <summary>
        /// Gets the Surface type lookup.
        /// </summary>
        /// <value>The Surface type lookup.</value>
        [Browsable(false)]
        public static SurfaceTypeLookup SurfaceTypeLookup
        {
            [DebuggerStepThrough]
            get
            { return _SurfaceTypeLookup = _SurfaceTypeLookup ?? new SurfaceTypeLookup(); }
        }

        #endregion Static Lookup Properties

        #region Static Helper Methods

        /// <summary>
        /// Sets all lookups to refresh the next time they are accessed.
        /// </summary>
        public static void RefreshLookups()
        {
            // Each of the class's lookup fields is listed here, but only lookups already built are
            // refreshed. A null field is skipped, because its getter builds a fresh lookup on the
            // next read anyway. The same objects stay in the fields, so references that callers
            // hold are still the ones in use.
            if (_ACTypeLookup != null)
                _ACTypeLookup.Refresh();

            if (_BaseMaterialLookup != null)
                _BaseMaterialLookup.Refresh();

            if (_BaseSpecificationLookup != null)
                _BaseSpecificationLookup.Refresh();

            if (_BaseTreatmentLookup != null)
                _BaseTreatmentLookup.Refresh();

            if (_CityTownshipLookup != null)
                _CityTownshipLookup.Refresh();

            if (_CityTownshipOwnershipLookup != null)
                _CityTownshipOwnershipLookup.Refresh();

            if (_CountyLookup != null)
                _CountyLookup.Refresh();

            if (_CurbGutterConfigurationLookup != null)
                _CurbGutterConfigurationLookup.Refresh();

            if (_CurbGutterRevealLookup != null)
                _CurbGutterRevealLookup.Refresh();

            if (_CurbGutterTypeLookup != null)
                _CurbGutterTypeLookup.Refresh();

            if (_Generic1Lookup != null)
                _Generic1Lookup.Refresh();

            if (_Generic2Lookup != null)
                _Generic2Lookup.Refresh();

            if (_Generic3Lookup != null)
                _Generic3Lookup.Refresh();

            if (_Generic4Lookup != null)
                _Generic4Lookup.Refresh();

            if (_IRRClassLookup != null)
                _IRRClassLookup.Refresh();

            if (_IRRCodeLookup != null)
                _IRRCodeLookup.Refresh();

            if (_LegalSystemLookup != null)
                _LegalSystemLookup.Refresh();

            if (_NFCLookup != null)
                _NFCLookup.Refresh();

            if (_NHSLookup != null)
                _NHSLookup.Refresh();

            if (_RatingPurposeLookup != null)
                _RatingPurposeLookup.Refresh();

            if (_RestrictionTypeLookup != null)
                _RestrictionTypeLookup.Refresh();

            if (_ShoulderTypeLookup != null)
                _ShoulderTypeLookup.Refresh();

            if (_SubBaseMaterialLookup != null)
                _SubBaseMaterialLookup.Refresh();

            if (_SubBaseSpecificationLookup != null)
                _SubBaseSpecificationLookup.Refresh();

            if (_SubBaseTreatmentLookup != null)
                _SubBaseTreatmentLookup.Refresh();

            if (_SubgradeGroupClassificationLookup != null)
                _SubgradeGroupClassificationLookup.Refresh();

            if (_SubgradeSoilSystemLookup != null)
                _SubgradeSoilSystemLookup.Refresh();

            if (_SubgradeTreatmentLookup != null)
                _SubgradeTreatmentLookup.Refresh();

            if (_SurfaceSpecificationLookup != null)
                _SurfaceSpecificationLookup.Refresh();

            if (_SurfaceSubTypeLookup != null)
                _SurfaceSubTypeLookup.Refresh();

            if (_SurfaceTypeLookup != null)
                _SurfaceTypeLookup.Refresh();
        }

        /// <summary>
        /// Resets all lookups to reinitialize in time they are accessed.
        /// </summary>
        public static void ResetLookups()
        {
            // Clears every lookup field instead of refreshing it, so each getter builds a new
            // object on its next read. Any reference a caller kept still points at the old object.
            // _Instance is left in place, so the private constructor does not run again, and the
            // rebuilt generic lookups get no LookupName from it.
            _ACTypeLookup = null;
            _BaseMaterialLookup = null;
            _BaseSpecificationLookup = null;
            _BaseTreatmentLookup = null;
            _CityTownshipLookup = null;
            _CityTownshipOwnershipLookup = null;
            _CountyLookup = null;
            _CurbGutterConfigurationLookup = null;
            _CurbGutterRevealLookup = null;
            _CurbGutterTypeLookup = null;
            _Generic1Lookup = null;
            _Generic2Lookup = null;
            _Generic3Lookup = null;
            _Generic4Lookup = null;
            _IRRClassLookup = null;
            _IRRCodeLookup = null;
            _LegalSystemLookup = null;
            _NFCLookup = null;
            _NHSLookup = null;
            _RatingPurposeLookup = null;
            _RestrictionTypeLookup = null;
            _ShoulderTypeLookup = null;
            _SubBaseMaterialLookup = null;
            _SubBaseSpecificationLookup = null;
            _SubBaseTreatmentLookup = null;
            _SubgradeGroupClassificationLookup = null;
            _SubgradeSoilSystemLookup = null;
            _SubgradeTreatmentLookup = null;
            _SurfaceSpecificationLookup = null;
            _SurfaceSubTypeLookup = null;
            _SurfaceTypeLookup = null;
        }

        #endregion Static Helper Methods

        #region ILookupManager Members

        /// <summary>
        /// Gets an array of all values in any of this managers lookups that is of the specified type.
        /// </summary>
        /// <param name="type">The value type to search for.</param>
        /// <returns></returns>
        public object[] FindValuesByType(Type type)
        {
            // Each check compares with ==, so only the exact type matches and a subclass of a
            // value type falls through. The checks run in order and the first match wins. Reading
            // a property here builds its lookup if it has not been built yet.
            if (type == typeof(ACTypeLookupValue))
                return ACTypeLookup.ToArray();

            if (type == typeof(BaseMaterialLookupValue))
                return BaseMaterialLookup.ToArray();

            if (type == typeof(BaseSpecificationLookupValue))
                return BaseSpecificationLookup.ToArray();

            if (type == typeof(BaseTreatmentLookupValue))
                return BaseTreatmentLookup.ToArray();

            if (type == typeof(CurbGutterConfigurationLookupValue))
                return CurbGutterConfigurationLookup.ToArray();

            if (type == typeof(CurbGutterRevealLookupValue))
                return CurbGutterRevealLookup.ToArray();

            if (type == typeof(CurbGutterTypeLookupValue))
                return CurbGutterTypeLookup.ToArray();

            if (type == typeof(Generic1LookupValue))
                return Generic1Lookup.ToArray();

            if (type == typeof(Generic2LookupValue))
                return Generic2Lookup.ToArray();

            if (type == typeof(Generic3LookupValue))
                return Generic3Lookup.ToArray();

            if (type == typeof(Generic4LookupValue))
                return Generic4Lookup.ToArray();

            if (type == typeof(ShoulderTypeLookupValue))
                return ShoulderTypeLookup.ToArray();

            if (type == typeof(RestrictionTypeLookupValue))
                return RestrictionTypeLookup.ToArray();

            if (type == typeof(RatingPurposeLookupValue))
                return RatingPurposeLookup.ToArray();

            if (type == typeof(SubBaseMaterialLookupValue))
                return SubBaseMaterialLookup.ToArray();

            if (type == typeof(SubBaseSpecificationLookupValue))
                return SubBaseSpecificationLookup.ToArray();

            if (type == typeof(SubBaseTreatmentLookupValue))
                return SubBaseTreatmentLookup.ToArray();

            if (type == typeof(SubgradeGroupClassificationLookupValue))
                return SubgradeGroupClassificationLookup.ToArray();

            if (type == typeof(SubgradeSoilSystemLookupValue))
                return SubgradeSoilSystemLookup.ToArray();

            if (type == typeof(SubgradeTreatmentLookupValue))
                return SubgradeTreatmentLookup.ToArray();

            if (type == typeof(LegalSystemLookupValue))
                return LegalSystemLookup.ToArray();

            if (type == typeof(NHSLookupValue))
                return NHSLookup.ToArray();

            if (type == typeof(SurfaceTypeLookupValue))
                return SurfaceTypeLookup.ToArray();

            if (type == typeof(SurfaceSpecificationLookupValue))
                return SurfaceSpecificationLookup.ToArray();

            // The type tested here is SurfaceSubtype, not a ...LookupValue type like the other
            // branches.
            if (type == typeof(SurfaceSubtype))
                return SurfaceSubTypeLookup.ToArray();

            // No branch reads the CityTownship, CityTownshipOwnership, County, IRRClass, IRRCode
            // or NFC lookups, so their values cannot be reached through this method. Any type not
            // matched above throws NotImplementedException.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the name used to reference the module by Roadsoft.
        /// </summary>
        /// <value></value>
        public RoadsoftModuleType ModuleType
        {
            // Constant result; it does not depend on any lookup or instance state.
            get { return RoadsoftModuleType.Road; }
        }

        /// <summary>
        /// Gets the name of this module.
        /// </summary>
        /// <value></value>
        public string Name { get { return "Road"; } }

        #endregion ILookupManager Members
    }
}
