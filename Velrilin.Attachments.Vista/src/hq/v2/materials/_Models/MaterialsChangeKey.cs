/*
 * Locates a material by KeyID, or else by MatlGroup and Material.
 */
namespace Velrilin.Attachments.Vista.hq.v2.materials._Models
{
	public class MaterialsChangeKey
	{
		public int? MatlGroup { get; set; }
		public string Material { get; set; }
		public int? KeyID { get; set; }
	}
}
