/*
 * Holds a database name and a table name as plain settable strings, with no validation or
 * defaults.
 */
namespace PriviNia.Partners.Sage300Cre.Odbc.Client
{
    public class TypeQueryConfiguration
    {
        #region Public Properties

        public string DatabaseName { get; set; }
        public string TableName { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public TypeQueryConfiguration()
        { }

        #endregion Public Constructors
    }
}
