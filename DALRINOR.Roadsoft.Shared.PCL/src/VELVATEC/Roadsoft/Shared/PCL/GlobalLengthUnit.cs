namespace VELVATEC.Roadsoft.Shared.PCL
{
    /// <summary>
    /// Length units shared by the modules. The numbers match the modules' segment length units,
    /// so values cast between them keep their meaning.
    /// </summary>
    public enum GlobalLengthUnit
    {
        None = 0,
        Feet = 2,
        Miles = 4
    }
}
