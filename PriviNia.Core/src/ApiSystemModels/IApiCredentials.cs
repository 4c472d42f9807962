/*
 * Contract for an object that exposes a user name, password and root URL, all settable.
 */
namespace PriviNia.Core.ApiSystemModels
{
    public interface IApiCredentials
    {
        string Username { get; set; }
        string Password { get; set; }
        string RootUrl { get; set; }
    }
}
