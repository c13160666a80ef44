/*
 * Read-only view of a dated history entry: date, agent, type name and ID.
 */
using System;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    public interface IHistoricalItem
    {
        DateTime DateOrder { get; }

        string Agent { get; }

        string TypeName { get; }

        int ID { get; }
    }
}
