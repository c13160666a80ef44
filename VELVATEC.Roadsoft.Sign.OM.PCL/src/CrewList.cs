/*
 * Reads three lists of strings from data-access calls, each loaded on the first read of its
 * property and kept in a private field for the rest of the instance's life. Each getter disposes
 * the table it gets back once one named column of each row has been copied out as text.
 */
using System.Collections.Generic;
using System.Linq;
using static System.Data.DataTableExtensions;
using static System.Data.EnumerableRowCollectionExtensions;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    public class CrewList
    {
        /// <summary>
        /// Null until MaintenanceCrewList first runs; the other two fields follow the same rule for
        /// their own properties.
        /// </summary>
        private List<string> _MaintCrewList;
        private List<string> _InspCrewList;
        private List<string> _WorkAuthorizationList;
        public CrewList() { }

        public List<string> MaintenanceCrewList
        {
            get
            {
                // After the first load, every read returns this same list object, so a caller's
                // changes to it are seen by later reads.
                if (_MaintCrewList == null)
                {
                    using (var t = DAL.OMDAL.CrewList.GetMaintenanceCrewByMaxDate())
                        _MaintCrewList = t.AsEnumerable().Select(row => row["sCrew"].ToString()).ToList();
                }

                return _MaintCrewList;
            }
        }

        public List<string> InspectionCrewList
        {
            get
            {
                if (_InspCrewList == null)
                {
                    // This list comes from the sInspectors column, not sCrew.
                    using (var t = DAL.OMDAL.CrewList.GetInspectionCrewByMaxDate())
                        _InspCrewList = t.AsEnumerable().Select(row => row["sInspectors"].ToString()).ToList();
                }

                return _InspCrewList;
            }
        }

        public List<string> WorkAuthorizationList
        {
            get
            {
                if (_WorkAuthorizationList == null)
                {
                    using (var t = DAL.OMDAL.CrewList.GetWorkAuthorizationListByMaxDate())
                        _WorkAuthorizationList = t.AsEnumerable().Select(row => row["WorkAuthorization"].ToString()).ToList();
                }

                return _WorkAuthorizationList;
            }
        }
    }
}
