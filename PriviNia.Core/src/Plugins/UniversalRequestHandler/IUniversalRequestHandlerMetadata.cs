/*
 * Metadata naming a universal handler, its config schema type and its object type.
 */
using System;

namespace PriviNia.Core.Plugins.UniversalRequestHandler
{
	public interface IUniversalRequestHandlerMetadata
	{
		string UniversalHandlerName { get; }

		Type ConfigSchemaType { get; }

		Type UniversalObjectType { get; }
	}
}
