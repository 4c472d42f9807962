/*
 * Holds one user-defined site field as strings. Company_Code and Site_ID carry UniqueIdentifier
 * but User_Def_Sequence does not, and Date_Field and Amount_Field stay text with no parsing here.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class WO_SITE_USER_FIELDS_DET_MC
    {
        [UniqueIdentifier]
        public string Company_Code { get; set; }
        [UniqueIdentifier]
        public string Site_ID { get; set; }
        public string User_Def_Sequence { get; set; }
        public string Alpha_Field { get; set; }
        public string Date_Field { get; set; }
        public string Amount_Field { get; set; }
    }
}
