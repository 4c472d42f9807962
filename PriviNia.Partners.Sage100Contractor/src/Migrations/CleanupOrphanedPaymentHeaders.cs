/*
 * Deletes downloaded AR and AP payment headers that no payment row references, issuing one raw SQL
 * delete per table.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class CleanupOrphanedPaymentHeaders : DbMigration
    {
        public override void Up()
        {
            // The left join yields null payment columns exactly when no payment points at the
            // header.
            string ar = @"delete hdr
from ArPaymentHeaders hdr
left outer join ArPayments pmt
on pmt.ArPaymentHeaderSbdId = hdr.ServiceDbId
where hdr.Download = 1
and pmt.ServiceDbId is null";
            Sql(ar);

            string ap = @"delete hdr
from ApPaymentHeaders hdr
left outer join ApPayments pmt
on pmt.[ApPaymentHeaderSdbId] = hdr.ServiceDbId
where hdr.Download = 1
and pmt.ServiceDbId is null";
            Sql(ap);
        }
        
        public override void Down()
        {
        }
    }
}
