using System;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// Carries the shape whose selection changed. It is fixed at construction.
    /// </summary>
    public class ShapeSelectionChangedEventArgs<T> : EventArgs
    {
        public ShapeSelectionChangedEventArgs(T shape)
        {
            Shape = shape;
        }

        public T Shape { get; }
    }
}
