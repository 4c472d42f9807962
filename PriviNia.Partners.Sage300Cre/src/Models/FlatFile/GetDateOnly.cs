/*
 * CsvHelper converter for CommitmentCsvMap's date members that overrides only writing and turns a
 * null value into an empty field.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using System;

namespace PriviNia.Partners.Sage300Cre.Models.FlatFile
{
    public class GetDateOnly : DefaultTypeConverter
    {
        public override string ConvertToString(object value, IWriterRow row, MemberMapData memberMapData)
        {
            if (value == null)
            {
                return string.Empty;
            }
            // A boxed DateTime? unboxes as DateTime; each '/' in the format is replaced by the
            // current culture's date separator.
            return ((DateTime)value).ToString("M/d/yyyy");
        }
    }
}
