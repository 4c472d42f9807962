/*
 * Reads metadata rows from the account database context, filtered by organization, service and a
 * window on their creation time. GetMetadata turns the optional dates into query bounds, resolves
 * the organization and service ids to entities, and returns a deferred query built from them.
 * GetAllMetadata calls it with every default, and GetMetadataById fetches a single row by key.
 */
using PriviNia.Core.ApiSystemModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriviNia.Core.Metadata
{
    public class VelrilinMetadataReader : IVelrilinMetadataReader
    {
        AccountDbContext VelrilinDbContext { get; set; }
        public VelrilinMetadataReader(AccountDbContext velrilinDbContext)
        {
            this.VelrilinDbContext = velrilinDbContext;
        }

        public IEnumerable<VelrilinMetadata> GetMetadata(int organizationId = 0, int serviceId = 0, DateTime? filterStartDate = null, DateTime? filterEndDate = null, bool convertDatesToUtc = false)
        {
            // The bounds start fully open, so a null filter date sets no limit on that side.
            DateTime startDateForQuery = DateTime.MinValue;
            DateTime endDateForQuery = DateTime.MaxValue;



            if (filterStartDate != null)
            {
                // Local dates are converted to UTC because they are compared with CreatedUtc. When
                // convertDatesToUtc is set, Unspecified dates are converted as though they were
                // local.
                startDateForQuery = (filterStartDate.Value.Kind == DateTimeKind.Local | convertDatesToUtc)
                ? filterStartDate.Value.ToUniversalTime()
                : filterStartDate.Value;
            }

            if (filterEndDate != null)
            {
                endDateForQuery = (filterEndDate.Value.Kind == DateTimeKind.Local | convertDatesToUtc)
                                ? filterEndDate.Value.ToUniversalTime()
                                : filterEndDate.Value;
            }

            var organization = VelrilinDbContext.Organization.FirstOrDefault(org => org.Id == organizationId);
            var service = VelrilinDbContext.Services.FirstOrDefault(serv => serv.Id == serviceId);

            // A nonzero id that matches no row returns an empty result. Without this check the
            // null entity would disable that filter and return every row.
            if ((organizationId != 0 && organization == null) || (serviceId != 0 && service == null))
            {
                return Enumerable.Empty<VelrilinMetadata>();
            }

            // The query runs only when the caller enumerates it, so the context must still be
            // alive at that point. Both date bounds are inclusive.
            return VelrilinDbContext.VelrilinMetadata.Where(metadata =>
                   (organization == null || metadata.Organization == organization) &&
                   (service == null || metadata.Service == service) &&
                   metadata.CreatedUtc >= startDateForQuery &&
                   metadata.CreatedUtc <= endDateForQuery
                );
        }

        public IEnumerable<VelrilinMetadata> GetAllMetadata()
        {
            return GetMetadata();
        }

        public VelrilinMetadata GetMetadataById(int id)
        {
            return VelrilinDbContext.VelrilinMetadata.FirstOrDefault(metadata => metadata.Id == id);
        }
    }
}
