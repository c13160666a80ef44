namespace DALRINOR.Roadsoft.Sidewalk.OM.PCL
{
    /// <summary>
    /// The sidewalk data of the open database; the module sets both when its window opens.
    /// </summary>
    public static class App
    {
        public static SidewalkDBContext OM { get; set; }

        /// <summary>
        /// The running sidewalk application (the module's SidewalkApp).
        /// </summary>
        public static object Application { get; set; }
    }
}
