/*
 * Extension methods that copy a SqlType<T> wrapper's value and column metadata (DbType, size,
 * precision, scale) into a Dapper DynamicParameters bag. Each returns the same bag, so calls can
 * be chained while building stored procedure parameters.
 */
using Dapper;
using System.Data;

namespace Velrilin.Attachments.Vista.pr.v2
{
    internal static class DapperHelpers
    {
        public static DynamicParameters AddAsInput<T>(this DynamicParameters parameters, string name, StoredProcedures.SqlType<T> value)
        {
            parameters.Add(name, value._val, value._dbType,
                            ParameterDirection.Input,
                            value._size,
                            value._precision,
                            value._scale);
            return parameters;
        }

        public static DynamicParameters AddAsOutput<T>(this DynamicParameters parameters, string name, StoredProcedures.SqlType<T> value)
        {
            // The wrapper's value is ignored and null is passed, so only the type metadata is
            // sent; the database supplies the value, which is read from the bag after execution.
            parameters.Add(name, null, value._dbType,
                            ParameterDirection.Output,
                            value._size,
                            value._precision,
                            value._scale);
            return parameters;
        }
    }
}
