namespace DALRINOR.Common.Cloning
{
    /// <summary>A model whose data can be copied and pasted onto another model of its kind.</summary>
    public interface ICopyable
    {
        /// <summary>Keeps a copy of this model's data for a later paste.</summary>
        void CopyData();

        /// <summary>Sets this model's data from the last copy.</summary>
        void PasteCopiedData();
    }
}

namespace VELVATEC.Common.Topology.Measure
{
    public class Triple<T1, T2, T3>
    {
        public Triple(T1 first, T2 second, T3 third)
        {
            First = first;
            Second = second;
            Third = third;
        }

        public T1 First { get; }

        public T2 Second { get; }

        public T3 Third { get; }
    }
}
