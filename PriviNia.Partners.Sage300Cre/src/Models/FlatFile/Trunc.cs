/*
 * Write-only CsvHelper converter that caps a member's text at the Limit given when it is
 * constructed, with one instance per mapped column.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using PriviNia.Core.Extensions;

namespace PriviNia.Partners.Sage300Cre.Models.FlatFile
{
    public class Trunc : DefaultTypeConverter
    {
        public int Limit { get; set; }

        public Trunc(int limit = 0)
        {
            Limit = limit;
        }

        public override string ConvertToString(object value, IWriterRow row, MemberMapData memberMapData)
        {
            // A non-string value is turned into text with ToString before truncation, and base
            // formatting then writes the result.
            var str = value != null ? value.ToString().Truncate(Limit) : null;
            return base.ConvertToString(str, row, memberMapData);
        }
    }
}
