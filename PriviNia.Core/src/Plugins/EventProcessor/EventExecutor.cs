/*
 * Flags naming which hosts run an event. Both values include bit 0x0002, so they overlap.
 */
using System;

namespace PriviNia.Core.Plugins.EventProcessor
{
	[Flags]
	public enum EventExecutor
	{
		CloudService = 0x0001 | 0x0002 | 0x0004 | 0x0010,
		ConnectorService = 0x0002 | 0x0008 | 0x0020
	}
}
