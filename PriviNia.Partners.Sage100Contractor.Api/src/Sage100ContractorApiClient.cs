/*
 * Typed front end over the XML client: it builds Sage XML requests, sends them through the shared
 * XmlClient, and turns replies into typed response wrappers. Queries deserialize each reply with
 * RXmlDeserializer for types listed in RawTypes, and with SageSerializer for all others. Posts
 * dispatch on the object's type to the matching XML call and pull the new id from the reply by
 * XPath, sometimes joining two parts. Post and put failures are rethrown as
 * ApiClientFailureException with the cause inside, while query failures propagate unwrapped. Open
 * and Dispose pass straight through to the XML client, which this class disposes.
 */
using System;
using System.Linq;
using System.Xml.XPath;
using System.Collections.Generic;
using PriviNia.Partners.Sage100Contractor.Api.Models;
using PriviNia.Partners.Sage100Contractor.Api.Logging;
using PriviNia.Partners.Sage100Contractor.Api.Models.FromXml;
using PriviNia.Partners.Sage100Contractor.Api.RXml;

namespace PriviNia.Partners.Sage100Contractor.Api
{
    public class Sage100ContractorApiClient : ISage100ContractorApiClient, IDisposable
    {
        public Sage100ContractorXmlApiClient XmlClient { get; }

        private string CompanyName { get; set; }
        private string ApiUserId { get; set; }
        private ILogger Logger { get; set; }

        /// <summary>
        /// These types are deserialized by RXmlDeserializer from the first element under
        /// MBXMLMsgsRs, instead of by SageSerializer from the whole reply.
        /// </summary>
        private HashSet<Type> RawTypes { get; set; } = new HashSet<Type> {typeof(ARInvoice), typeof(ARInvoiceLine)};

        /// <summary>
        /// Company name and user id are copied once from the XML client and added to every query
        /// request; when no logger is given, a no-op one is used.
        /// </summary>
        public Sage100ContractorApiClient(Sage100ContractorXmlApiClient xmlClient, ILogger logger = null)
        {
            XmlClient = xmlClient;
            CompanyName = XmlClient.SanitizedCompanyName;
            ApiUserId = XmlClient.ApiUserId;
            Logger = logger ?? new NoopLogger();
        }

        public void Open()
        {
            XmlClient.Open();
        }

        public void Dispose()
        {
            XmlClient.Dispose();
        }

        /// <summary>
        /// Sends one query per object ref the XML client reports for the type, one after another;
        /// the first failing request or deserialization throws, and the results gathered so far are
        /// lost.
        /// </summary>
        public IEnumerable<ApiQueryResponse<TSageType>> GetAll<TSageType>() where TSageType : IApiQryRq
        {
            var qryRequests = Sage100ContractorXmlApiClient.GetQryRequests<TSageType>(XmlClient.GetObjectRefs<TSageType>(), CompanyName, ApiUserId);

            var results = new List<ApiQueryResponse<TSageType>>();

            foreach (var qryRqXmlElement in qryRequests)
            {
                try
                {
                    var xmlResponse = XmlClient.MakeRequest(qryRqXmlElement);
                    TSageType sageObject;
                    if (RawTypes.Contains(typeof(TSageType)))
                    {
                        sageObject = RXmlDeserializer.DeserializeRaw<TSageType>(xmlResponse.Response.XPathSelectElement("//MBXMLMsgsRs/*"));
                    }
                    else
                    {
                        sageObject = SageSerializer.Deserialize<TSageType>(xmlResponse.Response);
                    }

                    var apiQueryResponse = new ApiQueryResponse<TSageType>(xmlResponse)
                    {
                        SageObject = sageObject
                    };

                    results.Add(apiQueryResponse);
                }
                catch (Exception e)
                {
                    throw;
                }
            }

            return results;
        }

        /// <summary>
        /// Fetches one object by id in a single request; errors are not wrapped, unlike in the post
        /// and put methods.
        /// </summary>
        public ApiQueryResponse<TSageType> GetSingle<TSageType>(int objectId) where TSageType : IApiQryRq
        {
            // Query XML API by objectId
            var qryRqXmlElement = Sage100ContractorXmlApiClient.GetByObjectId<TSageType>(objectId, CompanyName,
                ApiUserId);

            var xmlResponse = XmlClient.MakeRequest(qryRqXmlElement);

            TSageType sageObject;
            if (RawTypes.Contains(typeof(TSageType)))
            {
                sageObject = RXmlDeserializer.DeserializeRaw<TSageType>(xmlResponse.Response.XPathSelectElement("//MBXMLMsgsRs/*"));
            }
            else
            {
                sageObject = SageSerializer.Deserialize<TSageType>(xmlResponse.Response);
            }

            // Wrap the SageObject in result, while including the information from the XML query (success, published date, etc)
            return new ApiQueryResponse<TSageType>(xmlResponse)
            {
                SageObject = sageObject
            };
        }

        
		/// <summary>
		/// This function post A/R invoice to sage and retrieves the sage response.
		/// </summary>
		/// <param name="arInvoice"></param>
		/// <returns></returns>
        public ApiPostSingleResponse<ARInvoice> Post(Models.ToXml.ARInvoice arInvoice)
        {
            // Posts the invoice, then reads it back by the new ObjectID so the returned object
            // holds what Sage stored rather than what was sent.
            try
            {
                var xmlResponse = XmlClient.PostSingle(arInvoice);

                var id = xmlResponse.Response.XPathSelectElement("//ObjectRef/ObjectID")?.Value;

                var postedArInvoiceDetail = XmlClient.GetArInvoice(id);

                var response = postedArInvoiceDetail.Response.XPathSelectElement("//MBXMLMsgsRs/*");

                // If the read-back reply has no element under MBXMLMsgsRs, an empty invoice is
                // returned instead of null.
                ARInvoice sageObject = null;
                if (response != null)
                {
                    sageObject = RXmlDeserializer.DeserializeRaw<ARInvoice>(response);
                }
                else
                {
                    sageObject = new ARInvoice();
                }

                return new ApiPostSingleResponse<ARInvoice>(xmlResponse, sageObject, id);
            }
            catch (Exception e)
            {
                throw new ApiClientFailureException("Exception thrown while trying to post object of type AR Invoice.", e);
            }
        }

