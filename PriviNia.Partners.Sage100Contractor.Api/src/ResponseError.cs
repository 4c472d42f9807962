/*
 * Holds an error's short message and its full message text.
 */
namespace PriviNia.Partners.Sage100Contractor.Api
{
    public class ResponseError
    {
        public string Message { get; set; }

        public string FullMessage { get; set; }
    }
}
