using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>A tag given to map annotations: its ID and its text (the description).</summary>
    public class TagLookupValue : LookupValue
    {
        public TagLookupValue(int id, string tag) : base(id, tag)
        {
        }
    }
}
