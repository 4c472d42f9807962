namespace PriviNia.Core.ConfigModels
{
    /// <summary>
    /// Base of every service configuration; a runner reads its configuration JSON as a subclass of
    /// this.
    /// </summary>
    public class ConfigBase
    {
    }
}
