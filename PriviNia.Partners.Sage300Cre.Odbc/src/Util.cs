/*
 * Reads the linker timestamp from an assembly file's PE header and returns it as time in a chosen
 * time zone.
 */
using System;
using System.IO;
using System.Reflection;

namespace PriviNia.Partners.Sage300Cre.Odbc
{
	public static class Util
	{
		public static DateTime CompileDate() => GetLinkerTime(Assembly.GetExecutingAssembly());

		/// <summary>
		/// Reads the first 2048 bytes of the file. The int at byte 60 gives the PE header offset,
		/// and the int 8 bytes past that holds seconds since 1970 UTC. A null target converts to
		/// local time.
		/// </summary>
		public static DateTime GetLinkerTime(this Assembly assembly, TimeZoneInfo target = null)
		{
			var filePath = assembly.Location;
			const int c_PeHeaderOffset = 60;
			const int c_LinkageTimestampOffset = 8;

			var buffer = new byte[2048];

			using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
				stream.Read(buffer, 0, 2048);

			var offset = BitConverter.ToInt32(buffer, c_PeHeaderOffset);
			var linkerTimestamp = BitConverter.ToInt32(buffer, offset + c_LinkageTimestampOffset);

			var unixEpoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
			var linkTimeUtc = unixEpoch.AddSeconds(linkerTimestamp);
			var tz = target ?? TimeZoneInfo.Local;
			return TimeZoneInfo.ConvertTimeFromUtc(linkTimeUtc, tz);
		}

	}
}
