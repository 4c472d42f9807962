/*
 * Two plain property holders that pair a conformed AP invoice line, a download configuration and a
 * data-source configuration with one usage record: a JCCBRecord for material usage, an EMBFRecord
 * for equipment usage.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Viewpoint.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Viewpoint.ConfigModels;

namespace PriviNia.Partners.Viewpoint
{
	public class MaterialUsageScriptGlobals
	{
		/// <summary>
		/// These are auto-properties without defaults, so each one stays null until a caller sets
		/// it.
		/// </summary>
		public ApInvoiceLine ConformedLine { get; set; }
		public ViewpointDownloadConfig Configuration { get; set; }
		public JCCBRecord MaterialUsageRecord { get; set; }
		public ConfigDataSource DataSourceConfig { get; set; }
	}

	public class EquipmentUsageScriptGlobals
	{
		public ApInvoiceLine ConformedLine { get; set; }
		public ViewpointDownloadConfig Configuration { get; set; }
		public EMBFRecord EquipmentUsageRecord { get; set; }
		public ConfigDataSource DataSourceConfig { get; set; }
	}

}
