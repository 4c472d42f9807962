/*
 * Pairs a query name with a new row identifier held as a string.
 */
namespace Velrilin.Attachments.Foundation.Clients._Models
{
    public class NewRowId : INamedQuery
    {
        public string QueryName { get; set; }
        public string NewId { get; set; }
    }
}
