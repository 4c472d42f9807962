/*
 * Holds per-command settings: a retry count starting at zero, plus database and table names.
 */
namespace PriviNia.Partners.Sage300Cre.Odbc.Client.Commands {
    public class OdbcCommand<TModel> {
        public int RetryCount { get; set; } = 0;
        public string DatabaseName { get; set; }
        public string TableName { get; set; }
    }
}
