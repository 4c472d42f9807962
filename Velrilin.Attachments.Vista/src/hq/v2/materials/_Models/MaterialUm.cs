/*
 * Holds a material's price, cost, ECM codes, pay discount settings, standard UM and weight
 * conversion as plain settable properties.
 */
namespace Velrilin.Attachments.Vista.hq.v2.materials._Models
{
	public class MaterialUm
	{
		public decimal Price { get; set; }
		public string PriceECM { get; set; }
		public decimal DfltPayDiscRate { get; set; }
		public string PayDisc { get; set; }
		public string StdUM { get; set; }
		public decimal Cost { get; set; }
		public string CostECM { get; set; }
		public decimal WTConv { get; set; }
		public decimal PayDiscRate { get; set; }
	}
}
