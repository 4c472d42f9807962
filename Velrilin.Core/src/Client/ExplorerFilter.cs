using System;

namespace Velrilin.Core.Client
{
    /// <summary>
    /// Value is typed object, so its JSON form depends on the runtime type that is assigned.
    /// </summary>
    public class ExplorerFilter
    {
        public string PropertyName { get; set; }
        public string Operator { get; set; }
        /// <summary>
        /// Operator is a free string; the shown code does not restrict its values.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// The backing DB holds all data in a Cache and Action table in a JSON column.
        /// When filtering a value in a JSON column, a prefix of data. (top level container)
        /// or actdr (actionProcessorData) (second level container).
        /// </summary>
        public string DataPrefix { get; set; } = "data.";
    }
}
