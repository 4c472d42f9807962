using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.FormTooling
{
    /// <summary>
    /// Wraps a validation stored procedure whose parameters are filled from form values by
    /// position, as listed in a comma-separated sequence mapping.
    /// </summary>
    public class FormValidationProcedure
    {
        private SqlCommand sqlCommand { get; }
        private string messageParameter { get; }
        private string[] parameterSequence { get; }

        public FormValidationProcedure(string storedProcedureName, string storedProcedureSequenceMapping, IDbTransaction transaction)
        {
            this.sqlCommand = new SqlCommand(storedProcedureName, transaction.Connection as SqlConnection, transaction as SqlTransaction)
            {
                CommandType = CommandType.StoredProcedure,
                CommandTimeout = 120
            };

            // Parameter discovery queries the server while the command is built, so each
            // construction costs a round trip; index 0 is the return value.
            SqlCommandBuilder.DeriveParameters(this.sqlCommand);
            // Example: "(1, 'AP', -60)" becomes ["1", "'AP'", "-60"]; a null mapping throws here.
            this.parameterSequence = storedProcedureSequenceMapping.Replace(" ", "").Replace(")", "").Replace("(", "").Split(',');

            foreach (var parameter in this.sqlCommand.Parameters)
            {
                if (parameter.ToString().ToLowerInvariant().Contains("msg") || parameter.ToString().ToLowerInvariant().Contains("message"))
                {
                    // The last parameter whose name holds "msg" or "message" is used as the
                    // message output.
                    this.messageParameter = parameter.ToString();
                }
            }
        }

        public (bool isValid, string errorMessage) ExecuteValidation(Dictionary<int, FormValue> recordToValidate)
        {
            try
            {
                foreach (SqlParameter param in this.sqlCommand.Parameters)
                {
                    // Values are reset each run because the same command object is reused across
                    // calls.
                    param.Value = DBNull.Value;
                }

                for (int i = 0; i < this.parameterSequence.Length; i++)
                {
                    string sequenceValue = this.parameterSequence[i];
                    // Entry i maps to parameter i + 1 because parameter 0 is the return value;
                    // more entries than parameters throws, and the catch below reports it.
                    var paramPlaceholder = this.sqlCommand.Parameters[i + 1];
                    if (!sequenceValue.Contains("'") && int.TryParse(sequenceValue, out int seq) && recordToValidate.ContainsKey(seq))
                    {
                        // when sequence value is a number (e.g. 1) then it refers to the seq in the record to validate, so we assign the value of that seq to sql param
                        paramPlaceholder.Value = recordToValidate[seq].Value ?? DBNull.Value;
                    }
                    else if (!sequenceValue.Contains("-") && !sequenceValue.ToLowerInvariant().Contains("null") && !string.IsNullOrWhiteSpace(sequenceValue))
                    {
                        // when sequence value is not a number (e.g. just a string), then it is assigned by as is, removing the leading and trailing quotation marks.
                        paramPlaceholder.Value = sequenceValue.Replace("'", "");
                    }
                    else
                    {
                        // else, a null value is assigned to that sql param
                        paramPlaceholder.Value = DBNull.Value;
                    }
                }

                this.sqlCommand.ExecuteNonQuery();
                // Valid only when the return value is exactly 0; a null return counts as invalid.
                bool isValid = this.sqlCommand.Parameters[0].Value as int? == 0;

                //when the result of the validation is valid, output parameters (e.g. -60, etc) will be set to the relevant Form property,
                //so that the client is aware of the change without the client explicitly having to set those property and re-activate it.
                if (isValid)
                {
                    SetOutputParametersIfNotSet(recordToValidate);
                }

                if (string.IsNullOrEmpty(this.messageParameter))
                {
                    return (isValid, isValid ? string.Empty : $"An error was encountered when running the action: {this.sqlCommand.CommandText}");
                }

                var messageIndex = this.sqlCommand.Parameters.IndexOf(this.messageParameter);
                string resultMessage = this.sqlCommand.Parameters[messageIndex].Value as string;

                return (isValid, resultMessage);
            }
            catch (Exception ex)
            {
                return (false, $"{this.sqlCommand.CommandText} failed executing : {ex.Message}" );
            }
        }

        private void SetOutputParametersIfNotSet(Dictionary<int, FormValue> recordToValidate)
        {
            for (int i = 0; i < this.parameterSequence.Length; i++)
            {
                string sequenceValue = this.parameterSequence[i];
                var paramPlaceholder = this.sqlCommand.Parameters[i + 1];
                // A "-N" entry is an output written back to sequence N, unless the record already
                // has a key equal to the literal negative number.
                if (sequenceValue.Contains("-") && !recordToValidate.Keys.Any(x => x.ToString() == sequenceValue.Trim()) &&
                    int.TryParse(sequenceValue.Replace("-", ""), out int seq) && 
                    recordToValidate.ContainsKey(seq))
                {
                    var formValue = recordToValidate[seq];
                    // Values the client set explicitly are never overwritten by procedure output.
                    if(!formValue.IsSet && paramPlaceholder.Value is object && !(paramPlaceholder.Value is DBNull) && paramPlaceholder.SqlValue !=null)
                    {
                        formValue.Value = paramPlaceholder.Value;
                    }
                }
            }
        }
    }
}
