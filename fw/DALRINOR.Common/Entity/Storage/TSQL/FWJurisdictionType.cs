namespace DALRINOR.Entity.Storage.TSQL
{
    /// <summary>
    /// The kind of agency a framework (road network) version belongs to. The numbers are stored in version files and
    /// DBVersion tables.
    /// </summary>
    public enum FWJurisdictionType
    {
        /// <summary>City or village.</summary>
        CIT,
        /// <summary>County.</summary>
        COU,
        /// <summary>County road commission (county-wide road agency).</summary>
        CON,
        State,
        /// <summary>Metropolitan planning organization.</summary>
        MPO,
        /// <summary>Regional planning agency.</summary>
        REG,
        /// <summary>Rural transportation planning organization.</summary>
        RTPO,
        /// <summary>Non-governmental agency.</summary>
        NGV,
        /// <summary>County planning organization.</summary>
        CPO,
        /// <summary>State framework with principal-arterial extension.</summary>
        PRINENIX,
        /// <summary>State framework with rural-lane extension.</summary>
        RALLANEX
    }
}
