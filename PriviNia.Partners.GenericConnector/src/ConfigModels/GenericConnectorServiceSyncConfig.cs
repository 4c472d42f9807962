/*
 * Configuration for the service sync, adding nothing to ConfigBase.
 */
using PriviNia.Core.ConfigModels;

namespace PriviNia.Partners.GenericConnector.ConfigModels
{
    public class GenericConnectorServiceSyncConfig : ConfigBase
    {
    }
}
