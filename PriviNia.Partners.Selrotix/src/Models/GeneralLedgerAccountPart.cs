/*
 * Reads the numbered account parts from bGLPD for the companies bound to @Companies, with
 * UniqueAttchID cast to nvarchar(max) so it arrives as text.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Partners.Selrotix.Models
{
    public class GeneralLedgerAccountPart : ViewpointBaseWithCompany
    {
        [Required]
        public int PartNo { get; set; }

        public string Description { get; set; }
        public string UniqueAttchID { get; set; }

        public static string QueryString()
        {
            return @"SELECT g.GLCo [Company], 
g.PartNo [PartNo], 
g.Description [Description], 
CAST(g.UniqueAttchID as nvarchar(max)) [UniqueAttchID], 
g.KeyID [KeyId]
FROM bGLPD g 
WHERE g.GLCo IN @Companies ";
        }
    }
}
