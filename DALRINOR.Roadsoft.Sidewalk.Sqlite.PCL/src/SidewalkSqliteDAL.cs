/*
 * SQLite-backed sidewalk database context that builds its data objects on first access and then
 * reuses them. The Sidewalk set is created with this context attached, and its lookup manager gets
 * a replacement lookup source. Resolvers stays null until Sidewalk has been read in non-mobile
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Core;
using DALRINOR.Entity.Storage;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using DALRINOR.Roadsoft.Sidewalk.OM.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Common.Extensions.PCL;

namespace DALRINOR.Roadsoft.Sidewalk.Sqlite.PCL
{
    public class SidewalkSqliteDAL : SidewalkDBContext, DALRINOR.Roadsoft.Sidewalk.OM.PCL.ISidewalkAppDAL
    {
        private RoadsoftShapeDBSet<SidewalkModel> _Sidewalk = null;
        private SidewalkListItemDAL _SidewalkListItem = null;
        private List<IRelationshipResolver> _Resolvers;
        private readonly bool _IsMobile;
        private IAssetActivityDAL<Inspection> _InspectionDAL;

        public SidewalkSqliteDAL(IDBConnectionProvider connectionProvider, bool isMobile = false) : base(connectionProvider, SQLiteLanguageService.Current)
        {
            _IsMobile = isMobile;
        }

        public override List<IRelationshipResolver> Resolvers => _Resolvers;

        public void InitializeLDCCrudMechanics()
        {
            LDCCrudMechanicHelper.InitializeLDCCrudMechanics(DBSets);
        }

        public override IAssetActivityDAL<Inspection> InspectionDAL => _InspectionDAL ?? (_InspectionDAL = new InspectionActivityDAL());
        /// <summary>
        /// Built on first use with this context's mobile flag, then reused.
        /// </summary>
        public override ISidewalkListItemDAL ListItem => _SidewalkListItem ?? (_SidewalkListItem = new SidewalkListItemDAL(this._IsMobile));

        [TableInitialization(SkipSchemaChanges = true)]
        public override RoadsoftShapeDBSet<SidewalkModel> Sidewalk
        {
            get
            {
                // Built once; later reads return the same set with its resolvers and lookup
                // manager already in place.
                if (_Sidewalk == null)
                {
                    _Sidewalk = new RoadsoftShapeDBSet<SidewalkModel>(ConnectionProvider, SQLiteLanguageService.Current) {DBContext = this};
                    if (!_IsMobile) {
                        // Only outside mobile mode are the junction-table foreign relationships
                        // removed, and the resolvers returned here are kept for the Resolvers
                        // property.
                        _Resolvers = _Sidewalk.EntityInitializer.RemoveJunctionTableForeignRelationships();
                    }

                    // Keeps the set's default lookup getter so the replacement can still draw from
                    // it.
                    var old = _Sidewalk.LookupGetter;
                    // Each call returns every EntityMirrorLookup<> property on the Lookups type,
                    // read with a null target, plus only the EntityMirrorLookup<CustomLookupValue>
                    // entries from the default getter; Union drops duplicates.
                    Func<IEnumerable<IEnhancedLookup>> lg = () =>
                    {
                        var lks = new List<IEnhancedLookup>();
                        foreach (var lu in old())
                        {
                            if (lu is EntityMirrorLookup<CustomLookupValue>)
                                lks.Add(lu);
                        }
                        return Lookups.Instance.GetType().GetRuntimeProperties().Where(prop => prop.PropertyType.IsImplementationOf(typeof(EntityMirrorLookup<>))).Select(prop => (IEnhancedLookup)prop.GetValue(null)).Union(lks);
                    };
                    _Sidewalk.LookupManager = new EntityMirrorLookupManager(lg, DAL.OMDAL, RoadsoftModuleType.Sidewalk, RoadsoftLayerType.Sidewalk);
                }
                return _Sidewalk;
            }
        }
    }
}
