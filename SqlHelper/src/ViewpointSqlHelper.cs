/*
 * Wraps SQL Server access through System.Data.SqlClient for batch (HQBC, bHQBE), equipment (EMEM)
 * and data-type (DDDTShared) tables, and adds helpers that assemble SQL text. Each instance holds
 * one connection string and one logger. Methods that open their own connection dispose it before
 * returning. Methods that accept a caller's connection open it if needed and leave it open, so
 * several calls can share one session, which temp tables require. Text builders produce fragments
 * that QueryViewpointStaticData and QueryForDataTable run into DataTables, and failures are logged
 * and then either rethrown or turned into null, "" or false, depending on the method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using GnetLogger;
using GnetLogger.Models;

namespace SqlHelper
{
    /// <summary>
    /// Both properties are public and settable, so assigning connectionString after construction
    /// changes the target of every later call that opens its own connection.
    /// </summary>
    public class ViewpointSqlHelper
    {
        public string connectionString { get; set; }
        public ILogger log { get; set; }

        /// <summary>
        /// Stores both values without checking them; a null log only fails later, with a
        /// NullReferenceException, when a method tries to log.
        /// </summary>
        public ViewpointSqlHelper(string connectionString, ILogger log)
        {
            this.connectionString = connectionString;
            this.log = log;
        }


        #region Common SQL Actions

        /// <summary>
        /// Returns a connection that is already open; the caller owns it and must dispose it. Open
        /// throws if the server cannot be reached.
        /// </summary>
        public SqlConnection CreateNewConnection()
        {
            var conn = new SqlConnection(connectionString);
            conn.Open();
            return conn;
        }

        /// <summary>
        /// Static twin for code that has a connection string but no helper instance; the same
        /// ownership rule applies.
        /// </summary>
        public static SqlConnection CreateNewConnection(string connectionString)
        {
            var conn = new SqlConnection(connectionString);
            conn.Open();
            return conn;
        }

        /// <summary>
        /// Asks the server for the login name this connection authenticates as, which under
        /// integrated security is the process's Windows account. Every failure, including failing
        /// to connect, is logged and returned as null rather than thrown.
        /// </summary>
        public string GetConnectionStringUser(LogContext logContext)
        {
            try
            {
                using (var conn = CreateNewConnection())
                using (var cmd = new SqlCommand("Select SUSER_SNAME()", conn))
                {
                    var result = cmd.ExecuteScalar();
                    if (result == null)
                    {
                        log.Error("Error retrieving username from connection string using trusted connection: No result retured by query.", logContext: logContext);
                        return null;
                    }

                    // A NULL login gives DBNull rather than null, so this cast throws
                    // InvalidCastException; the catch below logs it and returns null.
                    return (string)result;
                }
            }
            catch (Exception ex)
            {
                log.Error("Error retrieving username from connection string using trusted connection.", ex, logContext);
                return null;
            }
        }

        /// <summary>
        /// Returns the first column of the first row: null when there are no rows, DBNull when that
        /// cell is NULL. A supplied connection is opened if closed but never closed here, so the
        /// caller keeps ownership. Without one, a private connection lives only for this call.
        /// </summary>
        public object ExecuteScalar(string commandText, SqlConnection conn = null)
        {
            if (conn != null)
            {
                using (var cmd = new SqlCommand(commandText, conn))
                {
                    if (conn.State != ConnectionState.Open)
                        conn.Open();

                    return cmd.ExecuteScalar();
                }
            }
           
            // Reuses the conn parameter variable; it is null on this path, so disposing it touches
            // nothing the caller owns.
            using (conn = new SqlConnection(connectionString))
            {
                conn.Open();

                using (var cmd = new SqlCommand(commandText, conn))
                {
                    return cmd.ExecuteScalar();
                }
            }
        }

        public bool TriggerExists(string triggerName, SqlConnection conn = null)
        {
            // Single quotes in the name are doubled, so a name like O'Brien becomes 'O''Brien' and
            // stays one string literal. Any matching row gives a non-null first column, which
            // makes the result true.
            var result = ExecuteScalar($"select * from sys.triggers where name = '{triggerName?.Replace("'", "''")}'", conn);

            return (result != null && !(result is DBNull));
        }

        public bool TableExists(string tableName, SqlConnection conn = null)
        {
            // OBJECT_ID with type 'U' yields a user table's id or NULL, so the checks below return
            // true only when the name resolves to a user table.
            var safeTableName = tableName?.Replace("'", "''");

            if (conn == null)
                {
                // No caller connection, so one is opened and disposed here. Passing it to
                // ExecuteScalar sends that call down its caller-owned branch.
                using (var newConn = CreateNewConnection())
                {
                    var result = ExecuteScalar($"SELECT OBJECT_ID(N'{safeTableName}', N'U')", newConn);

                    return (result != null && !(result is DBNull));
                }
            }

            // The caller's connection is opened by ExecuteScalar if closed and left open
            // afterwards.
            var tableObjectId = ExecuteScalar($"SELECT OBJECT_ID(N'{safeTableName}', N'U')", conn);

            return (tableObjectId != null && !(tableObjectId is DBNull));

        }


        /// <summary>
        /// This will drop the named temp table. To avoid an error that the object does not exist, use an IF OBJECT_ID statement.
        /// (Beware the dollar sign.)
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="conn"></param>
        /// <param name="logContext"></param>
        public void DropTempTable(string tableName, SqlConnection conn, LogContext logContext)
        {
            log.Debug("Dropping temp table if it already exists", logContext: logContext);
            // The name goes into the text unchanged and is looked up through tempdb. A local temp
            // table (#name) is visible only to the session that created it, so conn must be the
            // same connection later used to fill and read it. Failures are logged and rethrown.
            var sql = $"IF object_id('tempdb..{tableName}') IS NOT null DROP TABLE {tableName};";
            using (var cmd = new SqlCommand(sql, conn))
            {                
                try
                {
                    cmd.ExecuteNonQuery();
                    return;
                }
                catch (Exception ex)
                {
                    log.Error("Error dropping temp table: " + ex.Message, ex, logContext);
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs the statement text unchanged on the caller's connection. Only a SqlException is
        /// logged, with the full SQL appended, before being rethrown. Other exception types
        /// propagate without logging.
        /// </summary>
        public void ExecuteInsertString(string insertString, SqlConnection conn, LogContext logContext)
        {
            using (var cmd = new SqlCommand(insertString, conn))
            {
                try
                {
                    cmd.ExecuteNonQuery();
                    return;
                }
                catch (SqlException ex)
                {
                    log.Error("Error executing insert string: " + ex.Message + Environment.NewLine + 
                        Environment.NewLine + "SQL: " + insertString, ex, logContext);
                    throw;                    
                }
            }
        }

        /// <summary>
        /// Drops any existing table of this name, then creates one with 40 nullable varchar(MAX)
        /// columns, Col1 through Col40, a generic shape for staging text. A drop failure throws,
        /// because DropTempTable rethrows. A create failure is logged and returns false.
        /// </summary>
        public bool CreateTempTable(string tableName, SqlConnection conn, LogContext logContext)
        {            
            DropTempTable(tableName, conn, logContext); // if the table already exists, drop it.

            log.Debug("Creating Temp Table");
            var sql = new StringBuilder();
            sql.Append("CREATE Table ");
            sql.Append(tableName);
            sql.Append(" ( ");
            // Appends " [Col1] varchar(MAX) NULL," through " [Col40] varchar(MAX) NULL,".
            for (var i = 1; i <= 40; i++)
            {
                sql.Append(" [Col" + i.ToString() + "]");
                sql.Append(" varchar(MAX) NULL,");
            }
            // Removes the comma after Col40 so the column list closes as "... NULL )".
            sql.Length -= 1;
            sql.Append(" )");
          
            using (var cmd = new SqlCommand(sql.ToString(), conn))
            {
                cmd.CommandText = sql.ToString();
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {

                    log.Error("Error creating new temp table: " + ex.Message, ex, logContext);
                    return false;
                }

                return true;
            }
        }


        /// <summary>
        /// Runs a caller-built query on a fresh connection and returns the first cell as text.
        /// Blank input gives null. No row or any error (the error is logged) gives "". A NULL cell
        /// also gives "", because DBNull's ToString is empty. So only a non-empty string reliably
        /// means a value was found.
        /// </summary>
        public string VerifyRecordInserted(string searchString, LogContext logContext)
        {
            if (String.IsNullOrWhiteSpace(searchString))
            {
                return null;
            }


            using (var conn = CreateNewConnection())
            {
                using (var cmd = new SqlCommand(searchString, conn))
                {
                    try
                    {
                        var result = cmd.ExecuteScalar();
                        if (result != null)
                            return result.ToString();
                            
                        return "";
                    }
                    catch (Exception ex)
                    {
                        log.Error("Error while verifying record insertion: " + ex.Message, ex, logContext);
                        return "";
                    }
                }
            }
        }



        public void CleanIMTables(string importId, LogContext logContext)
        {
            // Both procedures get the import id and an empty @msg. Both are built before either
            // runs, and the second runs only if the first does not throw.
            var spClearIMWM = new StoredProc(name: "bspIMClearIMWM", connectionString: connectionString, log: log);
            spClearIMWM.AddParameterValue(new Dictionary<string, object>
            {
                {"@importid", importId },
                {"@msg", "" }
            });

            var spClearIMWE = new StoredProc(name: "bspIMClearIMWEImportId", connectionString: connectionString, log: log);
            spClearIMWE.AddParameterValue(new Dictionary<string, object>
            {
                {"@importid", importId },
                {"@msg", "" }
            });

            try
            {
                spClearIMWM.ExecuteProcedure(logContext);
                spClearIMWE.ExecuteProcedure(logContext);
            }
            catch (SqlException ex)
            {                
                // A SqlException from either procedure is logged and not rethrown, so the method
                // returns normally. Other exception types propagate.
                log.ErrorFormat(logContext, "Error clearing importId {0} from IM tables: {1}", importId, ex.Message);
               
            }

        }

        public string FindEquipmentRevCode(string equipmentNumber, int company, LogContext logContext)
        {
            if (string.IsNullOrWhiteSpace(equipmentNumber))
            {
                log.Error($"'{equipmentNumber}' isn't a valid equipment number, so I can't look up the revenue code for it. shame on you.");
                return null;
            }

            string result;
            using (SqlConnection connection = CreateNewConnection())
            using (var cmd = new SqlCommand("select RevenueCode FROM EMEM WHERE EMCo = @co AND Equipment = @equip", connection))
            {
                cmd.Parameters.Add(new SqlParameter("@co", SqlDbType.TinyInt));
                cmd.Parameters["@co"].Value = company;
                cmd.Parameters.Add(new SqlParameter("@equip", SqlDbType.VarChar, 10));
                cmd.Parameters["@equip"].Value = equipmentNumber;

                var scalar = cmd.ExecuteScalar();
                // A row whose RevenueCode is NULL returns DBNull, which passes this check and
                // becomes "".
                if (scalar != null)
                {
                    result = scalar.ToString();
                }
                else
                {
                    var message = $"No revenue code was found for Equipment# '{equipmentNumber}'";
                    log.Error(message, logContext: logContext);
                    return null;
                }

            }

            return result;
        }


        /// <summary>
        /// Get batch IN Use
        /// </summary>
        /// <param name="batchMonth"></param>
        /// <param name="batchId"></param>
        /// <param name="company"></param>
        /// <param name="logContext"></param>
        /// <returns>batch status in integer format. -1 if not found.</returns>
        public int RetreiveBatchInfo(string batchMonth, int batchId, int company, LogContext logContext) 
        {          
            log.Debug("Retrieving batch info for batch # " + batchId.ToString(), logContext: logContext);
            int status = -1;
            try
            {

                // Reads InUseBy and Status for one batch keyed by month, company and id. status
                // stays -1 unless a row is read.
                using (var connection = CreateNewConnection())
                using (var cmd = new SqlCommand("SELECT TOP 1 [InUseBy], [Status] FROM HQBC " +
                                                    "WHERE Mth = @month AND Co = @co AND BatchId = @bid", connection))
                {
                    cmd.Parameters.Add(new SqlParameter("@month", SqlDbType.DateTime));
                    // DateTime.Parse uses the current culture. A month string that does not parse
                    // throws FormatException, which the catch below does not handle.
                    cmd.Parameters["@month"].Value = DateTime.Parse(batchMonth);
                    cmd.Parameters.Add(new SqlParameter("@co", SqlDbType.TinyInt));
                    cmd.Parameters["@co"].Value = company;
                    cmd.Parameters.Add(new SqlParameter("@bid", SqlDbType.Int));
                    cmd.Parameters["@bid"].Value = batchId;

                    // TOP 1 together with SingleRow means the loop body runs at most once.
                    var reader = cmd.ExecuteReader(CommandBehavior.SingleRow);

                    while (reader.Read())
                    {
                        if (reader.GetValue(0) != DBNull.Value)
                        {
                            var inUse = reader.GetString(0);
                        }

                        var vbStatus = reader.GetValue(1);
                        if (vbStatus != null)
                        {
                            // Status is converted through its text, so a stored 3 becomes 3.
                            status = int.Parse(vbStatus.ToString());
                        }
                       
                        log.Debug("Batch status: " + status.ToString(), logContext: logContext);
                    }
                                                      
                }

                // -1 means no row matched. The plain Exception thrown here passes through, because
                // the catch below handles only InvalidCastException.
                if (status == -1)
                {
                    throw new Exception("Error while getting batch info: batch not found or query failed.");
                }

                return status;

            }
            catch (InvalidCastException ex)
            {
                // Raised when a column read does not match the expected type, such as GetString on
                // a non-string InUseBy; logged and rethrown.
                log.Error("Error getting batch info: " + ex.Message, ex, logContext);
                throw;
             }
        }


        /// <summary>
        /// Writes each bHQBE row for the batch to the log as two error entries, a header naming the
        /// batch id and Seq followed by the ErrorText. Nothing is returned, and query errors
        /// propagate.
        /// </summary>
        public  void RetrieveBatchErrors(string batchMonth, int batchId, int company, LogContext logContext)
        {
           
            using (SqlConnection connection = CreateNewConnection())
            using (var cmd = new SqlCommand("SELECT Seq, ErrorText FROM bHQBE " +
                                                "WHERE Mth = @month AND Co = @co AND BatchId = @bid", connection))
            {
                cmd.Parameters.Add(new SqlParameter("@month", SqlDbType.SmallDateTime));
                cmd.Parameters["@month"].Value = batchMonth;
                cmd.Parameters.Add(new SqlParameter("@co", SqlDbType.Int));
                cmd.Parameters["@co"].Value = company;
                cmd.Parameters.Add(new SqlParameter("@bid", SqlDbType.Int));
                cmd.Parameters["@bid"].Value = batchId;

                var reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    var seqNumber = reader.GetInt32(0);
                    var errorText = reader.GetString(1);

                    log.ErrorFormat(logContext, "Batch error found for batch {0}, seq. {1}:", batchId, seqNumber);
                    log.Error(errorText, logContext: logContext);
                }
            }
        }

        /// <summary>
        /// Set the InUseBy.
        /// Passing no username will set batch to "unassigned"
        /// </summary>
        /// <param name="batchCompany"></param>
        /// <param name="batchMonth"></param>
        /// <param name="batchNumber"></param>
        /// <param name="logContext"></param>
        /// <param name="userName">
        /// Username to set for InUse. Leaving this out or passing null will set the batch InUseBy
        /// to DBNUll
        /// </param>
        public void SetBatchInUseBy(
            int batchCompany, 
            string batchMonth, 
            int batchNumber, 
            LogContext logContext, 
            string userName = null)
        {
            // Company and batch number must be at least 1 and the month must be non-blank.
            // Otherwise ArgumentException is thrown before any connection opens.
            if (batchCompany < 1 || string.IsNullOrWhiteSpace(batchMonth) || batchNumber < 1)
                throw new ArgumentException("Arguments are missing. Check your arguments.");

            using (SqlConnection connection = CreateNewConnection())
            using (var cmd = new SqlCommand("UPDATE HQBC SET [InUseBy] = @user " +
                                                "WHERE Co = @co AND Mth = @mth AND BatchId = @bid", connection))
            {
                cmd.Parameters.Add(new SqlParameter("@mth", SqlDbType.DateTime));
                cmd.Parameters["@mth"].Value = DateTime.Parse(batchMonth);
                cmd.Parameters.Add(new SqlParameter("@co", SqlDbType.TinyInt));
                cmd.Parameters["@co"].Value = batchCompany;
                cmd.Parameters.Add(new SqlParameter("@bid", SqlDbType.Int));
                cmd.Parameters["@bid"].Value = batchNumber;
                cmd.Parameters.Add(new SqlParameter("@user", SqlDbType.VarChar));
                // Whitespace-only names are treated like null, so they clear InUseBy to NULL
                // instead of storing blanks.
                if (!string.IsNullOrWhiteSpace(userName))
                {
                    cmd.Parameters["@user"].Value = userName;
                }
                else
                {
                    cmd.Parameters["@user"].Value = DBNull.Value;
                }
               
                var rowsUpdated = cmd.ExecuteNonQuery();
                // Exactly one row is expected for a company, month and batch. Zero rows (no such
                // batch) or several are only logged, not thrown.
                if (rowsUpdated != 1)
                {
                    log.ErrorFormat(logContext, "Setting inUseUser on a batch resulted in unexpected number of rows altered: {0} rows, Expected 1.", rowsUpdated);
                }
            }
        }

        /// <summary>
        /// Works like SetBatchInUseBy with no user, but also resets Status to 0. It uses the same
        /// argument guard and the same row-count check.
        /// </summary>
        public void UnlockBatch(int batchCompany, string batchMonth, int batchNumber, LogContext logContext)
        {
            if (batchCompany < 1 || string.IsNullOrWhiteSpace(batchMonth) || batchNumber < 1)
                throw new ArgumentException("Arguments are missing. Check your arguments.");

            using (SqlConnection connection = CreateNewConnection())
            using (var cmd = new SqlCommand("UPDATE HQBC SET [InUseBy] = NULL, Status = 0 " +
                                                "WHERE Co = @co AND Mth = @mth AND BatchId = @bid", connection))
            {
                cmd.Parameters.Add(new SqlParameter("@mth", SqlDbType.DateTime));
                cmd.Parameters["@mth"].Value = DateTime.Parse(batchMonth);
                cmd.Parameters.Add(new SqlParameter("@co", SqlDbType.TinyInt));
                cmd.Parameters["@co"].Value = batchCompany;
                cmd.Parameters.Add(new SqlParameter("@bid", SqlDbType.Int));
                cmd.Parameters["@bid"].Value = batchNumber;
                
                var rowsUpdated = cmd.ExecuteNonQuery();
                if (rowsUpdated != 1)
                {
                    log.ErrorFormat(logContext, "Unlocking Batch resulted in unexpected number of rows altered: {0} rows, Expected 1.", rowsUpdated);
                }
            }
        }

        /// <summary>
        /// Returns the InputMask for a data type. RTRIM on the stored column lets trailing-padded
        /// values match the untrimmed argument. Blank input is logged and gives null, as does no
        /// row; a NULL mask gives "".
        /// </summary>
        public string LookupInputMask(string viewpointDataType)
        {
            if (string.IsNullOrWhiteSpace(viewpointDataType))
            {
                log.Error("No viewpointDataType was passed in when looking up InputMask");
                return null;
            }

            using (SqlConnection connection = CreateNewConnection())
            using (var cmd = new SqlCommand("SELECT InputMask FROM DDDTShared WHERE RTRIM(Datatype) = @dataType", connection))
            {
                cmd.Parameters.AddWithValue("@dataType", viewpointDataType);

                var inputMask = cmd.ExecuteScalar();

                return inputMask?.ToString();
            }
        }


        public string ApplyInputMask(string inputMask, string stringToMask, SqlConnection conn, LogContext logContext)
        {
            if (string.IsNullOrWhiteSpace(inputMask))
            {
                log.Error("Error applying input mask: Missing input mask", logContext: logContext);
                return null;
            }

            if (string.IsNullOrWhiteSpace(stringToMask))
            {
                log.Error("Error applying input mask: Missing string to mask", logContext: logContext);
                return null;
            }

            // Records whether this method opened the connection, so the finally block disposes
            // only its own and leaves a caller's connection open (opening it first if it was
            // closed).
            var ownsConnection = conn == null;
            if (conn == null)
                conn = CreateNewConnection();
            else
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();
            }

            try
            {
                var storedProc = new StoredProc("bspHQFormatMultiPart", connectionString, log, conn);
                storedProc.AddParameterValue("@instring", stringToMask);
                storedProc.AddParameterValue("@informat", inputMask);
                storedProc.AddParameterValue("@outstring", "");
                storedProc.ExecuteProcedure(logContext);
                var maskedString = storedProc.GetParameterValue("@outstring");

                return maskedString?.ToString();
            }
            catch (Exception ex)
            {
                log.ErrorFormat(logContext, "Error applying input mask: Mask: {0}, stringToMask: {1}, error: {2}", 
                    inputMask, stringToMask, ex.Message);
                return null;
            }
            finally
            {
                if (ownsConnection)
                    conn.Dispose();
            }

        }


        /// <summary>
        /// Builds a query string from the given stirngs. 
        /// </summary>
        /// <param name="selectStatement"></param>
        /// <param name="whereStatements">
        /// A list, where each element is a separate where clause. Each where clause should handle just one field
        /// in the query. Items in this list will be joined with the AND operator, and the query on indexes 0 and 
        /// higher will be wrapped in parentheses. 
        ///
        /// For example:
        /// 
        /// SELECT Seq FROM pSeqView
        /// 
        /// Would be one select clause, then we'd have an entire list of where clauses. 
        /// For example:
        /// UPDCo = 1
        /// AND PRCo = 100
        /// 
        /// Full query string: SELECT Seq FROM pSeqView WHERE UPDCo = 1 AND PRCo = 100
        /// 
        /// </param>
        /// <returns>The search string</returns>
        public string BuildQueryString(string selectStatement, List<string> whereStatements)
        {
            // RemoveAll edits the caller's list in place, so blank clauses disappear from it too.
            // With nothing left, the select statement is returned unchanged.
            whereStatements.RemoveAll(string.IsNullOrWhiteSpace);
            if (whereStatements.Count < 1)
            {
                return selectStatement;
            }

            var searchString = new StringBuilder();
            searchString.Append(selectStatement);
            searchString.Append(" WHERE ");

            // A single clause is appended without parentheses, giving "SELECT Seq FROM pSeqView
            // WHERE UPDCo = 1".
            if (whereStatements.Count == 1)
            {
                searchString.Append(whereStatements.First());
                return searchString.ToString();
            }

            // For ["UPDCo = 1", "PRCo = 100"] this builds "... WHERE  (UPDCo = 1 )  AND ( PRCo =
            // 100 ) ". The parentheses keep an OR inside one clause from binding across the
            // others.
            for (var searchElementIndex = 0; searchElementIndex < whereStatements.Count; searchElementIndex++)
            {
                searchString.Append(searchElementIndex == 0 ? " (" : " AND ( ");
                searchString.Append(whereStatements[searchElementIndex]); // Just the where clause.
                searchString.Append(" ) "); 
            }

            return searchString.ToString();
        }


        public string BuildQueryString(string selectStatement, string whereStatement)
        {
            // The list is new, so RemoveAll touches no caller data; a null or blank clause returns
            // the select statement unchanged.
            var whereStatements = new List<string> { whereStatement };
            return BuildQueryString(selectStatement, whereStatements);
        }


        private SqlCommand BuildQueryCommand(ICollection<int> companiesToInclude, string queryString, 
                                            LogContext logContext)
        {
            if (companiesToInclude == null || companiesToInclude.Count == 0)
            {
                log.Error("Error: You have to include some companies to include, friend.", logContext: logContext);
                throw new ArgumentNullException("Error: You have to include some companies to include, friend.");
            }

            var cmd = new SqlCommand();
            var sb = new StringBuilder();
            if (companiesToInclude.Count == 1) // if there's only one company, then we can use the '=' operator
            {
                sb.Append(" = @co");
                cmd.Parameters.AddWithValue("@co", companiesToInclude.First());
            }
            else
            {
                sb.Append(" IN (");
                var parmString = new StringBuilder();
                var count = 0;
                foreach (var company in companiesToInclude)
                {
                    var paramName = "@co" + count;
                    parmString.Append(paramName + ", ");
                    cmd.Parameters.AddWithValue(paramName, company);
                    count += 1;
                }
                // Drops the ", " after the last parameter name before the closing parenthesis.
                parmString.Length -= 2;
                sb.Append(parmString);
                sb.Append(")");
            }
            cmd.CommandText = string.Format(queryString, sb);
            return cmd;
        }


        /// <summary>
        /// Fills a DataTable on a private connection that is disposed afterwards; the rows stay in
        /// memory. Errors are logged and rethrown.
        /// </summary>
        private DataTable RetrieveViewpointStaticDataTable(SqlCommand cmd, LogContext logContext)
        {
            var myDataTable = new DataTable();

            using (var vpConnection = CreateNewConnection())
            {
                try
                {
                    cmd.Connection = vpConnection;
                    var dataAdapter = new SqlDataAdapter(cmd);
                    dataAdapter.Fill(myDataTable);
                }
                catch (Exception ex)
                {
                    log.Error("Error reading data from VP Database: " + ex.Message, ex, logContext);
                    throw;
                }
            }
            return myDataTable;
        }


        /// <summary>
        /// A null connection falls back to the private-connection overload. Otherwise the caller's
        /// connection is opened if needed and left open.
        /// </summary>
        private DataTable RetrieveViewpointStaticDataTable(SqlCommand cmd, SqlConnection connection, LogContext logContext)
        {
            if (connection == null)
            {
                return RetrieveViewpointStaticDataTable(cmd, logContext);
            }

            var myDataTable = new DataTable();
            try
            {
                if (connection.State != ConnectionState.Open)
                    connection.Open();

                    cmd.Connection = connection;
                    var dataAdapter = new SqlDataAdapter(cmd);
                    dataAdapter.Fill(myDataTable);
            }
            catch (Exception ex)
            {
                log.Error("Error reading data from VP Database: " + ex.Message, ex, logContext);
                throw;
            }
               
            
            return myDataTable;
        }


        /// <summary>
        /// Builds the company-filtered command, then runs it on a new connection. Empty companies
        /// throw before any connection opens.
        /// </summary>
        public DataTable QueryViewpointStaticData(ICollection<int> companiesToInclude, string queryString,
                                                                                LogContext logContext)
        {
            var sqlCommand = BuildQueryCommand(companiesToInclude, queryString, logContext);
            var results = RetrieveViewpointStaticDataTable(sqlCommand, logContext);
            return results;
        }


        /// <summary>
        /// Runs the query text unchanged into a DataTable. With no connection, a private one is
        /// used and disposed. A supplied connection is opened if closed and left open, which keeps
        /// that session's temp tables visible. Errors are logged with the full query and rethrown.
        /// </summary>
        public DataTable QueryForDataTable(string query, LogContext context, SqlConnection connection = null)
        {
            var cmd = new SqlCommand(query);

            var resultsTable = new DataTable();

            if (connection == null)
            {
                try
                {
                    using (var conn = CreateNewConnection())
                    {                       
                        cmd.Connection = conn;
                        var dataAdapter = new SqlDataAdapter(cmd);
                        dataAdapter.Fill(resultsTable);

                    }
                }
                catch (Exception ex)
                {
                    log.Error($"Error retrieving data table using query {query}", ex, context);
                    throw;
                }

                return resultsTable;

            }

            cmd.Connection = connection;
            try
            {
                if (connection.State != ConnectionState.Open)
                    connection.Open();

                var dataAdapter = new SqlDataAdapter(cmd);
                dataAdapter.Fill(resultsTable);

            }
            catch (Exception ex)
            {
                log.Error($"Error retrieving data table using query {query}", ex, context);
                throw;
            }

            return resultsTable;
        }

        #endregion



        #region other

        /// <summary>
        /// Returns "" for a null or empty list. One item gives " Co = 'A'" (or " Co = 5" without
        /// quotes). Several give, for example, ["A","B","A"] with quotes → " Co In ('A','B') ".
        /// With quotes on, embedded single quotes are doubled; without them, each item's ToString
        /// is inserted as is.
        /// </summary>
        public string ConvertListToINStatement<T>(List<T> list, string fieldName, bool surroundWithQuotes)
        {
            if (list == null || !list.Any())
                return "";

            var sb = new StringBuilder();
            sb.Append(" " + fieldName);

            if (list.Count == 1)
            {
                sb.Append(" = ");
                if (surroundWithQuotes)
                {
                    sb.Append("'" + list.First().ToString().Replace("'", "''") + "'");
                }
                else
                {
                    sb.Append(list.First().ToString());
                }

                return sb.ToString();
            }

            // Duplicates are removed only on this multi-item path; the single-item path above
            // returns before it.
            list = list.Distinct().ToList();

            sb.Append(" In (");
            foreach (var item in list)
            {
                // Null items are skipped rather than written.
                if (item != null)
                {

                    if (surroundWithQuotes)
                    {
                        sb.Append("'" + item.ToString().Replace("'", "''") + "',");
                    }
                    else
                    {
                        sb.Append(item.ToString() + ",");
                    }
                }
            }

            // Removes the comma after the last item before the closing parenthesis.
            sb.Length--;
            sb.Append(") ");

            return sb.ToString();
        }


        #endregion

    }
}
