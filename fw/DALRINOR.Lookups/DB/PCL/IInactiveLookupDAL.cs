namespace DALRINOR.Common.DB.PCL
{
    /// <summary>Writes rows of the Code/Description/Inactive tables; Create returns the new Code.</summary>
    public interface IInactiveLookupDAL
    {
        void Update(InactiveLookupValue val);
        void Delete(InactiveLookupValue val);
        int Create(InactiveLookupValue val);
    }
}
