/*
 * Exposes raw configuration JSON and reads it as a requested type, given either generically or as
 * a Type.
 */
using Newtonsoft.Json;

namespace PriviNia.Core.Plugins
{
    public interface IConfigurable
    {
        string ConfigurationJson { get; }

        T ConfigurationAs<T>() where T : class;
        object ConfigurationAs(System.Type type);
    }
}
