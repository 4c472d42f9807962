/*
 * Builds anonymous error objects with a code and a single error text. The exception overload uses
 * the exception's full ToString text, stack trace included, under the default code.
 */
namespace Velrilin.Attachments.Sage100.VelrilinPlatform
{
    public static class ActionFailure
    {
        public static object GetErrorObject(string message, string code = "Unexpected Error")
        {
            return new
            {
                Code = code,
                Errors = new[] { new { Text = message } }
            };
        }
        public static object GetErrorObject(System.Exception e)
        {
            return GetErrorObject(e.ToString(), "Unexpected Error");
        }
    }
}
