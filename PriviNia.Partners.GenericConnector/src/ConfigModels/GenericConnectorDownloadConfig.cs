/*
 * Download configuration that adds no settings beyond ConfigBase.
 */
using PriviNia.Core.ConfigModels;

namespace PriviNia.Partners.GenericConnector.ConfigModels
{
    public class GenericConnectorDownloadConfig : ConfigBase
    {
    }
}
