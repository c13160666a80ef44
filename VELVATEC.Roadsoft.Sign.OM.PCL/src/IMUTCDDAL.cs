#region USINGS

using System;
using System.Data;

using DALRINOR.Common.DB.PCL; 

#endregion

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for MUTCD
    /// </summary>
    public interface IMUTCDDAL : IDAL
    {
        /// <summary>
        /// Return sign types.
        /// </summary>
        /// <returns>The DataTable with sign types.</returns>
        DataTable GetSignTypes();

        /// <summary>
        /// Return mutcd code.
        /// </summary>
        /// <returns>The DataTable with mutcd code.</returns>
        DataTable GetMUTCD(string code);

        /// <summary>
        /// Return all mutcd codes
        /// </summary>
        /// <param name="signType">Type of the sign.</param>
        /// <returns>System.Data.DataTable.</returns>
        DataTable GetMUTCDs(byte signType);
    }
}
