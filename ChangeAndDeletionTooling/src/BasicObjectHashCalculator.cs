/*
 * Computes an int hash of an object from the current values of its public properties whose types
 * count as simple, so two objects with equal simple property values hash alike. Byte arrays are
 * hashed by their contents, not by reference. The public entry point hands the object and the
 * optional exclusion list to the internal method, which does all the work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ChangeAndDeletionTooling
{
	public static class BasicObjectHashCalculator
	{

		private static bool IsSimpleType(Type type)
		{
			return
				type.IsValueType || type.IsPrimitive ||
				new[] { typeof(string), typeof(decimal), typeof(DateTime), typeof(DateTimeOffset), typeof(TimeSpan), typeof(Guid), typeof(byte[]) }
					.Contains(type) || Convert.GetTypeCode(type) != TypeCode.Object;
		}

		/// <summary>
		/// A byte array folds each byte as hash*31 ^ b, starting from 17, so {1,2} gives 527^1=526,
		/// then 16306^2=16304; null gives 0.
		/// </summary>
		private static int GetValueHash(object value)
		{
			var bytes = value as byte[];
			if (bytes == null) return value?.GetHashCode() ?? 0;
			var hash = 17;
			foreach (var b in bytes) hash = (hash * 31) ^ b;
			return hash;
		}

		public static int CalculateHashFromProperties(object obj, string[] propertiesToExclude = null)
		{
			return CalculateHashFromPropertiesInternal(obj, new List<int>(), propertiesToExclude);
		}

		private static int CalculateHashFromPropertiesInternal(object obj, IList<int> analyzedReferenceHashes,
			string[] propertiesToExclude)
		{
			if (obj == null) return 0;
			var simpleProperties = obj.GetType().GetProperties().Where(p => IsSimpleType(p.PropertyType));

			if (propertiesToExclude?.Any() == true)
			{
				simpleProperties = simpleProperties.Where(p => !propertiesToExclude.Contains(p.Name));
			}

			var properties = (simpleProperties as PropertyInfo[]) ?? simpleProperties.ToArray();
			// If no simple properties are left after exclusion, the result is 0, the same as for a
			// null object.
			if (!properties.Any()) return 0;

			var initProp = properties.First();
			var hashCode = GetValueHash(initProp.GetValue(obj));
			foreach (var prop in properties.Except(new[] { initProp }))
			{
				// Each further value is folded in as hash*397 ^ value; for value hashes 5 then 3
				// that gives 1985^3=1986.
				hashCode = (hashCode * 397) ^ GetValueHash(prop.GetValue(obj));
			}

			return hashCode;
		}
	}
}
