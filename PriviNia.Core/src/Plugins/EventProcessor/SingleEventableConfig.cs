/*
 * Configuration that holds an array of integer ids.
 */
namespace PriviNia.Core.Plugins.EventProcessor
{
    public class SingleEventableConfig
    {
        public int[] Ids { get; set; }
    }
}
