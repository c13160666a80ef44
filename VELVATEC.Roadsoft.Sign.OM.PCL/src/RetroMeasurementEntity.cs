namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Terms of a retroreflectivity measurement.
    /// </summary>
    public static class RetroMeasurementEntity
    {
        /// <summary>
        /// Sheeting colour codes, numbered as the background, legend and auxiliary colours of the
        /// sign library (see <see cref="BackgroundColor"/>).
        /// </summary>
        public enum ColorType : short
        {
            Undefined,
            Black,
            White,
            Green,
            Yellow,
            Red,
            Blue,
            Orange,
            Brown,
        }
    }
}
