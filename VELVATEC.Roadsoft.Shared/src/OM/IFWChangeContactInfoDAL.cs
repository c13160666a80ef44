using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Shared.OM
{
    /// <summary>
    /// An interface for the FWChangeContactInfoDAL.
    /// </summary>
    public interface IFWChangeContactInfoDAL : IDAL
    {
        /// <summary>
        /// Run retrieval procedure.
        /// </summary>
        /// <param name="contactInfoID">Contact info ID.</param>
        /// <returns>A contact info object.</returns>
        FWChangeContactInfo Retrieve(int contactInfoID);
        /// <summary>
        /// Runs the retrieval procedure.
        /// </summary>
        /// <returns>A sortable binding list.</returns>
        DALRINOR.Common.WinForms.BindingLists.SortableBindingList<FWChangeContactInfo> RetrieveList();

        /// <summary>
        /// Run save procedure.
        /// </summary>
        /// <param name="fwChangeContactInfo">Contact info object.</param>
        void Save(FWChangeContactInfo fwChangeContactInfo);
        /// <summary>
        /// Run the deletion procedure.
        /// </summary>
        /// <param name="fwChangeContactInfo">Contact info object.</param>
        void Delete(FWChangeContactInfo fwChangeContactInfo);
    }
}
