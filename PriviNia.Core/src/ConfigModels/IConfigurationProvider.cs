using System;
using System.Threading.Tasks;

namespace PriviNia.Core.ConfigModels
{
	/// <summary>
	/// Non-generic form for callers that only hold a runtime Type; the result must be cast.
	/// </summary>
	public interface IConfigurationProvider
	{
		Task<object> ProvideAsync(Type configType);

		/// <summary>
		/// Doesn't appear to be used by anything.
		/// </summary>
		Task<T> ProvideAsync<T>();
	}
}
