namespace Connector.Core
{
    /// <summary>
    /// A table of a data source.
    /// </summary>
    public interface ITable
    {
    }
}
