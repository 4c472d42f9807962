/*
 * Base for services that share one database gateway, which the constructor stores once and
 * subclasses reach through Db.
 */
using PriviNia.Partners.Sage100Contractor.Database.TransactionScripts;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers
{
    public abstract class ServiceBase
    {
        protected DatabaseGateway Db { get; set; }

        public ServiceBase(DatabaseGateway dbGateway)
        {
            Db = dbGateway;
        }
    }
}
