/*
 * Gives one entry point to the data services. Each service is built from the gateway passed to the
 * constructor the first time it is read, and then cached for later reads.
 */
using PriviNia.Partners.Sage100Contractor.Database.TransactionScripts;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers
{
    public class DatabaseService : ServiceBase
    {

        private AccountsService _accounts;
        public AccountsService Accounts
        {
            get
            {
                if (_accounts == null)
                {
                    _accounts = new AccountsService(Db);
                }
                return _accounts;
            }
        }

        private SourcesService _sources;
        /// <summary>
        /// Unlike Accounts, this returns the service's inner collection rather than the service
        /// itself, so callers reach the named source records directly.
        /// </summary>
        public SourcesService.SourcesCollection Sources
        {
            get
            {
                if (_sources == null)
                {
                    _sources = new SourcesService(Db);
                }
                return _sources.Sources;
            }
        }


        public DatabaseService(DatabaseGateway dbGateway) : base(dbGateway)
        {

        }
    }
}
