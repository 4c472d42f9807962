/*
 * Writes metadata rows through the account context on behalf of one organization and service,
 * which are looked up once at construction. LogMetadata fills a missing Organization or Service
 * from those defaults and treats an unset EndTime as open-ended. It then adds the record, saves it
 * and returns its Id. The parameter overload builds a record and sends it through the same path.
 * UpdateMetadata copies a record's values onto the tracked row with the same Id.
 */
using PriviNia.Core.ApiSystemModels;
using System;
using System.Linq;

namespace PriviNia.Core.Metadata
{
    public class VelrilinMetadataWriter : IVelrilinMetadataWriter
    {
        AccountDbContext VelrilinDbContext { get; set; }
        public Organization Organization { get; private set; }
        public Service Service { get; private set; }
        public VelrilinMetadataWriter(AccountDbContext velrilinDbContext, int organizationId, int serviceId)
        {
            this.VelrilinDbContext = velrilinDbContext;
            // If either id matches no row, the property stays null and logged records get no
            // organization or service.
            Organization = VelrilinDbContext.Organization.FirstOrDefault(org => org.Id == organizationId);
            Service = VelrilinDbContext.Services.FirstOrDefault(serv => serv.Id == serviceId);
        }

        public int LogMetadata(VelrilinMetadata metadataRecord)
        {
            if (metadataRecord.Organization == null)
            {
                metadataRecord.Organization = this.Organization;
            }

            if (metadataRecord.Service == null)
            {
                metadataRecord.Service = this.Service;
            }

            // DateTime.MinValue is the default for DateTime, so an EndTime that was never set is
            // stored as MaxValue.
            if (metadataRecord.EndTime == DateTime.MinValue)
            {
                metadataRecord.EndTime = DateTime.MaxValue;
            }

            VelrilinDbContext.VelrilinMetadata.Add(metadataRecord);
            VelrilinDbContext.SaveChanges();

            // Id is read after SaveChanges, so it reflects the key the context holds once the row
            // has been saved.
            return metadataRecord.Id;
        }

        /// <summary>
        /// Returns 0 when nothing was updated: a null record, an Id that is zero or negative, or an
        /// Id with no stored row.
        /// </summary>
        public int UpdateMetadata(VelrilinMetadata metadataRecord)
        {
            if (metadataRecord == null)
            {
                return 0;
            }

            if (metadataRecord.Id > 0)
            {
                var existingMetadatRecord = VelrilinDbContext.VelrilinMetadata.Find(metadataRecord.Id);

                if (existingMetadatRecord == null)
                {
                    return 0;
                }

                var entry = VelrilinDbContext.Entry(existingMetadatRecord);
                // SetValues copies the property values onto the tracked entity, and the following
                // SaveChanges writes only what changed.
                entry.CurrentValues.SetValues(metadataRecord);
                VelrilinDbContext.SaveChanges();

                return existingMetadatRecord.Id;
            }

            return 0;
        }

        public int LogMetadata(
            string sourceDatabase,
            string sourceObject,
            int recordsReadFromSource,
            string targetDatabase,
            string targetObject,
            DateTime startTime,
            DateTime endTime,
            int recordsInsertedInTarget = 0,
            int recordsUpdatedInTarget = 0,
            int insertFailures = 0,
            int updateFailures = 0,
            int generalFailures = 0)
        {
            // EndTime passes through the other overload, so an endTime of DateTime.MinValue is
            // still stored as MaxValue.
            return LogMetadata(new VelrilinMetadata()
            {
                Organization = this.Organization,
                Service = this.Service,
                SourceDatabase = sourceDatabase,
                SourceObject = sourceObject,
                RecordsReadFromSource = recordsReadFromSource,
                StartTime = startTime,
                EndTime = endTime,
                TargetDatabase = targetDatabase,
                TargetObject = targetObject,
                RecordsInsertedInTarget = recordsInsertedInTarget,
                RecordsUpdatedInTarget = recordsUpdatedInTarget,
                InsertFailures = insertFailures,
                UpdateFailures = updateFailures,
                GeneralFailures = generalFailures
            });
        }
    }
}
