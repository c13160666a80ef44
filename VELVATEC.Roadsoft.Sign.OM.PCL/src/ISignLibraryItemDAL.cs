#region USINGS

using System.Data;
using DALRINOR.Common.DB.PCL;

#endregion

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for SignLibrayItem.
    /// </summary>
    public interface ISignLibraryItemDAL : IDAL
    {
        /// <summary>
        /// Counts the number of signs using the mutcd code.
        /// </summary>
        /// <param name="mutcd">The mutcd code to filter by.</param>
        /// <returns>Record count.</returns>
        int CountOfSignsUsingCode(string mutcd);

        /// <summary>
        /// Deletes a sign in the library.
        /// </summary>
        /// <param name="mutcd">The mutcd code to filter by.</param>
        void Delete(string mutcd);

        /// <summary>
        /// Gets the maximum functional category for a given Support.
        /// </summary>
        /// <param name="supportID">The support identifier.</param>
        /// <returns>The maximum functional category value.</returns>
        short GetMaxFunctionalCategory(int supportID);

        /// <summary>
        /// Gets the sign library item.
        /// </summary>
        /// <param name="mutcd">The MUTCD.</param>
        /// <returns>The DT with the matching sign library item.</returns>
        DataTable GetSignLibraryItem(string mutcd);

        /// <summary>
        /// Gets the support i ds.
        /// </summary>
        /// <param name="mutcd">The mutcd.</param>
        /// <returns>The DTwith the matching supports.</returns>
        DataTable GetSupportIDs(string mutcd);

        /// <summary>
        /// Checks if the mutcd code is present in the library.
        /// </summary>
        /// <param name="mutcd">The mutcd code to filter by.</param>
        /// <returns>True or false depending if it is present or not.</returns>
        bool MutcdExists(string mutcd);

        /// <summary>
        /// Saves the specified sign library item.
        /// </summary>
        /// <param name="signLibraryItem">The sign library item.</param>
        /// <param name="imageBytes">The image bytes.</param>
        void Save(SignLibraryItem signLibraryItem, byte[] imageBytes);

        /// <summary>
        /// Updates the night priority.
        /// </summary>
        /// <param name="mutcd">The mutcd.</param>
        void UpdateNightPriority(string mutcd);

        /// <summary>
        /// Updates the sign priority.
        /// </summary>
        /// <param name="mutcd">The mutcd.</param>
        void UpdateSignPriority(string mutcd);

        /// <summary>
        /// Updates the support priority.
        /// </summary>
        /// <param name="supportID">The support identifier.</param>
        /// <param name="maxFunctionalCategory">The maximum functional category.</param>
        void UpdateSupportPriority(int supportID, short maxFunctionalCategory);
    }
}
