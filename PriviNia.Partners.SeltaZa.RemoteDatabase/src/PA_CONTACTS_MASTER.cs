/*
 * Holds one contact record as unconstrained properties: name parts, a title, remarks, up to three
 * email addresses and several status-style flags stored as strings.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Web;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class PA_CONTACTS_MASTER
    {
        /// <summary>
        /// Contact_ID is the only member marked UniqueIdentifier.
        /// </summary>
        [UniqueIdentifier]
        public int Contact_ID { get; set; }

        public string First_Name { get; set; }

        public string Middle_Name { get; set; }

        public string Last_Name { get; set; }

        public string CSuffix { get; set; }

        public string Concat_Name { get; set; }

        public string Title { get; set; }

        public string Remarks { get; set; }

        public string Email1 { get; set; }

        public string Email2 { get; set; }

        public string Email3 { get; set; }

        public string Operator_ID { get; set; }

        /// <summary>
        /// Addr_ID and Phone_ID are plain ints with no navigation property. Phone_ID has the same
        /// name and int type as the identifier of PA_PHONE_MASTER. Because both are non-nullable,
        /// each defaults to zero when unset.
        /// </summary>
        public int Addr_ID { get; set; }

        public int Phone_ID { get; set; }

        public string Status { get; set; }

        public string Employee_Contact { get; set; }

        public string Default_Job_Contact { get; set; }

        public string Sample_Contact { get; set; }
    }
}
