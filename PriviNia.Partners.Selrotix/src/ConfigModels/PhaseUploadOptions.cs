/*
 * Empty subclass giving phase uploads their own type with only the shared upload settings.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class PhaseUploadOptions : VpUploadOptions
    {
    }
}
