/*
 * Names the two SQL action kinds; each Display name is the same as its member name.
 */
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Core.ConfigModels.DataDirect
{
	public enum ActionKind
	{
		[Display(Name = "SqlExecuteSelect")]
		SqlExecuteSelect = 1,
		[Display(Name = "SqlExecuteNonSelect")]
		SqlExecuteNonSelect = 2
	}
}
