/*
 * Gives a validator its named parameters, either as a read-only map or one at a time by name,
 * untyped or typed, along with the organization context.
 */
using System.Collections.Generic;

namespace PriviNia.Core.Rules
{
	public interface IValidationContext
	{
		IReadOnlyDictionary<string, object> Parameters { get; }

		object Parameter(string parameterName);

		T Parameter<T>(string parameterName);

		IOrganizationContext OrganizationContext { get; }
	}
}
