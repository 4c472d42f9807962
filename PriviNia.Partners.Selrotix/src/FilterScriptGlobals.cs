/*
 * Wraps a sequence of objects as the globals a filter script reads.
 */
using System.Collections.Generic;

namespace PriviNia.Partners.Selrotix
{
	public class FilterScriptGlobals<T>
	{
		public IEnumerable<T> Objects { get; set; }

		public FilterScriptGlobals(IEnumerable<T> objects)
		{
			Objects = objects;
		}
	}
}
