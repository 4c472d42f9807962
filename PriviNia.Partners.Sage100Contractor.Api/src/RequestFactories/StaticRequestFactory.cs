using System;
using System.Xml.Linq;

namespace PriviNia.Partners.Sage100Contractor.Api.RequestFactories
{
    /// <summary>
    /// Builds the MBXML query requests. The company name is put in as given, so callers pass the
    /// already escaped SanitizedCompanyName; object names and ids are escaped here.
    /// </summary>
    public static class StaticRequestFactory
    {
        public static XElement ObjectIdsRequest(Type sageType, string companyName, string apiUserId)
        {
            return ObjectIdsRequest(sageType.Name, companyName, apiUserId);
        }

        /// <summary>Selects the ObjectID column of every row of the object's table.</summary>
        public static XElement ObjectIdsRequest(string objectName, string companyName, string apiUserId)
        {
            return Message(companyName, apiUserId,
                $@"<SQLRunRq requestID=""1""><SQL>SELECT ObjectID FROM {Sage100ContractorXmlApiClient.XmlEscape(objectName)}</SQL></SQLRunRq>");
        }

        /// <summary>A query request for one object by its ObjectID, e.g. JobQryRq for "Job".</summary>
        public static XElement GenerateQryRq(string objectId, string objectName, string companyName, string apiUserId)
        {
            return Message(companyName, apiUserId,
                $@"<{objectName}QryRq requestID=""1""><ObjectRef><ObjectID>{Sage100ContractorXmlApiClient.XmlEscape(objectId)}</ObjectID></ObjectRef></{objectName}QryRq>");
        }

        public static XElement GenerateQryRequest<TSageType>(string objectId, string companyName, string apiUserId)
        {
            return GenerateQryRq(objectId, typeof(TSageType).Name, companyName, apiUserId);
        }

        public static XElement GenerateQryRequest(string objectName, string objectId, string companyName, string apiUserId)
        {
            return GenerateQryRq(objectId, objectName, companyName, apiUserId);
        }

        private static XElement Message(string companyName, string apiUserId, string messageXml)
        {
            return XElement.Parse($@"
                <api:MBXML xmlns:api=""http://sage100contractor.com/api"">
                   <MBXMLSessionRq>
                      <Company>{companyName}</Company>
                      <User>{apiUserId}</User>
                   </MBXMLSessionRq>
                   <MBXMLMsgsRq messageSetID=""1"" onError=""continueOnError"">
                      {messageXml}
                   </MBXMLMsgsRq>
                </api:MBXML>");
        }
    }
}
