/*
 * Metadata naming a service runner and its config and system schema types.
 */
using System;

namespace PriviNia.Core.Plugins.ServiceRunner
{
	public interface IServiceRunnerMetadata
	{
		string ServiceName { get; }

		Type ConfigSchemaType { get; }

		Type SystemSchemaType { get; }
	}
}
