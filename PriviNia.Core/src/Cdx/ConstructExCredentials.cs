/*
 * Username and password pair stored on a link for ConstructEx access.
 */
namespace PriviNia.Core.Cdx
{
    public class ConstructExCredentials
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
