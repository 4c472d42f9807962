/*
 * Holds one data type definition as plain settable properties: its description and label, input
 * type, mask and length, precision, security settings, master table and lookup columns, setup and
 * report settings, and SQL data type. Nullable ints mark columns that may hold no value.
 */
using System.Linq;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses
{
	public class VPDataType
	{
		public string DataType { get; set; }
		public string Description { get; set; }
		public int InputType { get; set; }
		public string InputMask { get; set; }
		public int InputLength { get; set; }
		public int? Prec { get; set; }
		public string Secure { get; set; }
		public int? DfltSecurityGroup { get; set; }
		public string Label { get; set; }
		public string MasterTable { get; set; }
		public string MasterColumn { get; set; }
		public string MasterDescColumn { get; set; }
		public string QualifierColumn { get; set; }
		public string Lookup { get; set; }
		public string SetupForm { get; set; }
		public string ReportLookup { get; set; }
		public string SQLDatatype { get; set; }
		public string ReportOnly { get; set; }
		public int? TextID { get; set; }
	}
}
