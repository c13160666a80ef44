namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    public partial interface ISignOMDataAccessLayer
    {
        /// <summary>
        /// See <see cref="ISignGenericFieldsDAL"/>.
        /// </summary>
        ISignGenericFieldsDAL SignGenericFields { get; }

        /// <summary>
        /// See <see cref="ISuppGenericFieldsDAL"/>.
        /// </summary>
        ISuppGenericFieldsDAL SuppGenericFields { get; }
    }
}
