/*
 * Two categories, Material and Tool, with implicit values 0 and 1.
 */
namespace PriviNia.Core
{
	public enum CategoryType
	{
		Material,
        Tool
	}
}
