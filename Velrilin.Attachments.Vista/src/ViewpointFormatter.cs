/*
 * Formats raw values according to a datatype definition row read from the DDDTShared table. The
 * constructor loads that row once per instance. GetFormattedValue trims each input, consults a
 * per-instance cache, and otherwise calls ApplyInputMask. ApplyInputMask picks a strategy from the
 * row's InputType: String types are trimmed and optionally padded, Multipart types are sent to the
 * bspHQFormatMultiPart procedure, and other parsed types throw. Each database call opens and
 * disposes its own connection built from the stored connection string.
 */
using System;
using Dapper;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using GnetLogger;

namespace Velrilin.Attachments.Vista
{
    public class ViewpointFormatter
    {
        public const string JobDataType = "bJob";
        public const string ContractDataType = "bContract";
        public const string PhaseDataType = "bPhase";
        // memoization cache of formatted values
        private readonly Dictionary<string, string> _formattedValues = new Dictionary<string, string>();

        private readonly string _connString;
        private ILogger _log;
        private readonly IDictionary<string, object> _inputMask;
        private readonly string _viewpointDataType;

        /// <summary>
        /// Checks run in order: log must be non-null, then viewpointDataType must have text; only
        /// after that is the database queried, so a bad argument fails before any connection opens.
        /// The connection string itself is first exercised by the LookupInputMask query.
        /// </summary>
        public ViewpointFormatter(string viewpointDataType, String ConnectionString, ILogger log)
        {
            _connString = ConnectionString;
            _log = log ?? throw new ArgumentNullException(nameof(log));

            if (String.IsNullOrWhiteSpace(viewpointDataType))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(viewpointDataType));

            _viewpointDataType = viewpointDataType;
            _inputMask = LookupInputMask(viewpointDataType);
            if (_inputMask == null)
                throw new Exception("Unable to retrieve a valid input mask for viewpoint dataType " +
                                    viewpointDataType);
        }

