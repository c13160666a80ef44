namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// Static holder for the culvert data access layer. It must be assigned (CulvertSQLiteDataAccessLayer) before
    /// any culvert record or lookup is loaded or saved.
    /// </summary>
    public static class DAL
    {
        public static ICulvertOMDataAccessLayer OMDAL { get; set; }
    }
}
