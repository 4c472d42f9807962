/*
 * Notice kinds with explicit values 1 to 4 in declaration order.
 */
namespace PriviNia.Core.ApiSystemModels
{
	public enum NoticeTypes
	{
		Bug = 1,
		Comment =2,
		Question =3,
		Suggestion = 4
	}
}
