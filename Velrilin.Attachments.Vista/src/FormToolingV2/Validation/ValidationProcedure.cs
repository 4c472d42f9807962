/*
 * Wraps a stored procedure used to validate or load form values. The constructor derives the
 * procedure's parameters from the server and parses a sequence list whose n-th entry belongs to
 * the n-th parameter after the return value. ExecuteValidation fills the inputs from form values
 * keyed by sequence or from constant entries, then runs the command. On a zero return value it
 * copies output parameters back into form values. The same command is reused for every execution.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.FormToolingV2.Validation
{
    public class ValidationProcedure : IValidationProcedure
    {
        /// <summary>
        /// Command timeout in seconds.
        /// </summary>
        private const int _timeout = 120;
        readonly SqlCommand _command;
        readonly object[] _sequences;
        static readonly string[] _messageParameterNames = new[] { "msg", "message" };

        public ValidationProcedure(string procedureName, string parameterSequences, IDbTransaction transaction)
        {
            // A transaction that is not a SqlTransaction makes this cast throw.
            var sqlTransaction = (SqlTransaction)transaction;
            _command = new SqlCommand(procedureName, sqlTransaction.Connection, sqlTransaction)
            {
                CommandType = CommandType.StoredProcedure,
                CommandTimeout = _timeout
            };
            // After this the return value parameter sits at index 0, followed by the procedure's
            // parameters in declared order.
            SqlCommandBuilder.DeriveParameters(_command);
            _sequences = ParseSequence(parameterSequences).ToArray();
        }

        public (bool success, string message) ExecuteValidation(Dictionary<int, FormValue> formValues)
        {
            this.SetInputParameters(formValues);
            try
            {
                // Only SqlException is turned into a failed result; other exceptions propagate.
                _command.ExecuteNonQuery();
            }
            catch (SqlException exc)
            {
                return (false, $"Error while executing \"{_command.CommandText}\": {exc.Message}");
            }

            bool wasSuccess = GetReturnedSuccess(_command);
            if(wasSuccess)
            {
                SetOutputParameters(formValues);
            }

            return (wasSuccess, GetReturnedMessage(_command));
        }

        private void SetInputParameters(Dictionary<int, FormValue> formValues)
        {
            // Parameters with no paired entry keep their previous value.
            foreach ((object sequence, var parameter) in IterateParameter(_sequences, _command))
            {
                int sequenceInt = -1;
                FormValue formValue;
                switch (sequence)
                {
                    // Every integer entry, negative ones included, is used as the lookup key as it
                    // stands; a missing key sends null.
                    case int i: 
                        sequenceInt = i;
                        parameter.Value = formValues.TryGetValue(sequenceInt, out formValue) ? formValue.Value : null;
                        break;
                    default:
                        // Text entries are sent as literal values, and null entries as null.
                        parameter.Value = sequence;
                        break;
                }
            }
            // A null parameter value has to become DBNull.Value for SQL NULL to be sent; this also
            // covers parameters that no entry was paired with.
            ReplaceForDbNull(_command);
        }

        private void SetOutputParameters(Dictionary<int, FormValue> formValues)
        {
            foreach ((object sequence, SqlParameter parameter) in IterateParameter(_sequences, _command))
            {
                // Only entries below -1 are outputs, and null or DBNull results are skipped.
                if (!IsOutputParameter(sequence) || IsNull(parameter.Value)) continue;

                // An entry of -12 writes into the form value at sequence 12.
                var seqInt = Math.Abs((int)sequence);
                FormValue formValue;
                if (formValues.TryGetValue(seqInt, out formValue))
                {
                    // A value already present is kept only when ShouldValidationOverrideValue is
                    // false; assigning Value also marks it set.
                    if (IsNull(formValue.Value) || formValue.ShouldValidationOverrideValue)
                    {
                        formValue.Value = parameter.Value;
                    }
                }
            }
        }

        private static void ReplaceForDbNull(SqlCommand command)
        {
            foreach (SqlParameter parameter in command.Parameters)
            {
                parameter.Value = parameter.Value ?? DBNull.Value;
            }
        }

        private static bool IsNull(object o)
        {
            return (o == null || o == DBNull.Value);
        }

        private static bool IsMessageParameter(SqlParameter p)
        {
            return _messageParameterNames.Any(m => p.ParameterName.ToLower().Contains(m));
        }

        private static bool IsOutputParameter(object sequence)
        {
            // -1 is excluded because it is the company sequence that FormFactory assigns, which is
            // only read.
            return sequence is int && (int)sequence < -1;
        }

        private static bool GetReturnedSuccess(SqlCommand command)
        {
            // Success means the return value is exactly the integer 0; null or any other code is
            // failure.
            object exitValue = command.Parameters[0].Value;

            int outputNonSuccess = 0;
            return (exitValue as int?) == outputNonSuccess;
        }

        /// <summary>
        /// Returns the value of the first parameter that is considered an output "message" parameter.
        /// </summary>
        /// <param name="command">The procedure that was executed.</param>
        /// <returns>The value of the first parameter that is considered an output "message" parameter.</returns>
        private static string GetReturnedMessage(SqlCommand command)
        {
            // Parameters are scanned in order, inputs included; a non-string value gives null.
            foreach (SqlParameter param in command.Parameters)
            {
                if (IsMessageParameter(param))
                {
                    return param.Value as string;
                }
            }

            return null;
        }

        internal static IEnumerable<object> ParseSequence(string parameterSequences)
        {
            // Spaces and parentheses are removed everywhere, including inside quoted literals, and
            // a null string throws. Example: "(1, -5, 'abc', null, )" gives 1, -5, "abc", null,
            // null.
            var sequences = parameterSequences.Replace(" ", string.Empty).Replace("(", string.Empty).Replace(")", string.Empty).Split(',');
            foreach (var sequence in sequences)
            {
                int sequenceInt;
                if (Int32.TryParse(sequence, out sequenceInt))
                {
                    yield return sequenceInt;
                    continue;
                }
                // Any entry containing null in any casing becomes null.
                if (sequence.ToLower().Contains("null"))
                {
                    yield return null;
                    continue;
                }
                if (sequence == string.Empty)
                {
                    yield return null;
                    continue;
                }
                yield return sequence.Trim('\'');
            }
        }

        /// <summary>
        /// Pairwise iteration of the parameter sequences and the command's parameters, skipping the return value parameter.
        /// </summary>
        /// <param name="parameterSequence">Parsed parameter sequences</param>
        /// <param name="command">Command whose parameters are paired</param>
        /// <returns>Row pair containing a sequence and its matching parameter</returns>
        private static IEnumerable<(object, SqlParameter)> IterateParameter(object[] parameterSequence, SqlCommand command)
        {
            for (int index = 0; index < parameterSequence.Length; index++)
            {
                // index + 1 skips the return value parameter at position 0; more entries than
                // parameters makes this indexer throw.
                yield return (parameterSequence[index], command.Parameters[index + 1]);
            }
        }
    }
}
