namespace SqlGenerator.Exceptions
{
    /// <summary>
    /// Indicates an expression has already been mapped.
    /// </summary>
    public class AlreadyMappedException : SqlGeneratorException
    {
        public AlreadyMappedException(string message) : base(message)
        {
        }
    }
}
