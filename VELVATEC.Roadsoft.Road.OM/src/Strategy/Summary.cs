/*
 * Property-only data holder: subtype id and name, two description strings, int Rating and Rsl, and
 * decimal LaneMiles and Miles; nothing ties the descriptions to Rating.
 */
namespace VELVATEC.Roadsoft.Road.OM.Strategy
{
    public class Summary
    {
        public int SubTypeID {  get; set; }

        public string SubTypeName { get; set; }

        public string RALLANEX_Desc { get; set; }

        public string Paser_Desc { get; set; }

        public int Rating { get; set; }

        public int Rsl { get; set; }

        public decimal LaneMiles { get; set; }

        public decimal Miles { get; set; }


    }


   
}
