namespace SqlGenerator.Exceptions
{
    /// <summary>
    /// Indicates the expression tree sent in is invalid (can't generate sql matching)
    /// </summary>
    public class InvalidExpressionTypeException : SqlGeneratorException
    {
        public InvalidExpressionTypeException(string message) : base(message)
        {
        }
    }
}
