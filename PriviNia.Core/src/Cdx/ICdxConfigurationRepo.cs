/*
 * Defines the storage and lookup contract for linking a subscriber's project in an originating
 * system to a project in a connecting system. By its signatures, a request is started and returns
 * a Guid. The methods taking a requestId then attach OAuth or ConstructEx credentials, read config
 * info or selectable projects, and link the projects with a JSON configuration. Links are then
 * read by subscriber, originating project, child organization or id, and are modified, updated or
 * deleted through the link's own id.
 */
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriviNia.Core.Cdx
{
	public interface ICdxConfigurationRepo
	{
		Task<Guid> InitiateRequestAsync(Guid cdxSubscriberGuid, Guid originatingSystemGuid, Guid connectingSystemGuid, string originatingSystemProjectId);

		Task<string> AddOAuthCredentialsToInitiationObjectAsync(Guid requestId, ProcoreOAuthStuff oauthStuff);

		Task<string> AddConstructExCredentialsToInitiationObjectAsync(Guid requestId, ConstructExCredentials credentials);

		[Obsolete("Use GetConfigScreenInfoAsync")]
		Task<string> GetBallInCourt(Guid requestId, ProcoreProjectInfo procoreProjectInfo);

		/// <summary>
		/// Both overloads return the config info paired with a string. This one looks it up from a
		/// request and project info; the next one uses an existing link id.
		/// </summary>
		Task<(CdxConfigInfo, string)> GetCdxConfigInfoAsync(Guid requestId, ProcoreProjectInfo procoreProjectInfo);

		Task<(CdxConfigInfo, string)> GetCdxConfigInfoAsync(Guid cdxLinkId);

		Task<LinkProjectResult> LinkProjectsAsync(Guid requestId, ProcoreProjectInfo procoreProjectInfo, JObject configuration);

		Task<IEnumerable<CdxProjectLink>> GetLinkedProjectsAsync(Guid cdxSubscriberGuid);

		Task<IEnumerable<CdxProjectLink>> GetLinkedProjectsAsync(string originatingSystemProjectId, Guid cdxSubscriberGuid);

		Task<IEnumerable<CdxProjectLink>> GetLinkedProjectsByChildOrganizationIdAsync(int childOrganizationId);

		Task<CdxProjectLink> GetLinkedProjectAsync(Guid id);

		Task DeleteProjectLinkAsync(Guid projectLinkId);

		Task<SystemInterfaceDataObjectPointer> GetProjectDataObjectPointerForSystemAsync(Guid systemKey);

		Task<ModifyLinkProjectResult> ModifyLinkProjectAsync(Guid linkProjectId, JObject configuration);

		Task<CdxProjectLink> UpdateCdxProjectLinkAsync(Guid id, CdxProjectLink projectLink);

		Task<SelectProjectCdxResponse> GetProjectsToSelectAsync(Guid requestId);

		Task<IEnumerable<SubmittalResponseStatus>> GetSubmittalResponseStatusesForMapping(Guid cdxLinkId);

		Task<JObject> GetSubmittalLists(string projectId, int organizationId);

		Task<JObject> GetRfiLists(string projectId, int organizationId);
	}
}
