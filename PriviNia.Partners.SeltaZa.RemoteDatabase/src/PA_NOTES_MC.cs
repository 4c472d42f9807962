/*
 * Holds one note, identified by four UniqueIdentifier strings taken together: company, notes type,
 * key and topic. Notes_Text is the free-form body, with no length limit or required check.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Web;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class PA_NOTES_MC
    {
        [UniqueIdentifier]
        public string Company_Code { get; set; }

        [UniqueIdentifier]
        public string Notes_Type { get; set; }

        [UniqueIdentifier]
        public string Notes_Key { get; set; }

        [UniqueIdentifier]
        public string Notes_Topic { get; set; }

        public string Notes_Text { get; set; }
    }
}
