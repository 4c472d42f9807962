/*
 * Result record for one failed check: a message and the names of the properties it concerns.
 */
namespace PriviNia.Core.Rules
{
    public class ValidationFailure
    {
        public ValidationFailure(string message, string[] properties)
        {
            Message = message;
            Properties = properties;
        }

        public string Message { get; set; }

        public string[] Properties { get; set; }
    }
}
