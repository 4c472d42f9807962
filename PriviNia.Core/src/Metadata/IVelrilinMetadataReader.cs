/*
 * Reads VelrilinMetadata records by id or all at once. It can also filter them by organization,
 * service and nullable start and end dates, with a flag to convert dates to UTC.
 */
using PriviNia.Core.ApiSystemModels;
using System;
using System.Collections.Generic;

namespace PriviNia.Core.Metadata
{
	public interface IVelrilinMetadataReader
	{
		IEnumerable<VelrilinMetadata> GetMetadata(int organizationId, int serviceId, DateTime? startDate, DateTime? endDate, bool convertDatesToUtc);

		VelrilinMetadata GetMetadataById(int id);

		IEnumerable<VelrilinMetadata> GetAllMetadata();
	}
}
