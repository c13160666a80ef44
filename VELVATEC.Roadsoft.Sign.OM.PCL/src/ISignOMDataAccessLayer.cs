#region USINGS

using DALRINOR.Entity.Storage;

#endregion

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Interface defining Sign data layers.
    /// </summary>
    public partial interface ISignOMDataAccessLayer : DALRINOR.Common.DB.PCL.IDAL
    {
        /// <summary>
        /// See <see cref="ICrewListDAL"/>.
        /// </summary>
        ICrewListDAL CrewList { get; }

        /// <summary>
        /// See <see cref="IInspectionDAL"/>.
        /// </summary>
        IInspectionDAL Inspection { get; }

        /// <summary>
        /// See <see cref="IMaintenanceDAL"/>.
        /// </summary>
        IMaintenanceDAL Maintenance { get; }

        /// <summary>
        /// See <see cref="IMUTCDDAL"/>.
        /// </summary>
        IMUTCDDAL MUTCD { get; }

        /// <summary>
        /// See <see cref="IRetroBlanketGroupDAL"/>.
        /// </summary>
        IRetroBlanketGroupDAL RetroBlanketGroup { get; }

        /// <summary>
        /// See <see cref="IRetroControlGroupDAL"/>.
        /// </summary>
        IRetroControlGroupDAL RetroControlGroup { get; }

        /// <summary>
        /// See <see cref="IRetroMeasurementDAL"/>.
        /// </summary>
        IRetroMeasurementDAL RetroMeasurement { get; }

        /// <summary>
        /// See <see cref="IRetroProductDAL"/>.
        /// </summary>
        IRetroProductDAL RetroProduct { get; }

        /// <summary>
        /// See <see cref="IRetroVisualDAL"/>.
        /// </summary>
        IRetroVisualDAL RetroVisual { get; }

        /// <summary>
        /// See <see cref="ISignDAL"/>.
        /// </summary>
        ISignDAL Sign { get; }

        /// <summary>
        /// See <see cref="ISignConditionDAL"/>.
        /// </summary>
        ISignConditionDAL SignCondition { get; }

        /// <summary>
        /// See <see cref="ISignDefaultDAL"/>.
        /// </summary>
        ISignDefaultDAL SignDefault { get; }

        /// <summary>
        /// See <see cref="ISignDetailsDAL"/>.
        /// </summary>
        ISignDetailsDAL SignDetails { get; }

        /// <summary>
        /// See <see cref="ISignLibraryDAL"/>.
        /// </summary>
        ISignLibraryDAL SignLibrary { get; }

        /// <summary>
        /// See <see cref="ISignLibraryItemDAL"/>.
        /// </summary>
        ISignLibraryItemDAL SignLibraryItem { get; }

        /// <summary>
        /// See <see cref="ISignRetroDAL"/>.
        /// </summary>
        ISignRetroDAL SignRetro { get; }

        /// <summary>
        /// See <see cref="ISupportDAL"/>.
        /// </summary>
        ISupportDAL Support { get; }

        /// <summary>
        /// See <see cref="ISupportDefaultDAL"/>.
        /// </summary>
        ISupportDefaultDAL SupportDefault { get; }

        /// <summary>
        /// See <see cref="ISupportDetailsDAL"/>.
        /// </summary>
        ISupportDetailsDAL SupportDetails { get; }

        /// <summary>
        /// See <see cref="IWorkOrderDAL"/>.
        /// </summary>
        IWorkOrderDAL WorkOrder { get; }

        /// <summary>
        /// See <see cref="IWorkOrderAssetDAL"/>.
        /// </summary>
        IWorkOrderAssetDAL WorkOrderAsset { get; }

       
    }
}
