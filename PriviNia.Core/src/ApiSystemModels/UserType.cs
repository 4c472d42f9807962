/*
 * Splits users into application and service kinds, numbered 1 and 2; zero matches neither.
 */
namespace PriviNia.Core.ApiSystemModels
{
	public enum UserType
	{
		Application = 1,
		Service = 2
	}
}
