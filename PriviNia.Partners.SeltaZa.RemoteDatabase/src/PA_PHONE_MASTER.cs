/*
 * Holds one phone record. Its int Phone_ID is the only UniqueIdentifier member, and the number,
 * extension, country, type and remark strings have no length limits and may be null.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Web;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class PA_PHONE_MASTER
    {
        [UniqueIdentifier]
        public int Phone_ID { get; set; }

        public string Phone_Number { get; set; }

        public string Phone_Ext { get; set; }

        public string Phone_Country { get; set; }

        public string Phone_Type { get; set; }

        public string Phone_Remark { get; set; }

    }
}
