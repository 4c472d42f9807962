/*
 * Adds a company number to the common Viewpoint record base.
 */
namespace PriviNia.Partners.Selrotix.Models.RecordBases
{
    public abstract class ViewpointBaseWithCompany : ViewpointRecordBase
    {
        public int Company { get; set; }
    }
}
