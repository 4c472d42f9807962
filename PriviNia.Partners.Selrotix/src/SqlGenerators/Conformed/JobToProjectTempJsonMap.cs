/*
 * Copies three insurance text fields from Selrotix jobs into the InsuranceNotes of matching
 * conformed projects as a JSON string. It loads the organization's jobs that have at least one of
 * those fields set, matches each job to a project by organization and OriginalSourceObjectId, and
 * returns the edited projects. Nothing here calls SaveChanges, so persisting the edits through the
 * same conformed context is up to the caller.
 */
#region

using PriviNia.Core;
using Newtonsoft.Json;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Selrotix.Models;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

#endregion

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class JobToProjectTempJsonMap
    {
        public JobToProjectTempJsonMap(int organizationId, AccountDbContext conformedContext,
        ViewpointContext sdbContext)
        {
            _organizationId = organizationId;
            _conformedContext = conformedContext;
            _sdbContext = sdbContext;
        }



       public async Task<List<Project>> InsuranceNotesToJson()
        {
            var materialProgressEntryJob = await _sdbContext.Set<Models.Job>()
                .Where(a => a.OrganizationId == _organizationId && (a.InsuranceAdditionalInsuredNames !=null || a.InsuranceCertificateHolder !=null || a.InsuranceWaiverOfSubgrogationNames!=null))
                .ToListAsync();


            var projectList = new List<Project>();

            foreach (var job in materialProgressEntryJob)
            {
                // This issues one query per job, matched on the source id within this
                // organization.
                var project = await _conformedContext.Set<Project>()
                    .Where(a => a.Organization_Id == _organizationId && a.OriginalSourceObjectId == job.ServiceDbId)
                    .FirstOrDefaultAsync();
                // A job with no conformed project is skipped rather than treated as an error, so
                // the result can hold fewer projects than jobs loaded.
                if (project == null)
                {
                    continue;
                }
                var notes = new InsuranceNotes()
                {

                    AdditionalInsured = job.InsuranceAdditionalInsuredNames,
                    CertificateHolder = job.InsuranceCertificateHolder,
                    WaiverOfSubgrogationNames = job.InsuranceWaiverOfSubgrogationNames
                };
                // Json.NET's default settings keep null properties, so a job with only a
                // certificate holder gives
                // {"AdditionalInsured":null,"CertificateHolder":"X","WaiverOfSubgrogationNames":null}.
                project.InsuranceNotes = JsonConvert.SerializeObject(notes);
                projectList.Add(project);
            }

            return projectList;
        }

        private readonly int _organizationId;
        private readonly AccountDbContext _conformedContext;

        private readonly ViewpointContext _sdbContext;

        /// <summary>
        /// This private type exists only to be serialized, and its property names become the JSON
        /// keys.
        /// </summary>
        private class InsuranceNotes
        {
            public string AdditionalInsured { get; set; }

            public string CertificateHolder { get; set; }

            public string WaiverOfSubgrogationNames { get; set; }
        }
    }
}
