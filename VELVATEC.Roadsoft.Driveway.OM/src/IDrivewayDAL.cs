using DALRINOR.Common.DB.PCL;
using System.Data;

namespace VELVATEC.Roadsoft.Driveway.OM
{
    /// <summary>
    /// Wraps the core driveway datatable functions
    /// Reutrns a datatable or driveway objects
    ///
    /// Gets called by the Driveway Service
    /// </summary>
    public interface IDrivewayDAL : IDAL
    {
        /// <summary>
        /// Returns the driveway row as a DataTable, not a Driveway object.
        /// </summary>
        DataTable GetDriveway(int drivewayID);
        void Update(Driveway driveway);
        /// <summary>
        /// Returns an int, the new driveway's ID, unlike Update, which returns nothing.
        /// </summary>
        int Insert(Driveway driveway);
    }
}
