using DALRINOR.Common.DB.PCL;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for RetroMeasurement.
    /// </summary>
    public interface IRetroMeasurementDAL : IDAL
    {
        /// <summary>
        /// Returns the associated record.
        /// </summary>
        /// <param name="retroMeasurementID">The retroMeasurementID associated with the inspection.</param>
        /// <returns>The associated record.</returns>
        DataTable GetRetroMeasurement(int retroMeasurementID);

        /// <summary>
        /// Save the given RetroMeasurement. It can either be a new or existing record.
        /// </summary>
        /// <param name="retroMeasurement">The RetroMeasurement to persist.</param>
        void Save(RetroMeasurement retroMeasurement);

    }
}
