/*
 * Declares a generic command class and an internal command class, each with only an empty
 * parameterless constructor.
 */
namespace PriviNia.Partners.Sage300Cre.Odbc.Client
{
    public class OdbcCommand<T>
    {
        #region Public Constructors

        public OdbcCommand()
        { }

        #endregion Public Constructors
    }

    class GetCommand
    {
        #region Public Constructors

        public GetCommand()
        { }

        #endregion Public Constructors
    }
}
