/*
 * Integer settings for one AP company: its APCo, its GLCo, and two pairs of CM company and account
 * numbers.
 */
namespace PriviNia.Partners.Selrotix.DatabaseAccessors.ApInvoices.Unapproved.Models
{
    public class ApCompanyConfiguration
    {
        public int APCo { get; set; }
        public int GLCo { get; set; }
        public int CMCo { get; set; }
        public int CMAcct { get; set; }
        public int CSCMCo { get; set; }
        public int CSCMAcct { get; set; }
    }
}
