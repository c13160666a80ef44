using System.ComponentModel;
using System.Data;
using DALRINOR.Common.DB.PCL;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// A route of the road network: its PR number (ID) and name.
    /// </summary>
    [Table("Road", "Network")]
    [DisplayName("Road")]
    public class Road
    {
        [Column("ID", SqlDbType.Int)]
        public int ID { get; set; }

        [DisplayName("Road Name")]
        [Column("Name", SqlDbType.VarChar, 255)]
        public string Name { get; set; }
    }
}
