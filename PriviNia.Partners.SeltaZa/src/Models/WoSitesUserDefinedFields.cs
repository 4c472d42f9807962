/*
 * Holds user-defined values for a site, tagged by SiteID capped at 300 characters; DateField and
 * AmountField are strings, so no date or number parsing happens here.
 */
using PriviNia.Core.RecordProcessor;
using Varchar = System.ComponentModel.DataAnnotations.MaxLengthAttribute;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class WoSitesUserDefinedFields : SeltaZaBase
    {
        [UniqueIdentifier]
        [Varchar(300)]
        public string SiteID { get; set; }
        public string AlphaField { get; set; }
        public string DateField { get; set; }
        public string AmountField { get; set; }
    }
}
