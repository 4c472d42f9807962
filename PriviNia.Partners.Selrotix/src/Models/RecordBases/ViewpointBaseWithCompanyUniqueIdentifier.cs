/*
 * Adds a company number that is also marked as part of the unique identifier.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.Selrotix.Models.RecordBases
{
    public abstract class ViewpointBaseWithCompanyUniqueIdentifier : ViewpointRecordBase
    {
        [UniqueIdentifier()]
        public int Company { get; set; }
    }
}
