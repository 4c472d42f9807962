/*
 * Extends IConformed with read-only values: the client object id, the organization id, and the ids
 * of the original and the modifying source service and object.
 */
namespace PriviNia.Core.ConformedDbModels
{
	public interface IConformedObject : IConformed
	{
		string OriginalClientObjectId { get; }

		int OriginalSourceServiceId { get; }

		int OriginalSourceObjectId { get; }

		int ModifiedSourceServiceId { get; }

		int ModifiedSourceObjectId { get; }

		int OrganizationId { get; }
	}
}
