/*
 * Runs a stored procedure named by the caller through Dapper and returns the GL account that the
 * procedure writes to its @glacct output parameter. The caller supplies the input parameters, and
 * this code adds the @glacct and @msg outputs and the @rcode return value, so the parameter set
 * passed in should not already use those names. The account is returned only when the return code
 * is zero and the account is non-empty. Otherwise an exception is thrown that lists every
 * parameter with its value, followed by the procedure's @msg text.
 */
using Dapper;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchOperations
{
    public static class GlAccountGetter
    {
        public static string Get(string storedProcName, DynamicParameters parameters, SqlConnection conn, SqlTransaction trans = null)
        {
            parameters.Add("@glacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);

            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            conn.Execute(storedProcName, param: parameters, transaction: trans, commandType: CommandType.StoredProcedure);
            // The return code is read only after Execute, because output and return values are
            // filled in when the call completes; any code other than zero is treated as failure.
            if (parameters.Get<int>("@rcode") == 0)
            {
                    string result = parameters.Get<string>("@glacct");
                // A successful call can still return no account, so a null or empty @glacct is
                // treated as an error.
                if (string.IsNullOrEmpty(result))
                    {
                        var sb = new StringBuilder();
                        foreach (var pn in parameters.ParameterNames)
                        {
                        sb.Append($"{pn} : {parameters.Get<object>("@"+pn)} ,");
                        }
                        throw new System.Exception($"Unable to find a GL Account for \r\n                        {sb}\r\n                        : error - {parameters.Get<string>("@msg")}");
                    }
                    return result;
                }
                else
                {
                    string msg = parameters.Get<string>("@msg");
                    throw new System.Exception($"Error Getting Default GL Account For {string.Join("\r\n",parameters.ParameterNames.Select(p=> p+ " : "+ $"{parameters.Get<object>("@"+p)}"))}: {msg}");
                }
        }
    }
}
