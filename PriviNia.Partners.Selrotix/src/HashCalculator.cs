/*
 * Builds order-dependent int hashes by folding values with multiply-by-397 then XOR. One method
 * works on an object's simple-typed properties and the other on a JSON token's properties.
 */
using System;
using System.Linq;
using System.Reflection;
using PriviNia.Core.Extensions;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using Newtonsoft.Json.Linq;
using PriviNia.Core;

namespace PriviNia.Partners.Selrotix
{
	internal static class HashCalculator
	{
		public static int CalculateHashFromProperties(object obj)
		{
			if(obj == null)
				return 0;

			Type t = obj.GetType();

			// Get a list of the base property names so they can be excluded (to not affect hash)
			var viewpointRecordBaseProps = typeof(ViewpointRecordBase).GetProperties().Select(p => p.Name).ToArray();

			var props = t.GetProperties().Where(p => p.PropertyType.IsSimpleType() && !viewpointRecordBaseProps.Contains(p.Name)).ToArray();
			if(props.Length == 0)
				return 0;

			var firstProp = props.First();
			var firstPropValue = firstProp.GetValue(obj);

			// The first value seeds the hash. A null value counts as 0.
			int hash = (firstPropValue != null) ? firstPropValue.GetHashCode() : 0;

			foreach (PropertyInfo prop in props.Except(new []{firstProp}))
			{
				var propValue = prop.GetValue(obj);

				unchecked
				{
					// Overflow wraps around inside unchecked. For example, values hashing to 1
					// then 2 give 1*397 ^ 2 = 399.
					hash = (hash * 397) ^ ((propValue != null) ? propValue.GetHashCode() : 0);
				}
			}

			return hash;
		}

		public static int CalculateHashFromJson(JToken objJsonToken)
		{
			// Only JProperty children count. A token with none hashes to 0.
			var tokens = objJsonToken.OfType<JProperty>().ToArray();

			if (tokens.Length == 0)
				return 0;

			// Starting from 0 gives the same result as seeding from the first value, because 0*397
			// ^ h equals h.
			int hash = 0;

			foreach (JProperty token in tokens)
			{
				var propValue = token.Value;

				unchecked
				{
					hash = (hash * 397) ^ ((propValue != null) ? propValue.GetHashCode() : 0);
				}
			}

			return hash;
		}
	}
}
