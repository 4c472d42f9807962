/*
 * Coverage set entry read from the DDCIc lookup table, where DatabaseValue becomes Number and
 * DisplayValue becomes Name.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
	public class VendorInsuranceCoverageSet
		: ViewpointRecordBase
	{
		public int Group { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string Number { get; set; }

		public static string QueryString(bool includeWhereClause = true)
		{
			string query = $@"SELECT Seq, DisplayValue Name, DatabaseValue Number FROM DDCIc ";

			// Without this clause, rows of every ComboType are returned, not just
			// InsDivisionTemplate.
			if (includeWhereClause)
				query += @" WHERE ComboType = 'InsDivisionTemplate'";

			return query;
		}
	}
}
