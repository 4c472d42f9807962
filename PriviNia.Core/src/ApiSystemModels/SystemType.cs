/*
 * Groups System entities under a named type through the Systems list.
 */
using System.Collections.Generic;

namespace PriviNia.Core.ApiSystemModels
{
	public class SystemType
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public List<System> Systems { get; set; } 
	}
}
