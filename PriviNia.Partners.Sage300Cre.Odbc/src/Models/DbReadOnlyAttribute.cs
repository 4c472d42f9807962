/*
 * Empty marker attribute that only properties may carry; it holds no data.
 */
using System;

namespace PriviNia.Partners.Sage300Cre.Odbc.Models {
    [AttributeUsage (AttributeTargets.Property)]
    public class DbReadOnlyAttribute : Attribute {
    }
}
