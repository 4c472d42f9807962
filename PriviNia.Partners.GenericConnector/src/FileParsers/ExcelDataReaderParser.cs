/*
 * Parses an Excel workbook with ExcelDataReader straight from the stream, with no temporary file.
 * It loads the whole workbook into a DataSet, picks one sheet, applies any column renames, then
 * turns each row into an ExpandoObject keyed by column name, and builds the schema from that same
 * table.
 */
using PriviNia.Partners.GenericConnector.ConfigModels;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ExcelDataReader;
using PriviNia.Partners.GenericConnector.Extensions;

namespace PriviNia.Partners.GenericConnector.FileParsers
{
    public class ExcelDataReaderParser : UploadFileParser
    {
        public ExcelDataReaderParser(Stream stream) : base(stream)
        {
        }

        public override async Task<FileParseResult> ParseAsync(FileParserOptions fileParserOptions, PropertyNameOverride[] propertyOverrides)
        {
            using (var reader = ExcelReaderFactory.CreateReader(Stream))
            {
                // The header option defaults to true when absent and matches "true"
                // case-insensitively; any other value, such as "no" or "false", turns headers off.
                var hasHeader = string.Equals(fileParserOptions?.GetOption("FirstRowIsHeader")?.Value ?? bool.TrueString, bool.TrueString, System.StringComparison.CurrentCultureIgnoreCase);
                var sheetName = fileParserOptions?.GetOption("ExcelSheetName")?.Value;
                var dataSet = reader.AsDataSet(new ExcelDataSetConfiguration { ConfigureDataTable = c => new ExcelDataTableConfiguration { UseHeaderRow = hasHeader } });
                // A blank or missing sheet name selects the first sheet in the workbook.
                var table = string.IsNullOrWhiteSpace(sheetName) ? dataSet.Tables[0] : dataSet.Tables[sheetName];
                // Renames happen before rows are copied, so both the row objects and the schema
                // carry the override names.
                if (propertyOverrides != null && propertyOverrides.Any())
                {
                    OverrideColumns(table, propertyOverrides);
                }
                var rowCollection = table.Rows;
                var objs = new List<object>();
                foreach (DataRow row in rowCollection)
                {
                    var obj = new ExpandoObject();
                    IDictionary<string, object> dictionaryObject = obj;
                    for (var i = 0; i < table.Columns.Count; i++)
                    {
                        dictionaryObject[table.Columns[i].ToString()] = row.ItemArray[i];
                    }
                    objs.Add(obj);
                }

                // The schema is read back from the same table, so it reflects any renamed columns.
                return new FileParseResult(objs.ToArray(), table.CreateDataReader().GetDataSchema());
            }
        }

        private void OverrideColumns(DataTable table, PropertyNameOverride[] propertyOverrides)
        {
            for (var i = 0; i < table.Columns.Count; i++)
            {
                var tName = table.Columns[i].ColumnName;
                // Matching is case-sensitive, and two overrides sharing one original name make
                // Single throw.
                if (propertyOverrides.Select(x => x.OriginalName).Contains(tName))
                {
                    var tPropOverride = propertyOverrides.Single(x => x.OriginalName == tName);
                    table.Columns[i].ColumnName = tPropOverride.OverrideName;
                }
            }
        }
    }
}
