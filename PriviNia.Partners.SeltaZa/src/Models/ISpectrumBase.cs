/*
 * Service database objects that carry a string code and a download flag.
 */
using PriviNia.Core.ServiceDatabase;

namespace PriviNia.Partners.SeltaZa.Models
{
    public interface ISpectrumBase : IServiceDatabaseObject
    {
        string Code { get; set; }
        bool Download { get; set; }
    }
}
