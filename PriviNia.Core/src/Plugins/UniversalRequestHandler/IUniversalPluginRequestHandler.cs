/*
 * Handles a get by int id and a post of an untyped object that returns an int.
 */
using System.Threading.Tasks;

namespace PriviNia.Core.Plugins.UniversalRequestHandler
{
    public interface IUniversalPluginRequestHandler
    {
        Task<object> HandleGet(int id);
        Task<int> HandlePost(object obj);
    }
}
