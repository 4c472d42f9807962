using System.Data;
using Dapper;

namespace Velrilin.Attachments.Sage100.DataAccess
{
    /// <summary>
    /// Picks record numbers by checking the Sage mutex table for numbers that are already reserved.
    /// </summary>
    public static class MutexDataAccess
    {
        /*
        * This database lookup is required if you ever intentionally set the Leave Record Number Blank system setting in Sage
        * to blank out the RecNum column when performing an add operation. If the Leave Record Number Blank setting is left
        * unchecked, the Sage 100 MB SDK will automatically generate and supply a RecNum value for us. However, if it
        * is checked, it will blank out the value we provide. A mandatory value for RecNum is still required,
        * and each record must have a unique value or else backend errors will result.
        *
        * If you intentionally set Leave Record Number Blank to checked, your extension and\or integration must follow the
        * standard locking and assignment procedure defined at https://forum.sage.com/Main/Developers/Entry/mbxml_gui_behavior_leave_record_numbers_blank/
        */
        public static int QueryNextRecNum(string tableName, IDbConnection connection)
        {
            // query the largest RecNum value in the table
            var lastRecnum = connection.QuerySingle<int?>($"SELECT MAX(recnum) FROM {tableName} WITH (NOLOCK)") ?? 0;

            // Starts one above the current maximum and keeps stepping while that number is held in
            // Common.Mutex. With a max of 41 and a mutex for 42, this returns 43.
            do // while a record with the new recnum already exists:
            {
                lastRecnum++; // increment
            } while ( // check to see if the value can be used:
                RecnumMutexExists(lastRecnum, tableName, connection)); // the recnum is taken

            return lastRecnum;
        }

        private static bool RecnumMutexExists(int recnum, string tableName, IDbConnection connection)
        {
            // The mutex name joins the table name and the recnum with "¦", for example
            // "dbo.x.recnum¦42". Any count above zero reads as true.
            return connection.ExecuteScalar<bool>(
                "SELECT COUNT(1) FROM Common.Mutex WITH(NOLOCK) WHERE Name = @name",
                new { name = $"{tableName}.recnum¦{recnum}" });
        }
    }
}
