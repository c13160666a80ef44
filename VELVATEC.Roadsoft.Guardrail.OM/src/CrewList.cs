/*
 * Loads two lists of crew names from the data layer, one for maintenance crews and one for
 * inspectors, each on its first read. Each getter copies one column of the returned table into a
 * new list and caches it in the instance, so later reads return that same list without another
 * query.
 */
using System.Collections.Generic;
using System.Data;

namespace VELVATEC.Roadsoft.Guardrail.OM
{
    public class CrewList
    {
        List<string> _MaintCrew, _InspCrew;

        public CrewList()
        {
        }
        public List<string> MaintenanceCrew
        {
            get
            {
                // Only a null field triggers a load, so an empty result is cached as an empty list
                // and is not queried again.
                if (_MaintCrew is null)
                {
                    using (System.Data.DataTable dtMFCrew = DAL.OMDAL.CrewList.GetMaintenanceCrewByMaxDate())
                    {
                        List<string> mCrew = new List<string>();

                        foreach (System.Data.DataRow row in dtMFCrew.Rows)
                        {
                            // Each row adds one entry, so duplicate crew names in the table stay
                            // duplicated in the list.
                            mCrew.Add(row["Crew"].ToString());
                        }
                        _MaintCrew = mCrew;
                    }
                }
                return _MaintCrew;
            }
        }

        public List<string> InspectionCrew
        {
            get
            {
                if (_InspCrew is null)
                {
                    using (System.Data.DataTable dtInspCrew = DAL.OMDAL.CrewList.GetInspectionCrewByMaxDate())
                    {
                        List<string> iCrew = new List<string>();

                        foreach (System.Data.DataRow row in dtInspCrew.Rows)
                        {
                            iCrew.Add(row["Inspectors"].ToString());
                        }
                        _InspCrew = iCrew;
                    }
                }
                return _InspCrew;
            }
        }
    }
}
