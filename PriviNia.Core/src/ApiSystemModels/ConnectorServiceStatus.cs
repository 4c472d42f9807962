/*
 * Three connector states with implicit values 0, 1 and 2 in declaration order.
 */
namespace PriviNia.Core.ApiSystemModels
{
	public enum ConnectorServiceStatus
	{
		Disconnected,
		Connected,
		ConnectedButNotAuthenticated
	}
}
