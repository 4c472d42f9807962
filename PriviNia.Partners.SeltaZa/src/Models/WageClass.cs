/*
 * Describes a wage class under a union, tagged by Union_Code as well as the inherited identifiers.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.RecordProcessor;
using StringLength = System.ComponentModel.DataAnnotations.StringLengthAttribute;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class WageClass : SeltaZaBase
    {
        [UniqueIdentifier]
        [@StringLength(10)]
        public string Union_Code { get; set; }
        /// <summary>
        /// The key is named by a string rather than nameof, so it must be kept equal to the
        /// UnionSdbId property name by hand.
        /// </summary>
        [ForeignKey("UnionSdbId")]
        public Union Union { get; set; }
        public int? UnionSdbId { get; set; }
        public string Short_Description { get; set; }
        public string Full_Description { get; set; }
        public string Status { get; set; }
    }
}
