/*
 * Holds one address record as plain string properties with no length limits and no required
 * checks, so any field may be null.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Web;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class PA_ADDRESS_MASTER
    {
        /// <summary>
        /// Addr_ID is the only member marked UniqueIdentifier, and the class has no Key attribute.
        /// </summary>
        [UniqueIdentifier]
        public string Addr_ID { get; set; }

        public string Addr_1 { get; set; }

        public string Addr_2 { get; set; }

        public string Addr_City { get; set; }

        public string Addr_State { get; set; }

        public string Addr_Zip { get; set; }

        public string Addr_Country { get; set; }

        public string Addr_Type { get; set; }

        public string Addr_Display { get; set; }

        public string Addr_Remark { get; set; }

    }
}
