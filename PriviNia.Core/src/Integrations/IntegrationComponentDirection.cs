/*
 * Flags for sync direction. Bidirectional sets both bits, giving 0x03, and None is 0.
 */
using System;

namespace PriviNia.Core.Integrations
{
	[Flags]
	public enum IntegrationComponentDirection
	{
		None = 0,
		SourceToTarget = 0x01,
		TargetToSource = 0x02,
		Bidirectional = SourceToTarget | TargetToSource
	}
}
