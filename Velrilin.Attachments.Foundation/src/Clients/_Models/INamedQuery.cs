/*
 * Requires an implementing type to expose a readable and writable QueryName string.
 */
namespace Velrilin.Attachments.Foundation.Clients._Models
{
    public interface INamedQuery
    {
        string QueryName { get; set; }
    }
}
