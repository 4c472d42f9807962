namespace SqlGenerator
{
    /// <summary>
    /// A table whose rows are entities of TEntity, so lambdas over TEntity can be matched to it.
    /// </summary>
    public interface ITable<TEntity> : ITable where TEntity : class
    {
    }
}
