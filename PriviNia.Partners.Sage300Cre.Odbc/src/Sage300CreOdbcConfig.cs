/*
 * Holds the connection strings, Timberline path and Pervasive database names that
 * Sage300CreOdbcClient reads.
 */
namespace PriviNia.Partners.Sage300Cre.Odbc
{
	public class Sage300CreOdbcConfig
	{
		public string TimberlineConnectionString { get; set; }
		public string TimberlinePathString { get; set; }
		public string PervasiveConnectionString { get; set; }
		public string PervasiveConstrucDbName { get; set; }
		public string PervasiveServiceManagementDbName { get; set; }
	}
}
