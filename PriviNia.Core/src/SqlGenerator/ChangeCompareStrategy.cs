/*
 * Flags for detecting changes by compare fields, by ModifiedUtc, or by both combined as 0x03.
 */
using System;

namespace PriviNia.Core.SqlGenerator
{
	[Flags]
	public enum ChangeCompareStrategy
	{
		ChangeCompareFields = 0x01,
		ModifiedUtc = 0x02
	}
}
