/*
 * Holds one integer ID, which XmlSerializer writes as an attribute rather than an element.
 */
using System;
using System.Xml.Serialization;

namespace VELVATEC.Roadsoft.Shared
{
    public class zDummayIDClassola
    {
        [XmlAttribute]
        public Int32 ID
        {
            get;
            set;
        } 
    }
}