        /// <summary>
        /// PutDailyPayroll
        /// informational description: this function assumes that daily payroll is simple.
        /// meaning that there is no need for multiple work details per payroll.
        /// </summary>
        public ApiPutSingleResponse<Models.ToXml.DailyPayroll> PutDailyPayroll(Models.ToXml.DailyPayroll dailyPayroll)
        {
            // Overload resolution picks the non-generic Post(DailyPayroll), so an add request is
            // sent; the reply and object are rewrapped as a put result, and the combined id is
            // dropped.
            var response = this.Post(dailyPayroll);

            return new ApiPutSingleResponse<Models.ToXml.DailyPayroll>(response.XmlResponse, response.ResponseObject);
        }

        public ApiPostSingleResponse<Models.ToXml.DailyPayroll> Post(Models.ToXml.DailyPayroll dailyPayroll)
        {
            // The id is WorkDate, a hyphen, then LineID: WorkDate W and LineID 3 give "W-3".
            return this.Post(dailyPayroll, "//LineID", "//WorkDate", idSeperator: "-");
        }

        /// <summary>
        /// Posts each object in turn; if one fails, the exception stops the loop and the earlier
        /// objects stay posted.
        /// </summary>
        public IEnumerable<ApiPostSingleResponse<TSageType>> Post<TSageType>(IEnumerable<TSageType> sageObjects)
            where TSageType : class, IApiAddRq
        {
            var responses = new List<ApiPostSingleResponse<TSageType>>();
            foreach (var sageObject in sageObjects)
            {
                responses.Add(Post(sageObject));
            }
            return responses;
        }
        public ApiPostSingleResponse<TSageType> Post<TSageType>(TSageType sageObject)
            where TSageType : class, IApiAddRq
        {
            // Uses the standard ObjectRef/ObjectID path with no second id part.
            return Post(sageObject, "//ObjectRef/ObjectID", null, null);
        }
        public ApiPostSingleResponse<TSageType> Post<TSageType>(TSageType sageObject, string idXPath, string idXPath2 = null, string idSeperator = null) where TSageType : class, IApiAddRq
        {
            var xmlResponse = new XmlResponse();
            try
            {
                // Daily payrolls and cost codes have their own XML calls; every other type goes
                // through the generic PostSingle.
                switch (sageObject)
                {
                    case Models.ToXml.DailyPayroll payroll:
                        xmlResponse = XmlClient.PostSingleDailyPayroll(payroll);
                        break;
                    case Models.CostCode costCode:
                        xmlResponse = XmlClient.PostSingleCostCode(costCode);
                        break;
                    default:
                        xmlResponse = XmlClient.PostSingle(sageObject);
                        break;
                }
                // A missing id element gives null here, so the response's NewId later retries the
                // ObjectRef/ObjectID lookup if the reply succeeded.
                var id = xmlResponse.Response.XPathSelectElement(idXPath)?.Value;

                if (idXPath2 == null)
                {
                    return new ApiPostSingleResponse<TSageType>(xmlResponse, sageObject, id);
                }

                // String concatenation turns a missing part into empty text, so a missing WorkDate
                // with LineID 3 yields "-3".
                var idPart2 = xmlResponse.Response.XPathSelectElement(idXPath2)?.Value;
                var combinedId = idPart2 + idSeperator + id;

                return new ApiPostSingleResponse<TSageType>(xmlResponse, sageObject, combinedId);

            }
            catch (Exception e)
            {
                throw new ApiClientFailureException("Exception thrown while trying to post object of type " + typeof(TSageType).Name, e);

            }
        }

        /// <summary>
        /// Updates the record with the given id; the reply is wrapped together with the sent
        /// object, and any failure is rethrown as ApiClientFailureException naming the type.
        /// </summary>
        public ApiPutSingleResponse<TSageType> Put<TSageType>(TSageType sageObject, int id) where TSageType : class, IApiModRq
        {
            var xmlResponse = new XmlResponse();

            try
            {
                xmlResponse = XmlClient.PutSingle(sageObject, id);
                return new ApiPutSingleResponse<TSageType>(xmlResponse, sageObject);
            }
            catch (Exception e)
            {
                throw new ApiClientFailureException("Exception thrown while trying to put object of type " + typeof(TSageType).Name, e);

            }
        }

        private class XmlPair
        {
            public string XPath { get; set; }
            public string ObjectName { get; set; }
        }
    }
}
