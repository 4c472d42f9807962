/*
 * Adds shared columns to every model: organization, company and code properties tagged
 * UniqueIdentifier, timestamps and a Download flag.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.ServiceDatabase;
using Varchar = System.ComponentModel.DataAnnotations.MaxLengthAttribute;

namespace PriviNia.Partners.SeltaZa.Models
{
    public abstract class SeltaZaBase : SdbBase, ISpectrumBase, IServiceDatabaseObject
    {
        [UniqueIdentifier]
        public int OrganizationId { get; set; }
        [UniqueIdentifier]
        [Varchar(3)]
        public string CompanyCode { get; set; }
        [UniqueIdentifier]
        [Varchar(300)]
        public string Code { get; set; }
        /// <summary>
        /// DatabaseGenerated(Computed) makes Entity Framework read CreatedUtc back from the
        /// database and never write it; ModifiedUtc has no such attribute, so callers must set it.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime CreatedUtc { get; set; }
        public DateTime ModifiedUtc { get; set; }
        public int? OriginalConformedObjectId { get; set; }
        public bool Download { get; set; }
    }
}
