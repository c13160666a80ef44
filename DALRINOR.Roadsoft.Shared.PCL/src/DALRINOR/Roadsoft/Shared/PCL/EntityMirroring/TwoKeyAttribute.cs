using System;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// A one-to-one link through two keys: the host's HostKeyProperty equals the linked row's
    /// ForeignKeyColumn, and the linked row's DiscriminatorColumn holds DiscriminatorValue (for
    /// example AssetID = ID and LayerTypeID = 40).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TwoKeyAttribute : Attribute
    {
        /// <summary>
        /// By default the linked row is retrieved, saved and deleted with the host, and no foreign
        /// key is created.
        /// </summary>
        public TwoKeyAttribute(string hostKeyProperty, string foreignKeyColumn, string discriminatorValue, string discriminatorColumn)
            : this(hostKeyProperty, foreignKeyColumn, discriminatorValue, discriminatorColumn, true, true, false, true)
        {
        }

        /// <summary>
        /// The discriminator value is given as text even for a numeric column, e.g. "40".
        /// </summary>
        public TwoKeyAttribute(string hostKeyProperty, string foreignKeyColumn, string discriminatorValue, string discriminatorColumn,
            bool retrieveLinked, bool saveLinked, bool createForeignKey, bool deleteLinked)
        {
            HostKeyProperty = hostKeyProperty;
            ForeignKeyColumn = foreignKeyColumn;
            DiscriminatorValue = discriminatorValue;
            DiscriminatorColumn = discriminatorColumn;
            RetrieveLinked = retrieveLinked;
            SaveLinked = saveLinked;
            CreateForeignKey = createForeignKey;
            DeleteLinked = deleteLinked;
        }

        public string HostKeyProperty { get; }
        public string ForeignKeyColumn { get; }
        public string DiscriminatorValue { get; }
        public string DiscriminatorColumn { get; }
        public bool RetrieveLinked { get; }
        public bool SaveLinked { get; }
        public bool CreateForeignKey { get; }
        public bool DeleteLinked { get; }
    }
}
