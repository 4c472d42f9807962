using System;

namespace TextFileParser
{
    /// <summary>
    /// Turns the DataType names of a field configuration ("String", "Decimal?", "Int32", "Datetime",
    /// "Float", "Bool", ...) into the type that the file's text is converted to.
    /// </summary>
    public static class SimpleTypeNames
    {
        public static Type GetTypeFromSimpleName(this string simpleName)
        {
            // "Decimal?" and the like name a nullable column: the value is converted to the
            // underlying type, which Convert.ChangeType can target and a nullable property takes.
            var name = simpleName.Trim().TrimEnd('?');
            switch (name.ToLowerInvariant())
            {
                case "float":
                    return typeof(float);
                case "bool":
                    return typeof(bool);
                case "datetime":
                    return typeof(DateTime);
            }

            return Type.GetType("System." + name, true, true);
        }
    }
}
