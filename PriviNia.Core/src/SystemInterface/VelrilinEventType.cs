/*
 * Combinable flags for event kinds; for example, Created | Updated is 0x03.
 */
using System;

namespace PriviNia.Core.SystemInterface
{
	[Flags]
	public enum VelrilinEventType
	{
		Created = 0x01,
		Updated = 0x02,
		Deleted = 0x04
	}
}
