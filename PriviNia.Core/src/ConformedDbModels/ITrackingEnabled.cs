/*
 * Gives an object a settable list of Tracking entries.
 */
using System.Collections.Generic;

namespace PriviNia.Core.ConformedDbModels
{
	public interface ITrackingEnabled
	{
		IList<Tracking> Trackings { get; set; }
	}
}
