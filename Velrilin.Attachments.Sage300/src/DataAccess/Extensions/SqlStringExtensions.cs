/*
 * Appends a where clause to a SQL string, taking column names from the public properties of an
 * object and putting a positional ? placeholder for each value, so the values must later be bound
 * by position.
 */
using System.Linq;

namespace Velrilin.Attachments.Sage300.DataAccess.Extensions
{
    public static class SqlStringExtensions
    {
        public static string AddWhereValues(this string sqlString, object whereValuesAnonymousObject)
        {
            // A null object, or one with no public properties, leaves the string unchanged and
            // adds no where keyword.
            if (whereValuesAnonymousObject == null)
            {
                return sqlString;
            }

            var whereProperties = whereValuesAnonymousObject.GetType().GetProperties();
            if (!whereProperties.Any())
            {
                return sqlString;
            }

            // For example, new { Job = "J1", Status = 2 } turns "select * from T" into "select *
            // from T where Job = ? AND Status = ?".
            sqlString += " where ";
            var lastProp = whereProperties.Last();
            foreach (var whereProp in whereProperties)
            {
                // Comparing with the last property decides whether a trailing AND is written after
                // this column.
                if (whereProp.Equals(lastProp))
                {
                    sqlString += (whereProp.Name + " = ?");
                    continue;
                }
                sqlString += (whereProp.Name + " = ? AND ");
            }

            return sqlString;
        }
    }
}
