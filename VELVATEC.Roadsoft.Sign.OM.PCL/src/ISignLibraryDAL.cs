#region USINGS

using DALRINOR.Common.DB.PCL; 
using System.Data;

#endregion

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for the SignLibrary.
    /// </summary>
    public interface ISignLibraryDAL : IDAL
    {
        /// <summary>
        /// Returns all library items given parameters.
        /// </summary>
        /// <param name="signType">The sign type to filter by.</param>
        /// <param name="searchString">The text to search for.</param>
        /// <param name="limitRecords">The maximum number of records to return.</param>
        /// <param name="functionalCategory">The functional category to filter by.</param>
        /// <returns>A DataTable containing the filtered list of signs.</returns>
        DataTable GetLibraryItems(string signType, string searchString, int limitRecords, string functionalCategory = "ALL");
        /// <summary>
        /// Returns the library rows that carry images, without the type, search or record limit
        /// filters of GetLibraryItems.
        /// </summary>
        DataTable GetLibraryImageItems();
    }
}
