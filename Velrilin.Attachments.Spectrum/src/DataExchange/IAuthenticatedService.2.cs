/*
 * Holds an authentication token and a method for setting an authentication header on a
 * WebHeaderCollection.
 */
namespace Velrilin.Attachments.Spectrum.DataExchange {
    public interface IAuthenticatedService {
        string AuthenticationToken { get; set; }
        void SetAuthenticationHeader(System.Net.WebHeaderCollection headers);
    }
}
