/*
 * Carries vspHQCOGroupGet's group numbers, message and return code; a group stays null when the
 * procedure returns no value.
 */
namespace Velrilin.Attachments.Vista.hq.v2.materials._Models
{
	public class MaterialsFormLoadProc
	{
		public int? MatlGroup { get; set; }
		public int? PhaseGroup { get; set; }
		public int? VendorGroup { get; set; }
		public int? CustomerGroup { get; set; }
		public int? TaxGroup { get; set; }
		public int? EMGroup { get; set; }
		public string Msg { get; set; }
		/// <summary>
		/// Never 1 here, because FormLoadProc throws instead of building this object.
		/// </summary>
		public int RCode { get; set; }
	}
}
