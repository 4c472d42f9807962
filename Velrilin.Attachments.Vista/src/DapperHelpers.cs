/*
 * Adds SqlType values to Dapper DynamicParameters as input or output parameters, copying the
 * value's database type, size, precision and scale. Each returns the same parameters object so
 * calls can be chained.
 */
using Dapper;
using System.Data;
using static Velrilin.Attachments.Vista.StoredProcedures;

namespace Velrilin.Attachments.Vista
{
    internal static class DapperHelpers
    {
        public static DynamicParameters AddAsInput<T>(this DynamicParameters parameters, string name, SqlType<T> value)
        {
            parameters.Add(name, value._val, value._dbType, ParameterDirection.Input, value._size, value._precision, value._scale);
            return parameters;
        }

        public static DynamicParameters AddAsOutput<T>(this DynamicParameters parameters, string name, SqlType<T> value)
        {
            // Output parameters carry no value; only the type and sizes are sent.
            parameters.Add(name, null, value._dbType, ParameterDirection.Output, value._size, value._precision, value._scale);
            return parameters;
        }
    }
}
