/*
 * Subclass of OdbcCommand that adds no members beyond an empty constructor.
 */
namespace PriviNia.Partners.Sage300Cre.Odbc.Client.Commands {
    public class GetSingle<TModel> : OdbcCommand<TModel> {
        public GetSingle() {
        }
    }
}
