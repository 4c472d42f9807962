/*
 * Guard helpers that throw when a value is null or a string is null or empty, for one-line
 * argument checks.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.Api.Contracts
{
	internal class Ensure
	{
		/// <summary>
		/// Throws the supplied exception object itself when obj is null; for a non-nullable value
		/// type it never throws.
		/// </summary>
		public static void IsNotNull<T, TException>(T obj, TException ex)
			where TException : Exception
		{
			if (obj == null)
			{
				throw ex;
			}
		}
		public static void ArgIsNotNull<TParamType>(TParamType paramObj, string paramName, Type buildingType)
		{
			if (paramObj == null)
			{
				throw new ArgumentNullException($"The {paramName} cannot be null when constructing an instance of {buildingType.Name}");
			}
		}
		public static void ArgIsNotEmptyOrNull(string s, string paramName, Type buildingType)
		{
			if (string.IsNullOrEmpty(s))
			{
				throw new ArgumentNullException($"The {paramName} cannot be null when constructing an instance of {buildingType.Name}");
			}
		}
	}
}
