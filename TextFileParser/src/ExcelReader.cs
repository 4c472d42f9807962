using GnetLogger;
using GnetLogger.Models;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Data.Entity.Core;
using System.IO;
using System.Linq;
using System.Reflection;
using TextFileParser.models;

namespace TextFileParser
{
    /// <summary>
    /// Class to parse a worksheet from an excel workbook to some UsageBase type 
    /// </summary>
    public class ExcelReader
    {
        private readonly ILogger log;
        private readonly LogContext logContext;

        public ExcelReader(ILogger log, LogContext logContext = null)
        {
            // A missing logger or context is replaced, so log and logContext are never null
            // afterwards.
            this.log = log ?? new Logger(this.GetType());
            this.logContext = logContext ?? new LogContext();
        }

        /// <summary>
        /// Parses an excel file to type TUsageBase based on worksheetContext
        /// </summary>
        /// <typeparam name="TUsageBase"></typeparam>
        /// <param name="filePath">file path to workbook</param>
        /// <param name="worksheetConfig">db context used to target columns in excel to columns in sql server</param>
        /// <returns></returns>
        public List<TUsageBase> ParseWorksheetAsType<TUsageBase>(string filePath, ExcelWorksheetConfig worksheetConfig)
            where TUsageBase : UsageBase, new()
        {
            // Checked before anything else so a bad path fails before the configuration is
            // validated or the workbook is opened.
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException();
            }

            List<TUsageBase> parsedObjects = new List<TUsageBase>();

            // Built once per worksheet, so the type and column checks run before any row is read.
            Dictionary<PropertyInfo, ExcelColumnConfig> propDict = BuildPropDict(typeof(TUsageBase), worksheetConfig);

            using (var package = new ExcelPackage(new FileInfo(filePath)))
            {
                ExcelWorksheet worksheet = package.Workbook.Worksheets[worksheetConfig.WorksheetName];

                if (worksheet == null)
                {
                    throw new ObjectNotFoundException(string.Format("File '{0}' does not contain a worksheet named '{1}'", filePath, worksheetConfig.WorksheetName));
                }

                // Rows are read until column 1 is empty, so a blank first cell ends the import
                // even if later rows have data; StartingRow is an EPPlus 1-based row index.
                int currentRow = worksheetConfig.StartingRow;

                while (worksheet.Cells[currentRow, 1].Value != null)
                {
                    parsedObjects.Add(ParseRow<TUsageBase>(worksheet, worksheetConfig, currentRow, propDict));

                    currentRow++;
                }
            }

            return parsedObjects;
        }

        /// <summary>
        /// Takes one row from an excel worksheet and converts that to a type of TUsageBase
        /// </summary>
        /// <typeparam name="TUsageBase"></typeparam>
        /// <param name="worksheet">ExcelWorksheet to parse</param>
        /// <param name="currentRow"></param>
        /// <param name="propDict"></param>
        /// <returns></returns>
        public TUsageBase ParseRow<TUsageBase>(ExcelWorksheet worksheet, ExcelWorksheetConfig config, int currentRow, Dictionary<PropertyInfo, ExcelColumnConfig> propDict)
            where TUsageBase : UsageBase, new()
        {
            TUsageBase parsedObject = new TUsageBase();

            // Every row gets its own creation time, set before the mapped columns, so a configured
            // CreatedUtc column would overwrite it.
            parsedObject.CreatedUtc = DateTime.UtcNow;
            foreach (var propInfo in propDict)
            {
                object value = null;

                try
                {
                    value = worksheet.Cells[currentRow, propInfo.Value.SourceColumnNumber].Value;
                    object convertedValue = ConvertProperty(propInfo.Key, value, propInfo.Value.DefaultValue);
                    propInfo.Key.SetValue(parsedObject, convertedValue);

                }
                catch (Exception)
                {
                    log.Error($"Error parsing row from worksheet '{config.WorksheetName}' into object of type '{typeof(TUsageBase).Name}'. " +
                              $"CurrentRow: {currentRow}, currentColumn: {propInfo.Value.SourceColumnNumber}, column value: '{value}'", null, logContext);
                    // The failing cell is logged with row and column and then rethrown, so one bad
                    // cell stops the whole worksheet.
                    throw;
                }
            }

            return parsedObject;
        }

        /// <summary>
        /// Converts a value to the type of prop being set
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private object ConvertProperty(PropertyInfo prop, object value, string defaultValue)
        {
            try
            {
                // Nullable properties are converted to their underlying type, since
                // Convert.ChangeType cannot target Nullable<T>.
                Type sqlColumnType = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;

                //convert date format from excel format to iso string
                if (value is double && sqlColumnType == typeof(DateTime))
                {
                    // Worksheet dates can arrive as OLE Automation numbers; the fractional part
                    // holds the time of day.
                    value = DateTime.FromOADate((double)value);
                }

                // Null cells use the default, or empty text when it is blank; empty text then
                // yields null for non-string types and stays empty text for string.
                string stringValue = value == null ? (string.IsNullOrWhiteSpace(defaultValue) ? "" : defaultValue) : value.ToString();

                if (stringValue.Length == 0 && sqlColumnType != typeof(string))
                {
                    return null;
                }

                return Convert.ChangeType(stringValue, sqlColumnType);
            }
            catch (Exception e)
            {
                log.Error($"Error converting value '{value ?? ""}' to type '{prop.PropertyType.Name}'. (Default value: '{defaultValue ?? ""}'", e, logContext);
                throw;
            }
        }

        /// <summary>
        /// Builds a dictionary of PropertyInfo key and an ExcelColumnConfig value.
        /// 
        /// The PropertyInfo key helps us know what type we need to convert to and what we need to set it to
        /// 
        /// The ExcelColumnConfig value tells us which column number in excel to target
        /// </summary>
        /// <param name="sdbType"></param>
        /// <param name="worksheetConfig"></param>
        /// <returns></returns>
        private Dictionary<PropertyInfo, ExcelColumnConfig> BuildPropDict(Type sdbType, ExcelWorksheetConfig worksheetConfig)
        {
            if (sdbType.Name != worksheetConfig.TargetObjectType)
            {
                // The config must name exactly this type's short Name, so a configuration is tied
                // to one target class.
                throw new Exception(string.Format("config target type '{0}' does not match sdbType '{1}'", worksheetConfig.TargetObjectType, sdbType));
            }

            if (worksheetConfig.ColumnConfigs == null || !worksheetConfig.ColumnConfigs.Any())
            {
                throw new Exception(string.Format("Config for worksheet '{0}' contains no column configurations", worksheetConfig.WorksheetName));
            }

            Dictionary<PropertyInfo, ExcelColumnConfig> propDict = new Dictionary<PropertyInfo, ExcelColumnConfig>();

            PropertyInfo[] sdbProps = sdbType.GetProperties();

            foreach (var columnConfig in worksheetConfig.ColumnConfigs)
            {
                PropertyInfo propMatch = sdbProps.FirstOrDefault(p => p.Name == columnConfig.TargetField);

                if (propMatch == null)
                {
                    // Unknown target fields only log a warning, so a misspelled TargetField means
                    // that column is never imported.
                    log.Warn(string.Format("Type '{0}' has no property '{1}'", sdbType.Name, columnConfig.TargetField), null, null);
                    continue;
                }

                // When two column configs target the same property, the first one wins and later
                // ones are ignored.
                if (!propDict.ContainsKey(propMatch))
                {
                    propDict.Add(propMatch, columnConfig);
                }
            }

            return propDict;
        }
    }
}
