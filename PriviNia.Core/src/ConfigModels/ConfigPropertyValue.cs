namespace PriviNia.Core.ConfigModels
{
    /// <summary>
    /// The value of one setting of a flat configuration mapping (<see cref="IFlatConfigMapping.Values"/>).
    /// </summary>
    public class ConfigPropertyValue
    {
    }
}
