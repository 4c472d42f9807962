/*
 * An upload config that adds no members of its own to ConfigBase.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace PriviNia.Partners.Sage300Cre.ConfigModels
{
    public class Sage300CreUploadConfig : ConfigBase
    {
    }
}
