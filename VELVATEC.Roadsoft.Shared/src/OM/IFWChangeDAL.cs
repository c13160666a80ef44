using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Shared.OM
{
    /// <summary>
    /// An interface for the FWChangeDAL.
    /// </summary>
    public interface IFWChangeDAL : IDAL
    {
        /// <summary>
        /// Run retrieval procedure.
        /// </summary>
        /// <returns>A sortable binding list.</returns>
        DALRINOR.Common.WinForms.BindingLists.SortableBindingList<FWChange> RetrieveList();
        /// <summary>
        /// Run insertion procedure.
        /// </summary>
        /// <param name="fwChange">A framework change object.</param>
        /// <returns>The created framework change.</returns>
        FWChange Insert(FWChange fwChange); /*!< Insert query */
        /// <summary>
        /// Run an update procedure.
        /// </summary>
        /// <param name="fwChange">Framework change.</param>
        void Update(FWChange fwChange); /*!< Update query */
        /// <summary>
        /// Run a delete procedure.
        /// </summary>
        /// <param name="fwChange">Framework change object.</param>
        void Delete(FWChange fwChange); /*!< Delete query */
    }
}
