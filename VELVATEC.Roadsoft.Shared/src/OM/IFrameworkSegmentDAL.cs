using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.WinForms.BindingLists;

namespace VELVATEC.Roadsoft.Shared.OM
{
    /// <summary>
    /// An interface for the FrameworkSegmentDAL
    /// </summary>
    public interface IFrameworkSegmentDAL : IDAL
    {
        /// <summary>
        /// Gets the first FrameworkSegment from the stored procedure.  This could be any Framework Segment.
        /// </summary>
        /// <returns>The first FrameworkSegment in the database.</returns>
        FrameworkSegment First();
        /// <summary>
        /// Creates a sortable binding list of framework segments.
        /// </summary>
        /// <param name="fwSegT">Datatable that contains framework segments.</param>
        /// <returns>A sortable binding list.</returns>
        SortableBindingList<FrameworkSegment> PopulateList(DataTable fwSegT);

        /// <summary>
        /// Runs the retrieval query.
        /// </summary>
        /// <param name="iFrameworkSegment">A framework segment object.</param>
        /// <returns>The framework segment looked at.</returns>
        FrameworkSegment Retrieve(IFrameworkSegment iFrameworkSegment);

        /// <summary>
        /// Runs the retrieval query.
        /// </summary>
        /// <returns>A sortable binding list of framework segments.</returns>
        SortableBindingList<FrameworkSegment> Retrieve();

        /// <summary>
        /// Runs the retrieval query.
        /// </summary>
        /// <param name="prno">PR number.</param>
        /// <returns>A sortable binding list of framework segments.</returns>
        SortableBindingList<FrameworkSegment> Retrieve(PR prno);

        /// <summary>
        /// Runs the retrieval query.
        /// </summary>
        /// <param name="fwSegID">Framework segment PK.</param>
        /// <returns>The framework segment.</returns>
        FrameworkSegment Retrieve(int fwSegID);
    }
}
