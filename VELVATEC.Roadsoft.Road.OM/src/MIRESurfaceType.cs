/*
 * Byte surface type codes numbered implicitly from Undefined 0 to Other 12, so inserting a member
 * shifts every later value; Undefined, Unpaved, Bituminous and Other have no Description.
 */
using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	[TypeConverter(typeof(EnumDescriptionTypeConverter<MIRESurfaceType>))]
	public enum MIRESurfaceType : byte
	{
		Undefined,
		Unpaved,
		Bituminous,
		[Description("JPCP - Jointed Plain Concrete Pavement")]
		JPCP,
		[Description("JRCP - Jointed Reinforced Concrete")]
		JRCP,
		[Description("CRCP - Continuously Reinforced Concrete")]
		CRCP,
		/// <summary>
		/// The overlay members run from ACOverAC at 6 to PCCOverPCC at 11.
		/// </summary>
		[Description("Asphalt-Concrete Overlay over Existing AC")]
		ACOverAC,
		[Description("AC Overlay over Existing Jointed Concrete")]
		ACOverJC,
		[Description("Bit Overlay over Existing CRCP")]
		BitOverCRCP,
		[Description("Unbonded Jointed Concrete Overlay on PCC")]
		JCOverPCC,
		[Description("Unbonded CRCP Overlay on PCC")]
		CRCPOverPCC,
		[Description("Bonded PCC Overlays on PCC")]
		PCCOverPCC,
		Other
	}
}
