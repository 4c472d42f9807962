/*
 * Exception for form-loading failures. The parameterless constructor is protected, so outside code
 * must supply a message.
 */
namespace Velrilin.Attachments.Vista.Exceptions
{
    public class FormLoadException : System.Exception
    {
        protected FormLoadException()
        {
        }

        public FormLoadException(string message) : base(message)
        {
        }

        public FormLoadException(string message, System.Exception innerException) : base(message, innerException)
        {
        }
    }
}
