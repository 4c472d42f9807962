namespace SqlGenerator.Exceptions
{
    /// <summary>
    /// Indicates that some error occurred generating sql that is understood by the sql generator.
    /// </summary>
    public class SqlGeneratorException : System.Exception
    {
        public SqlGeneratorException(string message) : base(message)
        {

        }
    }
}
