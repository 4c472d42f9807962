namespace PriviNia.Core.ConfigModels
{
    /// <summary>
    /// Base of every system configuration; a runner reads the job's system configuration JSON as a
    /// subclass of this.
    /// </summary>
    public class SystemConfigBase
    {
    }
}
