/*
 * Reads account part values from bGLPI for the companies bound to @Companies. Each row pairs a
 * PartNo with an Instance string, a description and optional major and minor category numbers.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Partners.Selrotix.Models
{
    public class GeneralLedgerAccountPartValue : ViewpointBaseWithCompany
    {
        [Required]
        public int PartNo { get; set; }
        [Required]
        public string Instance { get; set; }
        public string Description { get; set; }
        public string UniqueAttchID { get; set; }
        public int? MajorCategory { get; set; }
        public int? MinorCategory { get; set; }

        /// <summary>
        /// MajorCategory and MinorCategory are int?, so they can carry NULL from bGLPI instead of a
        /// number.
        /// </summary>
        public static string QueryString()
        {
            return @"SELECT g.GLCo [Company], 
g.PartNo [PartNo], 
g.Instance [Instance], 
g.Description [Description], 
CAST(g.UniqueAttchID as nvarchar(max)) [UniqueAttchID], 
g.MajorCategory [MajorCategory], 
g.MinorCategory [MinorCategory], 
g.KeyID [KeyId]
FROM bGLPI g 
WHERE g.GLCo IN @Companies ";
        }
    }
}
