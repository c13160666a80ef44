using System.Collections.Generic;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// A linear network that assets are referenced along. The road network is the only built-in one.
    /// </summary>
    public class RoadsoftNetwork
    {
        public static readonly RoadsoftNetwork Road = new RoadsoftNetwork(1, "Road");

        public static IReadOnlyList<RoadsoftNetwork> BuiltinNetworks { get; } = new[] { Road };

        public RoadsoftNetwork(int id, string name)
        {
            ID = id;
            Name = name;
        }

        public int ID { get; }
        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
