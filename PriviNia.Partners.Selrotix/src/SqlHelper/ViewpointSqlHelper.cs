using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace PriviNia.Partners.Selrotix.SqlHelper
{
    public class ViewpointSqlHelper : IViewpointSqlHelper
    {
        public string ConnectionString { get; }
        public ILogger Log { get; }


        /*
	    *   CONSTRUCTORS
	    */
        public ViewpointSqlHelper(string connectionString)
        {
            ConnectionString = connectionString;
            // Without a logger the class creates its own, named after the runtime type.
            Log = new Logger(GetType());
        }
        public ViewpointSqlHelper(string connectionString, ILogger log)
        {
            ConnectionString = connectionString;
            Log = log;
            return;
        }

        /*
	    *   METHODS
	    */


        #region SQL/Viewpoint Interaction Methods

        /// <summary>
        /// Creates a new, openConnection SQL connection that must be closed() by the calling method once it is done
        /// using the connection.
        /// </summary>
        /// <returns>An open SQL connection, based upon the ConnectionString given in the constructor of ViewpointSqlHelper. </returns>
        public SqlConnection CreateNewConnection()
        {
            // The connection is returned open and the caller owns it and must dispose it.
            var conn = new SqlConnection(ConnectionString);
            conn.Open();
            return conn;
        }

        public static SqlConnection CreateNewConnection(string connectionString)
        {
            var conn = new SqlConnection(connectionString);
            conn.Open();
            return conn;
        }

        /// <summary>
        /// Retrieves company configuration from HQCO. Suggested to use ViewpointConfigurationHelper.GetCompanyGroupConfiguration in 
        /// preference to this.
        /// </summary>
        /// <param name="companyId">The company id for which configuration is requested.</param>
        /// <returns>HQCoRecord containing company configuration</returns>
        public HQCoRecord GetCompanyGroupConfiguration(int companyId)
        {
            using (SqlConnection conn = CreateNewConnection())
            {
                // SingleOrDefault gives null when the company has no HQCO row and throws if more
                // than one row matches.
                var group = conn.Query<HQCoRecord>(
                "SELECT * FROM [bHQCO] WHERE HQCo = @CompanyId", new { CompanyId = companyId }).SingleOrDefault();
                return group;
            }
        }

        public string GetConnectionStringUser()
        {
            var user = "";
            try
            {
                using (var conn = CreateNewConnection())
                {
                    using (var cmd = new SqlCommand("Select SUSER_SNAME()", conn))
                    {
                        // A null result means the query returned no row; a failed query is caught
                        // below, and both cases return null.
                        var result = cmd.ExecuteScalar();
                        if (result == null)
                        {
                            Log.Error("Error retrieving username from connection string using trusted connection: No result retured by query.");
                            return null;
                        }
                        else
                        {
                            user = (string)result;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Error retrieving username from connection string using trusted connection.", e);
                return null;
            }

            return user;
        }

        /// <summary>
        /// Executes a string against Viewpoint.  
        /// </summary>
        /// <param name="commandText">The T-SQL statement to execute.</param>
        /// <param name="conn">Optional; if no connection is passed in, will create a new connection.</param>
        /// <returns>Object containing the result of the invoked query.
        public object ExecuteScalar(string commandText, SqlConnection conn = null)
        {
            // A supplied connection is left open for the caller after the call; only a connection
            // created here is disposed.
            if (conn != null)
            {
                using (var cmd = new SqlCommand(commandText, conn))
                {
                    if (conn.State != ConnectionState.Open)
                    {
                        // A supplied connection that is closed is opened so the command can run on
                        // it.
                        conn.Open();
                    }
                    return cmd.ExecuteScalar();
                }
            }
            else
            {
                using (conn = new SqlConnection(ConnectionString))
                {
                    conn.Open();
                    using (var cmd = new SqlCommand(commandText, conn))
                    {
                        return cmd.ExecuteScalar();
                    }
                }
            }

        }

        /// <summary>
        /// Uses a SQLCommand ExecuteScalar() to determine whether or not a given Trigger is present in the database.
        /// </summary>
        /// <param name="triggerName"></param>
        /// <param name="conn">Optional; if null, will an open a new connection to the database. </param>
        /// <returns></returns>
        public bool TriggerExists(string triggerName, SqlConnection conn = null)
        {
            // Single quotes in the name are doubled so the value stays inside its string literal.
            // The query returns the first column of any matching row, so a null or DBNull result
            // means no trigger of that name exists.
            var result = ExecuteScalar(string.Format("select * from sys.triggers where name = '{0}'", triggerName?.Replace("'", "''")), conn);
            return (result != null) && !(result is DBNull);
        }


        /// <summary>
        /// Determines whether or not a given Table is present in the database. 
        /// </summary>
        /// <param name="tableName">The Table to search for</param>
        /// <param name="conn">Optional; if null, a new connection is opened for the check. </param>
        /// <returns></returns>
        public bool TableExists(string tableName, SqlConnection conn = null)
        {
            if (conn == null)
            {
                using (var newconn = CreateNewConnection())
                {
                    // OBJECT_ID with type 'U' returns NULL unless a user table of that name
                    // exists, which reaches here as DBNull.
                    var result = ExecuteScalar(string.Format("SELECT OBJECT_ID(N'{0}', N'U')", tableName?.Replace("'", "''")), newconn);
                    return (result != null) && !(result is DBNull);
                }
            }
            else
            {
                var result = ExecuteScalar(string.Format("SELECT OBJECT_ID(N'{0}', N'U')", tableName?.Replace("'", "''")), conn);
                return (result != null) && !(result is DBNull);
            }

        }

        public void DropTempTable(string tableName, SqlConnection conn)
        {
            Log.Debug("Dropping temp table if it already exists");
            using (var cmd =
                new SqlCommand(
                    "IF object_id('tempdb.." + tableName + "') IS NOT null DROP TABLE " + tableName + ";", conn))
            {
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    Log.Error("Error dropping temp table: " + e.Message, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Executes a given insert string (a valid INSERT INTO T-SQL statement) against Viewpoint. 
        /// This method assumes that connection string given to the constructor of ViewpointSqlHelper has table insert permissions. 
        /// </summary>
        /// <param name="insertString">The INSERT INTO [table] VALUES(...) T-SQL statement used to insert data into Viewpoint.</param>
        /// <param name="conn">An open SQL Server connection using a user with permissions to INSERT into the table given in insertString</param>
        public void ExecuteInsertString(string insertString, SqlConnection conn)
        {
            using (var cmd = new SqlCommand(insertString, conn))
            {
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (SqlException e)
                {
                    Log.Error("Error executing insert string: " + e.Message + Environment.NewLine + Environment.NewLine
                              + "SQL: " + insertString, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Creates a temp table in Viewpoint given a name and a defined number of columns. The tables are configurable
        /// for the purpose of allowing the integration to insert to different Viewpoint tables while following a similar 
        /// insertion model.
        /// </summary>
        /// <param name="tableName">The name of the table to be created. If a table with the same name already exists,
        /// said table will be dropped and recreated.</param>
        /// <param name="conn">An open database connection, where the connection has the ability to both read and
        /// write temp tables to the Viewpoint instance's tempdb database. </param>
        /// <returns>True - The method successfully created a new table, False - an error occurred and the
        /// temp table may not have been created as desired. Please see the logging for more details. </returns>
        public bool CreateTempTable(string tableName, SqlConnection conn)
        {
            //Drop if it exists:
            DropTempTable(tableName, conn);
            //create: 

            Log.Debug("Creating Temp Table");
            var sbTableCreationStatement = new StringBuilder();
            sbTableCreationStatement.Append("CREATE Table ");
            sbTableCreationStatement.Append(tableName);
            sbTableCreationStatement.Append(" ( ");
            // Every temp table gets the same forty nullable varchar(MAX) columns named Col1 to
            // Col40, so inserters can share one loading shape regardless of target table; values
            // must be converted when read back.
            for (int i = 1; i <= 40; i++)
            {
                sbTableCreationStatement.Append(" [Col" + i + "]");
                sbTableCreationStatement.Append(" varchar(MAX) NULL,");
            }
            //remove last comma:
            sbTableCreationStatement.Length--;
            sbTableCreationStatement.Append(" )");
            using (var cmd = new SqlCommand(sbTableCreationStatement.ToString(), conn))
            {
                cmd.CommandText = sbTableCreationStatement.ToString();
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    Log.Error("Error creating new temp table: " + e.Message, e);
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Attempts to find a record in Viewpoint matching the T-SQL search string provided by the user.  It is advised that 
        /// your T-SQL query contain a unique key related to your inserted records, as this function will return the first result
        /// found based upon what was entered into the search string. 
        /// </summary>
        /// <param name="searchString">A T-SQL query designed to return a string containing a Viewpoint's primary
        /// key or a string also identifying that a specific record was inserted successfully. </param>
        /// <returns>A string - if a record is found in Viewpoint, this returns the string generated by the
        /// search string provided. This can be be verified using T-SQL in SQL Management studio. 
        /// Empty string - no record was found or an error occurred (see Logging for details).
        /// Null - the search string was null/empty</returns>
        public string VerifyRecordInserted(string searchString)
        {
            if (string.IsNullOrWhiteSpace(searchString))
            {
                return null;
            }

            using (var vpConn = CreateNewConnection())
            {
                using (var cmd = new SqlCommand(searchString, vpConn))
                {
                    try
                    {
                        var result = cmd.ExecuteScalar();
                        // A found value is returned as text; no row gives "", which callers must
                        // tell apart from null, returned only for a blank search string.
                        return result?.ToString() ?? "";
                    }
                    catch (Exception e)
                    {
                        Log.Error("Error while verifying record insertion: " + e.Message, e);
                        // Query errors are logged and reported as "", the same as no record found.
                        return "";
                    }
                }
            };
        }

        public void CleanIMTables(string importId)
        {
            // Both procedures take the same import id and an input/output @msg starting empty.
            var pmInputWorkClearer = new StoredProc("bspIMClearIMWM", ConnectionString, Log);
            pmInputWorkClearer.AddInputParameterTypeAndValue("@importid", SqlDbType.VarChar, importId);
            pmInputWorkClearer.AddInputOutputParameterType("@msg", SqlDbType.VarChar, "");

            var pmInputWorkClearerWE = new StoredProc("bspIMClearIMWEImportId", ConnectionString, Log);
            pmInputWorkClearerWE.AddInputParameterTypeAndValue("@importid", SqlDbType.VarChar, importId);
            pmInputWorkClearerWE.AddInputOutputParameterType("@msg", SqlDbType.VarChar, "");

            // The WE clear runs only if the first clear succeeds, since a SQL error in the first
            // stops the second. SQL errors are logged and not rethrown, so callers are not told
            // the clear failed.
            try
            {
                pmInputWorkClearer.ExecuteProcedure();
                pmInputWorkClearerWE.ExecuteProcedure();
            }
            catch (SqlException e)
            {
                Log.ErrorFormat("Error clearing importId {0} from IM tables: {1}", importId, e.Message);
            }
        }

        #endregion

        #region public utility methods

        /// <summary>
        /// Using the Equipment Master table (EMEM), attempts to find the valid revenue code for an equipment number 
        /// provided. If no revenue code can be found based upon the given criteria, the method will return null.
        /// </summary>
        /// <param name="equipmentNumber">A valid equipment number, as stored in EMEM</param>
        /// <param name="company">The company to which the equipment number's revenue code is associated</param>
        /// <returns>The revenue code, or null if the equipment number is empty or no revenue code was found.</returns>
        public string FindEquipmentRevCode(string equipmentNumber, int company)
        {
            // A blank equipment number is rejected before any connection is opened.
            if (string.IsNullOrWhiteSpace(equipmentNumber))
            {
                Log.Error("'" + equipmentNumber + "' isn't a valid equipment number, so I can't look up the revenue code for it. shame on you.");
                return null;
            }
            string revCode;
            using (var vpConn = CreateNewConnection())
            {
                using (var cmd = new SqlCommand("select RevenueCode FROM EMEM WHERE EMCo = @co AND Equipment = @equip", vpConn))
                {
                    // Declare Parameters
                    cmd.Parameters.Add(new SqlParameter("@co", SqlDbType.TinyInt));
                    cmd.Parameters["@co"].Value = company;
                    // The equipment parameter is VarChar(10); longer values are cut to ten
                    // characters by the parameter size.
                    cmd.Parameters.Add(new SqlParameter("@equip", SqlDbType.VarChar, 10));
                    cmd.Parameters["@equip"].Value = equipmentNumber;

                    var rcFromVp = cmd.ExecuteScalar();
                    // ExecuteScalar returns null when no row matches, which is reported as no
                    // revenue code; a row whose RevenueCode is NULL comes back as DBNull and
                    // yields an empty string.
                    if (rcFromVp != null)
                    {
                        revCode = rcFromVp.ToString();
                    }
                    else
                    {
                        //failure - no record found
                        var error = "No revenue code was found for Equipment# '" + equipmentNumber + "'";
                        Log.Error(error);

                        return null;
                    }
                }
            }
            return revCode;
        }
        
        /// <summary>
        /// Using the batch control table (HQBC), retrieve the batch status for a valid VP batch. These are the possible status cases:
        /// 0 - Open 
        /// 1 - Validation in progress 
        /// 2 - Validation Successful 
        /// 3 - Validation Errors 
        /// 4 - Posting in progress 
        /// 5 - Posting Successful 
        /// 6 - Posting Errors
        /// </summary>
        /// <param name="batchMonth">The DateTime batchMonth that is used to identify the batch sequence.</param>
        /// <param name="batchId">An int representing the batchId as it is defined in bHQBC.</param>
        /// <param name="company">The company database that the batchMonth and batchId takes place in.</param>
        /// <returns>An int-containing the batch status. If it cannot find a valid batch, an exception is thrown.</returns>
        public int RetreiveBatchInfo(DateTime batchMonth, int batchId, int company)
        {
            Log.Debug("Retrieving batch info for batch # " + batchId.ToString());

            // -1 marks that no status was read; it stays -1 when no row matches, which is turned
            // into an exception below.
            int batchStatus = -1;
            try
            {
                using (var vpConn = CreateNewConnection())
                {
                    using (var cmd =
                        new SqlCommand("SELECT TOP 1 [InUseBy], [Status] FROM HQBC WHERE Mth = @month AND Co = @co AND BatchId = @bid", vpConn))
                    {
                        cmd.Parameters.Add(new SqlParameter("@month", SqlDbType.DateTime));
                        cmd.Parameters["@month"].Value = batchMonth;
                        cmd.Parameters.Add(new SqlParameter("@co", SqlDbType.TinyInt));
                        cmd.Parameters["@co"].Value = company;
                        cmd.Parameters.Add(new SqlParameter("@bid", SqlDbType.Int));
                        cmd.Parameters["@bid"].Value = batchId;

                        // SingleRow together with TOP 1 means at most one batch row is read.
                        var reader = cmd.ExecuteReader(CommandBehavior.SingleRow);

                        while (reader.Read())
                        {
                            if (reader.GetValue(0) != DBNull.Value)
                            {
                                var inUseBy = reader.GetString(0);
                            }

                            var batchStatusString = reader.GetValue(1);
                            if (batchStatusString != null)
                            {
                                // Status is parsed from its text form, so a DBNull status gives ""
                                // and makes int.Parse throw a FormatException, which is not caught
                                // below.
                                batchStatus = int.Parse(batchStatusString.ToString());
                            }
                            Log.Debug("Batch status: " + batchStatus.ToString());
                        }
                    }
                }

                if (batchStatus == -1)
                {
                    throw new Exception("Error while getting batch info: batch not found or query failed.");
                }

                return batchStatus;
            }
            catch (InvalidCastException e)
            {
                Log.Error("Error getting batch info: " + e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Using the batch errors table (bHQBE), retrieves a listing of a given batch's errors, if any. This method
        /// is used in situations where a customer is running the integration and has had errors during the
        /// validation or posting process.
        /// </summary>
        /// <param name="batchMonth">The DateTime batchMonth that is used to identify the batch sequence.</param>
        /// <param name="batchId">An int representing the batchId as it is defined in bHQBC.</param>
        /// <param name="company">The company database that the batchMonth and batchId takes place in.</param>
        public void RetrieveBatchErrors(DateTime batchMonth, int batchId, int company)
        {
            using (var vpConn = CreateNewConnection())
            {
                using (var cmd =
                    new SqlCommand("SELECT Seq, ErrorText FROM bHQBE WHERE Mth = @month AND Co = @co AND BatchId = @bid", vpConn))
                {
                    // Parameters here are typed from the .NET values, so the month is sent with
                    // its full date and time and must match the stored Mth exactly.
                    cmd.Parameters.Add(new SqlParameter("@month", batchMonth));
                    cmd.Parameters.Add(new SqlParameter("@co", company));
                    cmd.Parameters.Add(new SqlParameter("@bid", batchId));

                    var reader = cmd.ExecuteReader();
                    // Each error row is logged at error level and nothing is returned, so an empty
                    // result leaves no trace in the log.
                    while (reader.Read())
                    {
                        // GetInt32 and GetString throw if Seq is not an int or ErrorText is NULL.
                        var batchIndex = reader.GetInt32(0);
                        var errorMessage = reader.GetString(1);

                        Log.ErrorFormat("Batch error found for batch {0}, seq. {1}:", batchId, batchIndex);
                        Log.Error(errorMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Sets a batch in bHQBC as "In Use" by a given user name. This user name will be visible in the Viewpoint app, 
        /// under the field "Batch In Use by". 
        /// </summary>
        /// <param name="batchCompany">The batch's company</param>
        /// <param name="batchMonth">The batch's month</param>
        /// <param name="batchNumber">The batch's sequence (a.k.a the batch-id)</param>
        /// <param name="userName">Optional: The user name to set the batch to.</param>
        public void SetBatchInUseBy(int batchCompany, DateTime batchMonth, int batchNumber, string userName = null)
        {
            // Company and batch numbers must be positive; zero or negative values are refused
            // before any connection is opened.
            if (batchCompany <= 0)
            {
                throw new ArgumentOutOfRangeException("batchCompany");
            }
            if (batchNumber <= 0)
            {
                throw new ArgumentOutOfRangeException("batchNumber");
            }
            using (var vpConn = CreateNewConnection())
            {
                using (var cmd =
                    new SqlCommand(
                        "UPDATE HQBC SET [InUseBy] = @user WHERE Co = @co AND Mth = @mth AND BatchId = @bid", vpConn))
                {
                    cmd.Parameters.Add(new SqlParameter("@mth", SqlDbType.DateTime));
                    cmd.Parameters["@mth"].Value = batchMonth;
                    cmd.Parameters.Add(new SqlParameter("@co", SqlDbType.TinyInt));
                    cmd.Parameters["@co"].Value = batchCompany;
                    cmd.Parameters.Add(new SqlParameter("@bid", SqlDbType.Int));
                    cmd.Parameters["@bid"].Value = batchNumber;

                    // Size -1 declares varchar(max). A blank user name writes NULL, which clears
                    // the in-use marker instead of setting it.
                    cmd.Parameters.Add(new SqlParameter("@user", SqlDbType.VarChar, -1));
                    if (!string.IsNullOrWhiteSpace(userName))
                    {
                        cmd.Parameters["@user"].Value = userName;
                    }
                    else
                    {
                        cmd.Parameters["@user"].Value = DBNull.Value;
                    }

                    var result = cmd.ExecuteNonQuery();
                    // Exactly one HQBC row is expected for a company, month and batch; zero or
                    // several rows changed is logged but not thrown, so the caller continues.
                    if (result != 1)
                    {
                        Log.ErrorFormat("Setting inUseUser on a batch resulted in unexpected number of rows " +
                                        "altered: {0} rows, Expected 1.", result);
                    }
                }
            };

        }

        /// <summary>
        /// Sets a batch in bHQBC so that the "Batch in Use" field is now NULL, and that the Status field
        /// is now zero.
        /// </summary>
        /// <param name="batchCompany">The batch's company</param>
        /// <param name="batchMonth">The batch's month</param>
        /// <param name="batchNumber">The batch's sequence (a.k.a the batch-id)</param>
        public void UnlockBatch(int batchCompany, DateTime batchMonth, int batchNumber)
        {
            if (batchCompany <= 0)
            {
                throw new ArgumentOutOfRangeException("batchCompany");
            }
            if (batchNumber <= 0)
            {
                throw new ArgumentOutOfRangeException("batchNumber");
            }
            using (var vpConn = CreateNewConnection())
            {
                using (var cmd =
                    new SqlCommand(
                        "UPDATE HQBC SET [InUseBy] = NULL, Status = 0 WHERE Co = @co AND Mth = @mth AND BatchId = @bid", vpConn))
                {
                    cmd.Parameters.Add(new SqlParameter("@mth", SqlDbType.DateTime));
                    cmd.Parameters["@mth"].Value = batchMonth;
                    cmd.Parameters.Add(new SqlParameter("@co", SqlDbType.TinyInt));
                    cmd.Parameters["@co"].Value = batchCompany;
                    cmd.Parameters.Add(new SqlParameter("@bid", SqlDbType.Int));
                    cmd.Parameters["@bid"].Value = batchNumber;

                    var result = cmd.ExecuteNonQuery();
                    // No matching batch is only logged, so unlocking a missing batch does not fail
                    // the caller.
                    if (result != 1)
                    {
                        Log.ErrorFormat("Unlocking Batch resulted in unexpected number of rows altered: {0} rows, Expected 1.", result);
                    }
                }
            };
        }

        /// <summary>
        ///Looks up information about a Viewpoint datatype, stored in DDDTShared. Provides information such as InputLength,
        ///InputMask, InputType, and DataType. This method is important to the model validation process, and also needed to 
        ///prep certain pieces of data used for inserting into Viewpoint. 
        /// </summary>
        /// <param name="viewpointDataType">What type of data the viewpointDataType is (look for results of DataType in the returned
        /// VPDataType object).</param>
        /// <returns>VPDataType object with the Input mask, Input Length, InputType, DataType, etc.</returns>
        public VPDataType LookupDataTypeDetails(string viewpointDataType)
        {
            if (string.IsNullOrWhiteSpace(viewpointDataType))
            {
                Log.Error("No viewpointDataType was passed in when looking up InputMask");
                return null;
            }
            using (var vpConn = CreateNewConnection())
            {
                // Find the input type using the VP Data type as the input
                var inputType = vpConn.QuerySingleOrDefault<VPDataType>("SELECT * FROM DDDTShared WHERE RTRIM(Datatype) = @dataType",
                    new { dataType = viewpointDataType });
                //return result or null
                return inputType;
            }
        }
        
        /// <summary>
        /// Masks a value to match what is needed for the integration, using the InputMask of the given data type
        /// (as found in DDDTShared). For more information please see Viewpoint's InputMasks.
        /// 
        /// Note: If a SQL error occurs while masking due to super-long number "Value was either too large of small," it is most likely 
        /// because the value passed in to mask is larger than the database's allowed input type.
        /// This typically occurs when S2K will send a value for a field with infinite precision and a very large max int value, which can cause
        /// server side validations to fail. Before making updates to Input types, please discuss accepted changes with the Product Owner and 
        /// Stakeholders if necessary. 
        /// </summary>
        /// <param name="inputType">Type of InputType associated with the value to be masked (i.e. "M", "D", etc. - data type from the VPDataType class</param>
        /// <param name="stringToMask">The value that is going to be masked (i.e. 8 would get masked to 8.00)</param>
        /// <returns>Returns a properly masked value to be used by the calling method.</returns>
        public string ApplyInputMask(VPDataType inputType, string stringToMask, SqlConnection conn,
            SqlTransaction transaction)
        {
            // A blank value is not sent to the database; null is returned and logged so callers
            // must check for null before inserting.
            if (string.IsNullOrWhiteSpace(stringToMask))
            {
                Log.Error("Error applying input mask: Missing string to mask");
                return null;
            }

            // With no connection given a new one is opened for the call; a closed connection that
            // was passed in is opened so the caller's connection object can be reused.
            var ownsConnection = conn == null;
            if (conn == null)
            {
                conn = CreateNewConnection();
            }
            else if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }

            try
            {
                // The InputMask of the data type, not its InputType, is what the format procedure
                // receives as @informat.
                return ExecuteFormatProc(inputType.InputMask, stringToMask, conn, transaction);

            }
            catch (Exception e)
            {
                Log.Error("Error applying input mask: " + string.Format(
                              "Mask: {0}, Value to Mask: {1}, Input Type: {2}," +
                              " Input Length: {3}, Data Type: {4},  error: {5}",
                              inputType.InputMask, stringToMask, inputType.InputType, inputType.InputLength,
                              inputType.DataType, e.Message));
                throw;
            }
            finally
            {
                if (ownsConnection)
                {
                    conn.Dispose();
                }
            }
        }


        private string ExecuteFormatProc(string inputType, string stringToMask, SqlConnection conn,
            SqlTransaction transaction)
        {
            var formatMultiPartStoredProc = new StoredProc("bspHQFormatMultiPart", ConnectionString, Log, conn,
                transaction);
            formatMultiPartStoredProc.AddInputParameterTypeAndValue("@instring", SqlDbType.VarChar, stringToMask);
            formatMultiPartStoredProc.AddInputParameterTypeAndValue("@informat", SqlDbType.VarChar, inputType);
            // The output buffer is 255 characters, so a formatted value longer than that cannot be
            // returned in full.
            formatMultiPartStoredProc.AddOutputParameterType("@outstring", SqlDbType.VarChar, 255);

            //Execute the formatting: 
            formatMultiPartStoredProc.ExecuteProcedure(trans: transaction);

            //Retrieve the result from the SP, returned as @outstring: 
            return formatMultiPartStoredProc.GetParameterValue("@outstring")?.ToString().TrimEnd();
        }

        public int GetNextAPUiSequence(int apco, DateTime uiMth, IDbTransaction trans, IDbConnection conn)
        {
            // The sequence procedure is always given the first day of the month, so any day within
            // the month maps to the same period; for example 17 March becomes 1 March.
            var parameters = new DynamicParameters(new {APCo = apco, UIMth = new DateTime(uiMth.Year, uiMth.Month, 1)});
            parameters.Add("@uiseq", dbType: DbType.Int32, direction: ParameterDirection.Output);
            parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            // Runs on the caller's connection and transaction, so the sequence number is taken
            // inside the same unit of work as the inserts that use it.
            conn.Execute("vspAPUIGetNextSeq", parameters, commandType: CommandType.StoredProcedure, transaction: trans);

            // A zero return code means success; any other code carries its reason in @msg and is
            // raised as a BatchInsertException so the caller's batch insert stops.
            if (parameters.Get<int>("@rcode") == 0)
            {
                return parameters.Get<int>("@uiseq");
            }

            var errorMessage = parameters.Get<string>("@msg");
            throw new BatchInsertException("Error Getting Next UnApproved Invoice Sequence Number. " + errorMessage);
        }

        #endregion


        #region Querying Viewpoint with SQL (Non-ORM usage)

        public string BuildQueryString(string selectStatement, List<string> whereStatements)
        {
            // Blank conditions are removed from the caller's own list, which is altered in place;
            // a null list throws here.
            whereStatements.RemoveAll(string.IsNullOrWhiteSpace);

            // If additional query parameters not given, return the statement passed in unaltered.
            if (whereStatements.Count < 1)
            {
                return selectStatement;
            }

            var sb = new StringBuilder();
            sb.Append(selectStatement);
            sb.Append(" WHERE ");

            // If only a single query parameter exists, don't use parentheses.
            // For example, "SELECT * FROM TABLE WHERE CompanyNumber < 3" and NOT
            // "SELECT * FROM TABLE WHERE (CompanyNumber < 3)".
            if (whereStatements.Count == 1)
            {
                sb.Append(whereStatements.First());
                return sb.ToString();
            }

            // Build the query: format "WHERE (StatementOne) AND (StatementTwo)"
            for (var i = 0; i < whereStatements.Count; i++)
            {
                // If it's the first iteration, use a different formatting. When using WHERE we always need parentheses - notice it's a space.
                sb.Append(i == 0 ? " (" : " AND ( ");

                // Add the query's parameters to the statement
                sb.Append(whereStatements[i]);
                sb.Append(" ) ");
            }

            return sb.ToString();
        }

        public string BuildQueryString(string selectStatement, string whereStatement)
        {
            // A single condition is routed through the list overload, so a blank or null string
            // returns the select statement unchanged.
            var ws = new List<string> {whereStatement};
            return BuildQueryString(selectStatement, ws);
        }

        private SqlCommand BuildQueryCommand(ICollection<int> companiesToInclude, string queryString,
            LogContext logContext)
        {
            // An empty or null company list would leave the "{0}" slot with no valid filter, so
            // the call is refused before any command is built.
            if (companiesToInclude == null || companiesToInclude.Count == 0)
            {
                Log.Error("Error: You have to include some companies to include, friend.", null, logContext);
                throw new ArgumentNullException("Error: You have to include some companies to include, friend.");
            }

            var cmd = new SqlCommand();

            // Choose the proper company statement - if we're making a statement for "WHERE HQCo IN (@co0, @co1...)"
            // or if it's simply "...WHERE HQCo = @co". Sounds simple but we have to use CommandText to ensure that we don't include
            // SQL insertion vulnerabilities in the query we're building here. This removes that worry. Assumes a scalar value is
            // being passed, not a string.
            var coString = new StringBuilder();
            coString.Append(" ");
            if (companiesToInclude.Count == 1)
            {
                coString.Append("= @co");
                cmd.Parameters.AddWithValue("@co", companiesToInclude.First());
            }
            else
            {
                coString.Append("IN (");
                var paramCreationStatement = new StringBuilder();
                var paramNum = 0;
                // Parameter names are numbered from zero in enumeration order, so three companies
                // yield "@co0, @co1, @co2" and each name is bound to the company at the same
                // position.
                foreach (var company in companiesToInclude)
                {
                    var nextParam = "@co" + paramNum.ToString();
                    paramCreationStatement.Append(nextParam + ", ");

                    cmd.Parameters.AddWithValue(nextParam, company);
                    paramNum++;
                }
                // Trims the trailing ", " left after the last parameter name; this branch runs
                // only for two or more companies, so the builder always holds at least one name
                // here.
                paramCreationStatement.Length -= 2;
                coString.Append(paramCreationStatement);
                coString.Append(")");
            }

            // The query string must hold a "{0}" placeholder where the company filter goes;
            // string.Format fills it with " = @co" for one company or " IN (@co0, @co1, ...)" for
            // several, so only parameter names enter the SQL text and the company values travel as
            // parameters. Any other braces in the query must be doubled or string.Format throws.
            cmd.CommandText = string.Format(queryString, coString);
            return cmd;
        }

        private DataTable RetrieveViewpointStaticDataTable(SqlCommand cmd, LogContext logContext)
        {
            var dt = new DataTable();
            using (var vpConn = CreateNewConnection())
            {
                try
                {
                    // The command gets its connection here, so a command built by
                    // BuildQueryCommand can be run without one; the connection is disposed before
                    // the filled table is returned.
                    cmd.Connection = vpConn;
                    var sqlAdapter = new SqlDataAdapter(cmd);
                    sqlAdapter.Fill(dt);
                }
                catch (Exception e)
                {
                    Log.Error("Error reading data from VP Database: " + e.Message, e, logContext);
                    throw;
                }
            }
            return dt;
        }

        /// <summary>
        /// Retrieves a given Viewpoint static table with the given query (will filter by company number
        /// automatically using parameterized inputs). If a connection is passed in, will use this
        /// connection and will not automatically alter the isolation level at any point. Will create
        /// a new, closed-at-end-of-method-call SqlConnection otherwise.
        /// </summary>
        /// <param name="cmd">The SqlCommand built - will need to be built using BuildQueryCommand</param>
        /// <param name="connection">The database connection that the calling method provides.</param>
        /// <param name="logContext">The GnetLogger LogContext, a collection of log-related information to help 
        /// with servicing logging requests?</param>
        /// <returns></returns>
        private DataTable RetrieveViewpointStaticDataTable(SqlCommand cmd, SqlConnection connection,
            LogContext logContext)
        {
            // Without a connection the call falls back to the overload that opens and disposes its
            // own.
            if (connection == null)
            {
                return RetrieveViewpointStaticDataTable(cmd, logContext);
            }

            var dt = new DataTable();

            try
            {
                // A caller's closed connection is opened and left open afterwards.
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                }
                cmd.Connection = connection;

                var sqlAdapter = new SqlDataAdapter(cmd);
                sqlAdapter.Fill(dt);
            }
            catch (Exception e)
            {
                Log.Error("Error reading data from VP Database: " + e.Message, e, logContext);
                throw;
            }

            return dt;
        }

        /// <summary>
        /// Retrieves a DataTable from the Viewpoint database. Specifically for pulling static data from
        /// Viewpoint. Has some error handling instead of just calling QueryForDataTable...
        /// </summary>
        /// <param name="companiesToInclude">Companies that contain either the dependent company data, or ARE the company
        /// whose data is being queried.</param>
        /// <param name="queryString">The query string to be run on Viewpoint. Needs to contain an empty space
        /// where the "{0}" is - this is used to populate the struct HQCo i.e. HQCo = x.</param>
        /// <param name="logContext">The GnetLogger LogContext, a collection of log-related information to help
        /// with servicing logging requests?</param>
        /// <returns></returns>
        public DataTable QueryViewpointStaticData(ICollection<int> companiesToInclude, string queryString, LogContext logContext)
        {
            // The company filter is parameterised while the rest of queryString runs as given.
            var cmd = BuildQueryCommand(companiesToInclude, queryString, logContext);
            return RetrieveViewpointStaticDataTable(cmd, logContext);
        }

        /// <summary>
        /// Runs the given query against Viewpoint and returns the results as a DataTable. If a connection
        /// is passed in, will use this connection. Will create a new, closed-at-end-of-method-call
        /// SqlConnection otherwise.
        /// </summary>
        /// <param name="query">The select query to be executed against Viewpoint.</param>
        /// <param name="context">GnetLogger's LogContext object, used to decorate the logs with additional
        /// information</param>
        /// <param name="connection">Optional - Viewpoint connection to be used. If null, this method
        /// will open new connections to the database as it is used here. </param>
        /// <returns></returns>
        public DataTable QueryForDataTable(string query, LogContext context, SqlConnection connection = null)
        {
            var cmd = new SqlCommand(query);
            var dt = new DataTable();
            // Without a connection one is opened and disposed inside the try, so open failures are
            // logged with the query too.
            if (connection == null)
            {
                try
                {
                    using (var conn = CreateNewConnection())
                    {
                        cmd.Connection = conn;
                        var sqlAdapter = new SqlDataAdapter(cmd);
                        sqlAdapter.Fill(dt);
                    }
                }
                catch (Exception e)
                {
                    Log.Error("Error retrieving data table using query " + query, e, context);
                    throw;
                }
                return dt;
            }
            
            cmd.Connection = connection;
            {
                try
                {
                    // A supplied connection is opened if needed and left open for the caller.
                    if (connection.State != ConnectionState.Open)
                    {
                        connection.Open();
                    }
                    var sqlAdapter = new SqlDataAdapter(cmd);
                    sqlAdapter.Fill(dt);
                }
                catch (Exception e)
                {
                    Log.Error("Error retrieving data table using query " + query, e, context);
                    throw;
                }
            }

            return dt;
        }

        public string ConvertListToINStatement<T>(List<T> list, string fieldName, bool surroundWithQuotes)
        {
            // An empty or null list yields "", so callers appending this to a WHERE clause must
            // handle the empty case.
            if (list == null || !list.Any())
            {
                return "";
            }

            var qry = new StringBuilder();
            qry.Append(" " + fieldName);
            // A single item produces "field = 'value'" with single quotes doubled, and duplicates
            // are not removed because one item cannot repeat.
            if (list.Count == 1)
            {
                qry.Append(" = ");
                if (surroundWithQuotes)
                {
                    qry.Append("'" + list.First().ToString().Replace("'", "''") + "'");
                }
                else
                {
                    qry.Append("'" + list.First().ToString().Replace("'", "''") + "'");
                }
                return qry.ToString();
            }

            // Duplicates are removed before building IN, so [1, 1, 2] becomes " field In ('1','2')
            // ". Null items are skipped.
            list = list.Distinct().ToList();
            qry.Append(" In (");
            foreach (var str in list)
            {
                if (str == null)
                {
                    continue;
                }

                if (surroundWithQuotes)
                {
                    qry.Append("'" + str.ToString().Replace("'", "''") + "',");
                }
                else
                {
                    qry.Append("'" + str.ToString().Replace("'", "''") + "',");
                }
            }

            //remove trailing comma
            qry.Length--;

            qry.Append(") ");
            return qry.ToString();
        }


        public string AddToSelectList(List<AdditionalQueryColumn> additionalQueryColumns)
        {
            if (additionalQueryColumns == null || !additionalQueryColumns.Any())
            {
                return "";
            }
            // Each column is added as ",Table.Column Alias" followed by the two characters
            // backslash and n, not a line break, ready to append after an existing select list.
            return additionalQueryColumns.Aggregate("", (current, additionalQueryColumn) => current + ("," + additionalQueryColumn.VpTableName + "."
                + additionalQueryColumn.VpSqlColumnName + " " + additionalQueryColumn.ModelFieldName + "\\n"));
        }

        #endregion.
    }
}
