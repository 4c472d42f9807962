/*
 * Reads fixed-width text files in which the first two characters of each line give a numeric
 * record type, and builds one usage object for each such line. Each configuration for that record
 * type cuts a slice of the line by a 1-based start and a length, keyed by its target field name.
 * The slices are then converted and set on matching public properties by reflection. Lines whose
 * type cannot be read are skipped, while bad slices or failed conversions throw. Logging goes
 * through a supplied logger and log context, or through newly created ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GnetLogger;
using GnetLogger.Models;
using TextFileParser.models;

namespace TextFileParser
{
    public class FlatFileReader
    {
        private readonly ILogger log;
        private LogContext logContext;

        public FlatFileReader()
        {
            log = new Logger(typeof(FlatFileReader));
            logContext = new LogContext();
        }

        public FlatFileReader(ILogger log, LogContext logContext)
        {
            this.log = log;
            this.logContext = logContext;
        }

        public List<TUBase> ProcessFlatFile<TUBase>(Type type, string filePath, List<FlatFileLineConfig> configs)
            where TUBase : UsageBase, new()
        {
            // The path is checked in order (empty path, then directory, then file), so the
            // exception names the first missing part.
            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentNullException(nameof(filePath));
            }

            if (Directory.Exists(Path.GetDirectoryName(filePath)) == false)
            {
                throw new DirectoryNotFoundException(string.Format("Directory '{0}' does not exist", Path.GetDirectoryName(filePath)));
            }

            if (File.Exists(filePath) == false)
            {
                throw new FileNotFoundException(string.Format("File '{0}' does not exist", filePath));
            }

            var result = new List<TUBase>();

            using (var reader = new StreamReader(filePath))
            {
                while (!reader.EndOfStream)
                {
                    var line = reader.ReadLine();
                    int? recType;
                    // Lines shorter than two characters or not starting with a number are skipped,
                    // and a record type with no configurations still yields an object with no
                    // fields set.
                    if (TryGetLineRecordType(line, out recType))
                    {
                        result.Add(ParseLine<TUBase>(line, configs.Where(c => c.RecordType == recType).ToList()));
                    }
                }
            }

            return result;
        }

        public bool TryGetLineRecordType(string line, out int? recordType)
        {
            recordType = null;
            try
            {
                recordType = int.Parse(line.Substring(0, 2));
                return true;
            }
            catch (Exception)
            {
                recordType = null;
                return false;
            }
        }

        /// <summary>
        /// Unlike the reader loop, this throws on a line without a numeric prefix, returns its
        /// configurations ordered by start position, and logs at debug level when there are none.
        /// </summary>
        public List<FlatFileLineConfig> RetrieveconfigsForLine(string line, List<FlatFileLineConfig> configs)
        {
            var recType = int.Parse(line.Substring(0, 2));
            var cfgs = configs.Where(c => c.RecordType == recType).OrderBy(c => c.StartingPosition).ToList();

            if (!cfgs.Any())
            {
                log.Debug("No configs for recordType " + recType, null, logContext);
            }

            return cfgs;
        }

        public TUBase ParseLine<TUBase>(string line, List<FlatFileLineConfig> lineConfigs)
            where TUBase : UsageBase, new()
        {
            var itemDict = new Dictionary<string, string>();

            foreach (var config in lineConfigs)
            {
                var parsedItem = ParseItemFromLine(line, config);
                // Two configurations with the same target field name make Add throw.
                itemDict.Add(config.TargetFieldName, parsedItem);
            }

            return ConvertToUsageBase<TUBase>(itemDict);
        }

        public string ParseItemFromLine(string line, FlatFileLineConfig config)
        {
            // StartingPosition is 1-based: start 3 and length 4 on "01AB1234" gives index 2 and
            // the slice "AB12", since 2 + 4 does not exceed 8.
            var index = config.StartingPosition - 1;
            if (index > line.Length)
            {
                throw new Exception(string.Format("Config specified starting position ({0}) was greater than line length ({1})", index, line.Length));
            }

            if (index + config.Length > line.Length)
            {
                throw new Exception(string.Format("Config specified starting position ({0}) plus config specified length ({1}) was greater than line length ({2})", index, index + config.Length, line.Length));
            }

            var result = line.Substring(index, config.Length);
            // An all-blank slice is replaced by the configured default, when one is set.
            if (string.IsNullOrWhiteSpace(result) && config.DefaultValue != null)
            {
                result = config.DefaultValue.ToString();
            }

            return result;
        }

        public TuBase ConvertToUsageBase<TuBase>(Dictionary<string, string> itemDict)
            where TuBase : UsageBase, new()
        {
            var properties = typeof(TuBase).GetProperties();
            var obj = new TuBase();

            foreach (var pair in itemDict)
            {
                // Keys must match property names exactly, including case; a key with no matching
                // property is warned about and skipped.
                var prop = properties.SingleOrDefault(p => p.Name == pair.Key);

                if (prop != null)
                {
                    try
                    {
                        var propValue = ConvertStringToPropType(prop, pair.Value);
                        prop.SetValue(obj, propValue);
                    }
                    catch (Exception ex)
                    {
                        // A failed conversion is logged with the value and the target type, then
                        // rethrown, so the whole file fails.
                        log.Error($"Error converting value '{pair.Value}' to type '{prop.PropertyType.Name}'", ex, logContext);
                        throw;
                    }
                }
                else
                {
                    log.Warn($"Type '{typeof(TuBase).Name}' does not contain a property named '{pair.Key}'", null, logContext);
                }
            }

            return obj;
        }

        public object ConvertStringToPropType(PropertyInfo prop, string valueString)
        {
            // Nullable types are converted to their underlying type, so "0042" becomes 42 for an
            // int? property; the conversion uses the current culture.
            var propertyType = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
            return valueString == null ? null : Convert.ChangeType(valueString, propertyType);
        }
    }
}