        /// <summary>
        /// Each call returns a new open connection that the caller must dispose; both callers here
        /// wrap it in using.
        /// </summary>
        private SqlConnection GetOpenConnection()
        {
            SqlConnection connection = new SqlConnection(_connString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Null, empty or whitespace input comes back unchanged and is not cached. Other values are
        /// trimmed and cached under the trimmed form, so " 12" and "12" share one entry. A result,
        /// including a null from ApplyInputMask, is stored only after formatting finishes; an
        /// exception is logged and rethrown with nothing cached, so the next call tries again.
        /// </summary>
        public string GetFormattedValue(string value)
        {
            if (String.IsNullOrWhiteSpace(value))
                return value;

            string inputValue = value.Trim();
            string formattedValue;
            // memoization for every value we format
            if (!_formattedValues.TryGetValue(inputValue, out formattedValue))
            {
                try
                {
                    formattedValue = ApplyInputMask(_inputMask, inputValue.Trim());
                }
                catch (Exception ex)
                {
                    _log.Warn("Encountered Exception while formatting '" + inputValue + "' as VP dataType '" +
                              _viewpointDataType + "'. Original Un-formatted value will be returned.", ex);
                    throw;
                }
                    
                _formattedValues.Add(inputValue, formattedValue);
            }

            return formattedValue;
        }

        /*
         * Get's a single entry from Viewpoint : DDDTShared based on the Datatype (which aligns conceptually to the bJob, bContract, bPhase, example
         * allows all of the datatype specific formatting code to live consolidated in the database (and spoken in the viewpoint language).
         */
        private IDictionary<string, Object> LookupInputMask(string viewpointDataType)
        {
            if (String.IsNullOrWhiteSpace(viewpointDataType))
            {
                _log.Error("No viewpointDataType was passed in when looking up InputMask");
                return null;
            }

            try
            {
                using (var connection = GetOpenConnection())
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@dataType", viewpointDataType);

                    // Matching on RTRIM(Datatype) lets a stored name with trailing spaces match.
                    // Single() throws on zero or several rows, and the catch logs and rethrows, so
                    // the constructor fails. Each row is cast to a column-name dictionary, which
                    // is how ApplyInputMask reads its fields.
                    return connection.Query(@"SELECT Datatype, Description, InputType, InputMask, InputLength, Prec FROM DDDTShared WHERE RTRIM(Datatype) = @dataType", parameters)
                        .ToList().Select(x => (IDictionary<string, object>)x).Single();//return a single generic dictionary of resulting columns and values
                }
            }
            catch (Exception ex)
            {
                _log.Error("Error occur while fetching InputMask for Viewpoint Data Type : "+viewpointDataType+", with exception : "+ex.Message);
                throw;
            }
        }

        private string ApplyInputMask(IDictionary<string, Object> inputMask, string stringToMask)
        {

            var viewpointInputMask = inputMask["InputMask"].ToString();
            var viewpointInputType = inputMask["InputType"].ToString();
            var viewpointDataType = inputMask["Datatype"].ToString();
            
            // A missing or non-numeric InputLength leaves viewpointInputLength at 0, which turns
            // the later PadRight into a no-op.
            Int32.TryParse(inputMask["InputLength"].ToString(), out int viewpointInputLength);

            // A missing mask or missing text logs an error and returns null instead of throwing;
            // GetFormattedValue then caches and returns that null.
            if (String.IsNullOrWhiteSpace(viewpointInputMask))
            {
                _log.Error("Error applying input mask: Missing input mask");
                return null;
            }

            if (String.IsNullOrWhiteSpace(stringToMask))
            {
                _log.Error("Error applying input mask: Missing string to mask");
                return null;
            }

            string maskedString = stringToMask;
            try
            {
                // When InputType doesn't parse as a DataObjectInputType, the switch is skipped and
                // maskedString, still the input text, comes back unchanged.
                DataObjectInputType type;
                //Enum.TryParse will return zero if the value doesn't exist in the DataObjectInputType enum 
                if (Enum.TryParse(viewpointInputType, out type))
                {
                    //if switching char (aka 0) then just return it (no need to do anything to it), otherwise go through each chr individually
                    switch (type)
                    {
                        case DataObjectInputType.String:
                            // Only a mask of exactly "R" after trimming pads. PadRight adds
                            // trailing spaces up to InputLength and never truncates: "123" with
                            // length 10 gains 7 spaces, while a 12-character value stays 12 long.
                            maskedString = viewpointInputMask.Trim() == "R"
                                ? stringToMask.Trim().PadRight(viewpointInputLength)  //right aligned
                                : stringToMask.Trim();                                //else left aligned, note : none exist, but we include it for completeness.
                            break;
                        case DataObjectInputType.Multipart: //Multiparts are broken up in to multipl input masks.
                            // The procedure receives the input text and the full mask and returns
                            // the formatted text in @outstring, capped at 50 characters. Trailing
                            // spaces are stripped, and a null output stays null.
                            var parameters = new DynamicParameters();
                            parameters.Add("@instring", stringToMask);
                            parameters.Add("@informat", viewpointInputMask);
                            parameters.Add("@outstring", dbType: DbType.String, direction: ParameterDirection.Output, size: 50);
                            using (SqlConnection conn = GetOpenConnection())
                            {
                                conn.Execute("bspHQFormatMultiPart", parameters, commandType: CommandType.StoredProcedure);
                                maskedString = parameters.Get<string>("@outstring")?.TrimEnd();//strip any trailing spaces
                            }
                            break;
                        default:
                            // Parsed types other than String and Multipart end here; the catch
                            // below logs the message and rethrows it.
                            throw new NotImplementedException($"Format type of {viewpointInputType} for Viewpoint Data Type {viewpointDataType} is not implemented");

                    }
                }

                //We have our masked output
                return maskedString;
            }
            catch (Exception ex)
            {
                // Logs the mask dictionary through its ToString, the input text and the error
                // message, then rethrows, so GetFormattedValue also logs a warning and passes the
                // exception on.
                _log.Error(string.Format("{0} Mask: {1}, stringToMask: {2}, error: {3}", "Error applying input mask: ", inputMask, stringToMask, ex.Message));
                throw;
            }
        }
    }
    
}
