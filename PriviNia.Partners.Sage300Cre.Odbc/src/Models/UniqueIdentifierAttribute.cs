/*
 * Marks a property as part of a record key. Only properties may carry it, and CanBeNull and Order
 * default to false and 0.
 */
using System;

namespace PriviNia.Partners.Sage300Cre.Odbc.Models
{
	[AttributeUsage(AttributeTargets.Property)]
	public class UniqueIdentifierAttribute : Attribute
	{
		public bool CanBeNull { get; set; }
		public int Order { get; set; }
	}
}
