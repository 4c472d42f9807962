/*
 * Adds no members of its own beyond the base config.
 */
using PriviNia.Core.ConfigModels;

namespace PriviNia.Core.SystemInterface
{
    public class QueuedActionHandlerServiceConfigV2: ConfigBase
    {
    }
}
