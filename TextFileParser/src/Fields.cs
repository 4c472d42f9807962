/*
 * Holds one field mapping read from JSON configuration: position, name, type, default value and
 * attached rules.
 */
using System.Collections.Generic;

namespace TextFileParser
{
    public class Fields
    {
        public int Position { get; set; }
        public string FieldName { get; set; }
        public string DataType { get; set; }
        public int Value { get; set; }
        public object DefaultValue { get; set; }
        public List<Rules> Rule { get; set; }
    }
}
