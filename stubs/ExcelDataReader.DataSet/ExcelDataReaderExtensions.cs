// Stand-in for the ExcelDataReader.DataSet package (not served by the registry here): the
// AsDataSet extension and its two configuration classes, with the settings the connector uses
// (one DataTable per sheet, the first row as column names when UseHeaderRow is set, a column typed
// by its values when they all have one type).
using System;
using System.Data;

namespace ExcelDataReader
{
    /// <summary>
    /// The package's table configuration also offers EmptyColumnNamePrefix, ReadHeaderRow,
    /// FilterRow and FilterColumn. This stub has only UseHeaderRow, so an empty header is always
    /// named Column plus its index.
    /// </summary>
    public class ExcelDataTableConfiguration
    {
        public bool UseHeaderRow { get; set; }
    }

    /// <summary>
    /// The package's class also has UseColumnDataType and FilterSheet. Here every sheet is read and
    /// columns are always typed.
    /// </summary>
    public class ExcelDataSetConfiguration
    {
        public Func<IExcelDataReader, ExcelDataTableConfiguration> ConfigureDataTable { get; set; }
    }

    public static class ExcelDataReaderExtensions
    {
        public static DataSet AsDataSet(this IExcelDataReader reader, ExcelDataSetConfiguration configuration = null)
        {
            reader.Reset();
            var dataSet = new DataSet();
            do
            {
                var tableConfiguration = configuration?.ConfigureDataTable?.Invoke(reader) ?? new ExcelDataTableConfiguration();
                var table = new DataTable(reader.Name);
                var first = true;
                while (reader.Read())
                {
                    if (first)
                    {
                        for (var i = 0; i < reader.FieldCount; i++)
                        {
                            var name = tableConfiguration.UseHeaderRow ? Convert.ToString(reader.GetValue(i)) : null;
                            table.Columns.Add(string.IsNullOrEmpty(name) || table.Columns.Contains(name) ? "Column" + i : name, typeof(object));
                        }
                        first = false;
                        if (tableConfiguration.UseHeaderRow) continue;
                    }
                    var values = new object[reader.FieldCount];
                    for (var i = 0; i < values.Length; i++) values[i] = reader.GetValue(i);
                    table.Rows.Add(values);
                }
                dataSet.Tables.Add(FixDataTypes(table));
            } while (reader.NextResult());
            return dataSet;
        }
    
        private static DataTable FixDataTypes(DataTable table)
        {
            var typed = table.Clone();
            var changed = false;
            foreach (DataColumn column in typed.Columns)
            {
                Type type = null;
                foreach (DataRow row in table.Rows)
                {
                    var value = row[column.Ordinal];
                    if (value == DBNull.Value || value == null) continue;
                    if (type == null) type = value.GetType();
                    else if (type != value.GetType()) { type = null; break; }
                }
                if (type != null) { column.DataType = type; changed = true; }
            }
            if (!changed) return table;
            foreach (DataRow row in table.Rows) typed.ImportRow(row);
            return typed;
        }
    }
}
