namespace VELVATEC.Roadsoft.Shared.OM
{
    /// <summary>
    /// A named road path of the road network (e.g. a PR, physical road).
    /// </summary>
    public abstract class RoadPath
    {
        protected RoadPath(int id, string name, int number)
        {
            ID = id;
            Name = name;
            Number = number;
        }

        public int ID { get; }
        public string Name { get; }
        public int Number { get; }

        /// <summary>The path standing for "no path" of the same kind.</summary>
        public abstract RoadPath EmptyPath { get; }
    }
}
