using System.ComponentModel;

namespace VELVATEC.Roadsoft.Shared.FileStore
{
    /// <summary>
    /// Used by <see cref="CommandEventArgs"/> to determine whether the 
    /// string being passed represents a <see cref="PhotoStoreDateQueryType.DateTaken"/> 
    /// or a <see cref="PhotoStoreDateQueryType.DateAdded"/>
    /// </summary>
    public enum PhotoStoreDateQueryType
    {
        /// <summary>
        /// Interprets the value passed as the date a photo was taken
        /// </summary>
        [Description("Date Taken")]
        DateTaken,
        /// <summary>
        /// Interprets the value passed as the date a photo was added
        /// </summary>
        [Description("Date Added")]
        DateAdded,
        [Description("As Of Date")]
        AsOfDate
    }
}
