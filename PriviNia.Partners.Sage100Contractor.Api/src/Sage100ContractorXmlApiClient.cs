using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PriviNia.Partners.Sage100Contractor.Api.Logging;
using PriviNia.Partners.Sage100Contractor.Api.Models;
using PriviNia.Partners.Sage100Contractor.Api.RequestFactories;
using PriviNia.Partners.Sage100Contractor.Api.RXml;
using System.Xml;
using System.Xml.XPath;
using System.Reflection;
using PriviNia.Partners.Sage100Contractor.Api.Models.ToXml;

namespace PriviNia.Partners.Sage100Contractor.Api
{
    /// <summary>
    /// Wrapper around the Sage 100 Contractor Xml api.
    ///
    /// This API provides a lot of helper methods around making Sage 100 XML API calls to
    /// help integration specific requests.
    ///
    /// This is considered an alpha version and the API is subject to change.
    ///
    /// It also provides a lot of extension methods in the Models/Helpers directory to help reflect
    /// data to and from xml calls.
    ///
    /// It also relies on Expression API to magically convert attributes to child nodes
    /// (Since schema definitions are restricted from ever having attributes...)
    /// </summary>
    public class Sage100ContractorXmlApiClient : IDisposable
    {
        /// <summary>
        /// Make a new Sage100ContractorXmlApiClient. The client will create and manage the XmlMessagingKernel
        /// </summary>
        /// <param name="dataSource">The data source (database or company) that this connection will operate in.</param>
        /// <param name="userid">The user Id (e.g. "01") that this connection will operate as</param>
        /// <param name="password">The encryption password for the xml api</param>
        /// <param name="companyName">The company name that this Xml api will operate under</param>
        /// <param name="logger">An optional logger</param>
        public Sage100ContractorXmlApiClient(string dataSource, string userid, string password, string companyName, ILogger logger = null)
        {
            // Password and data source are kept only for the kernel this constructor creates, and
            // this client owns that kernel.
            ApiUserId = userid;
            Password = password;
            DataSource = dataSource;
            SanitizedCompanyName = XmlEscape(companyName);
            Logger = logger ?? new NoopLogger();
            XmlMessagingKernel = new XmlMessagingKernel(dataSource, password, Logger);
            OwnsKernel = true;
        }

        /// <summary>
        /// Make a new Sage100ContractorXmlApiClient using a prebuilt messaging kernel.
        /// Note that the client is not responsible for the lifecycle of the passed in kernel,
        /// it will not Open() or Dispose() it.
        /// </summary>
        /// <param name="xmlMessagingKernel">A Messaging Kernel</param>
        /// <param name="userid">The user Id (e.g. "01") that this connection will operate as</param>
        /// <param name="companyName">The company name that this Xml api will operate under</param>
        /// <param name="logger">An optional logger</param>
        public Sage100ContractorXmlApiClient(IXmlMessagingKernel xmlMessagingKernel, string userid, string companyName, ILogger logger = null)
        {
            // DataSource and Password stay unset here, because the caller built the kernel and
            // holds its connection details.
            ApiUserId = userid;
            SanitizedCompanyName = XmlEscape(companyName);
            Logger = logger ?? new NoopLogger();
            XmlMessagingKernel = xmlMessagingKernel;
        }

        public bool ClientOpen { get; private set; }
        private string DataSource { get; set; }
        public string ApiUserId { get; set; }
        private string Password { get; set; }
        public string SanitizedCompanyName { get; set; }
        private IXmlMessagingKernel XmlMessagingKernel { get; set; }
        private ILogger Logger { get; set; }
        private bool OwnsKernel { get; set; }

        /// <summary>
        /// Wraps the innerException in a generic Exception with the input and output that caused the error.
        /// </summary>
        /// <param name="callerName">The name of the method that called this method.</param>
        /// <param name="input">The xml Input.</param>
        /// <param name="output">The Xml that is causing the error.</param>
        /// <param name="innerException">The Exception caught that needs to be rethrown by this method.</param>
        /// <returns></returns>
        public Exception GetFailureException(string callerName, string input, string output, Exception innerException = null)
        {
            // The request and response are both embedded in the message so that a failed call can
            // be diagnosed from the exception alone. The original exception, when given, is kept
            // as the inner exception.
            string message = "\r\nError response in Sage100ContractorXmlApiClient when calling " + callerName + "\r\nXml Request:\r\n" + input + "\r\n\r\nXml Response\r\n" + output + "\r\n";
            return new Exception(message, innerException);
        }

        /// <summary>
        /// Replaces invalid xml surrounding a string with escaped versions.
        /// </summary>
        /// <param name="unescaped">A string to be escaped</param>
        /// <returns>An escaped string.</returns>
        public static string XmlEscape(string unescaped)
        {
            //Technically requires .net 3.5+
            XmlDocument doc = new XmlDocument();
            // The element name is only a carrier. Setting InnerText and reading InnerXml back
            // returns the text with XML markup characters escaped, so "A & B" becomes "A &amp; B",
            // ready to splice into the request templates below.
            XmlElement node = doc.CreateElement("root");
            node.InnerText = unescaped;
            return node.InnerXml;
        }

        private void ConfirmClientOpen(string methodName)
        {
            // Every request path checks this first. Calling before Open(), or after Dispose(),
            // throws instead of reaching the kernel.
            if (!ClientOpen)
            {
                throw new InvalidOperationException("The Sage100ContractorXmlApiClient is not open. It must be open to call " + methodName);
            }
        }

        /// <summary>
        /// Pass in a type name (that matches what is expected as a table, view, or query name in Sage Xml Api.
        /// (e.g. typeof(ApICCostCode) or typeof(JobGL))
        ///
        /// This API expects to return all object ids to us in the response.
        ///
        /// Returns an array of object refs.
        /// </summary>
        /// <returns>An array of object ids</returns>
        public IEnumerable<string> GetObjectRefs<T>()
        {
            ConfirmClientOpen("GetObjectRefs");
            var request = StaticRequestFactory.ObjectIdsRequest(typeof(T), SanitizedCompanyName, ApiUserId);
            return ParseIdsFromResponse(MakeRequest(request).Response);
        }

        public IEnumerable<String> GetObjectRefs(string objectName)
        {
            ConfirmClientOpen("GetObjectRefs");
            var request = StaticRequestFactory.ObjectIdsRequest(objectName, SanitizedCompanyName, ApiUserId);
            return ParseIdsFromResponse(MakeRequest(request).Response);
        }

        public XmlResponse MakeRequest(XElement requestXml)
        {
            ConfirmClientOpen("MakeRequest");
            var response = XmlMessagingKernel.SendMessage(requestXml);
            var xmlResponse = new XmlResponse
            {
                Request = requestXml,
                Response = response
            };
            return xmlResponse;
        }


        /// <summary>
        /// Helper Function to parse object ids from an xml response that contains attributes "ObjectID".
        /// </summary>
        /// <param name="response">The response that includes rows of ObjectID.</param>
        /// <returns>Enumerable xml response elements with an object id in the "ObjectID" attribute.</returns>
        public static IEnumerable<string> ParseIdsFromResponse(XElement response)
        {
            // The namespace is stripped first so that the unqualified "//row" path matches. A row
            // without an ObjectID attribute contributes nothing, and a response with no rows gives
            // an empty list.
            return response.StripNamespace().XPathSelectElements("//row")
                    .ToList().Attributes("ObjectID")
                    .ToList().Select(id => id.Value).ToList();
        }

        public int GetNextIdFor(ARInvoice invoice)
        {
            return GetNextARInvoiceNumber();
        }

        public int GetNextIdFor<TSageType>(TSageType modelWithObjectId)
        {
            // The runtime type name is used, not TSageType, so a derived instance queries the
            // table named after its own class.
            return GetNextId(modelWithObjectId.GetType().Name);
        }
        public int GetNextId(string objectName)
        {
            return GetNextNumber(objectName, "ObjectID");
        }
        public int GetNextARInvoiceNumber()
        {
            // AR invoices are numbered by InvoiceNumber rather than ObjectID, so their next value
            // comes from that column.
            return GetNextNumber("ARInvoice", "InvoiceNumber");
        }

        public IEnumerable<T> QuerySqlApi<T>() where T : new()
        {
            ConfirmClientOpen("QuerySqlApi");
            string xml = $@"
                <api:MBXML xmlns:api=""http://sage100contractor.com/api"">
                   <MBXMLSessionRq>
                      <Company>{SanitizedCompanyName}</Company>
                      <User>{ApiUserId}</User>
                   </MBXMLSessionRq>
                   <MBXMLMsgsRq messageSetID=""1"" onError=""continueOnError"">
                      <SQLRunRq requestID=""1"">
                         <SQL>SELECT * FROM {XmlEscape(typeof(T).Name)}</SQL>
                      </SQLRunRq>
                   </MBXMLMsgsRq>
                </api:MBXML>
            ";
            var response = MakeRequest(XElement.Parse(xml)).Response;
            IEnumerable<T> objectIds;
            // "0" is the only status treated as success. A null status, meaning no statusCode
            // anywhere in the response, also lands in the error branch.
            if (GetResponseCode(response) == "0")
            {
                try
                {
                    // Each row's attributes are mapped onto a new T, so T's property names must
                    // match the column names returned by SELECT *.
                    objectIds = response.StripNamespace().Descendants("row").ToArray().Select(d => RXmlDeserializer.DeserializeFromAttributes<T>(d)).ToArray();
                }
                catch (Exception e)
                {
                    throw GetFailureException("GetNextId", xml, response.ToString(), e);
                }
            }
            else
            {
                Logger.Error(response.ToString());
                throw new Exception(response.ToString());
            }
            return objectIds;
        }

        public int GetNextNumber(string objectName, string numberColumn)
        {
            ConfirmClientOpen("GetNextId");
            string xml = $@"
                <api:MBXML xmlns:api=""http://sage100contractor.com/api"">
                   <MBXMLSessionRq>
                      <Company>{SanitizedCompanyName}</Company>
                      <User>{ApiUserId}</User>
                   </MBXMLSessionRq>
                   <MBXMLMsgsRq messageSetID=""1"" onError=""continueOnError"">
                      <SQLRunRq requestID=""1"">
                         <SQL>SELECT {numberColumn} FROM {XmlEscape(objectName)}</SQL>
                      </SQLRunRq>
                   </MBXMLMsgsRq>
                </api:MBXML>
            ";
            var response = MakeRequest(XElement.Parse(xml)).Response;
            int objectIds;
            // Only a zero status is parsed. Any other code is logged and raised with the raw
            // response as the message.
            if (GetResponseCode(response) == "0")
            {
                try
                {
                    // The next number is the current maximum plus one. For example, rows 3, 7 and
                    // 12 give 13. An empty table gives 1, and a non-integer or missing
                    // value makes the parse fail. That case is rethrown as the failure exception
                    // carrying the request and response.
                    objectIds = response.StripNamespace().Descendants("row").Select(d => int.Parse(d.Attribute(numberColumn).Value)).DefaultIfEmpty(0).Max() + 1;
                }
                catch (Exception e)
                {
                    throw GetFailureException("GetNextId", xml, response.ToString(), e);
                }
            }
            else
            {
                Logger.Error(response.ToString());
                throw new Exception(response.ToString());
            }
            return objectIds;
        }

        /* Helper function to find the next unique name starting with the model */
        public string CheckPostShortName<TSageType>(TSageType modelWithShortName)
        {
            return CheckForUniqueName(modelWithShortName, "ShortName");
        }

        /* Helper function to find the next unique name starting with the model */
        public string CheckPostName<TSageType>(TSageType modelWithName)
        {
            return CheckForUniqueName(modelWithName, "Name");
        }

        /* Helper function to find the next unique name with a caller-specified field and starting with the model */
        public string CheckForUniqueName<TSageType>(TSageType model, string nameColumn)
        {
            // The caller name in the error message follows the column, so any column other than
            // ShortName is reported as CheckPostName.
            ConfirmClientOpen(nameColumn == "ShortName" ? "CheckPostShortName" : "CheckPostName");
            var modelName = model.GetType().Name;
            // The name is read by reflection. A model with no such property, or with a non-string
            // value, is treated the same as a null name.
            var name = model.GetType().GetProperty(nameColumn)?.GetValue(model, null) as string;
            if (name == null)
            {
                throw new Exception($"Model {nameColumn} cannot be null");
            }
            string xml = $@"
                <api:MBXML xmlns:api=""http://sage100contractor.com/api"">
                   <MBXMLSessionRq>
                      <Company>{SanitizedCompanyName}</Company>
                      <User>{ApiUserId}</User>
                   </MBXMLSessionRq>
                   <MBXMLMsgsRq messageSetID=""1"" onError=""continueOnError"">
                      <SQLRunRq requestID=""1"">
                         <SQL>SELECT {nameColumn} FROM {XmlEscape(modelName)}</SQL>
                      </SQLRunRq>
                   </MBXMLMsgsRq>
                </api:MBXML>
            ";

            // get the response
            var response = MakeRequest(XElement.Parse(xml)).Response;

            // ensure this is an error free response
            if (GetResponseCode(response) == "0")
            {
                try
                {
                    var strippedResponse = response.StripNamespace();

                    // The column's declared maxLength comes from the response's datatype metadata.
                    // Without it, names cannot be trimmed to fit, so the call fails instead of
                    // guessing.
                    var maxLengthAttribute = strippedResponse.Descendants("datatype").Attributes().FirstOrDefault(d => d.Name.LocalName == "maxLength")?.Value;

                    if (maxLengthAttribute == null)
                    {
                        throw new InvalidOperationException("Error getting maxLength of TSageType " + nameColumn + " column.");
                    }
                    int maxLength = int.Parse(maxLengthAttribute);

                    // Grab the names
                    var nameList = strippedResponse.Descendants("row").Select(d => d.Attribute(nameColumn).Value).ToList();

                    // The plain name is tried first, cut to the column width.
                    string candidateName = name.Substring(0, Math.Min(maxLength, name.Length));
                    // Each failed try appends "(n)" and shortens the base so the total still fits.
                    // For example, with maxLength 10, "Smith Construction" tries "Smith Cons",
                    // then "Smith C(1)", "Smith C(2)", and so on. From "(10)" onward the base
                    // shrinks by one more character.
                    for (int expander = 1; expander < 100000; expander++)
                    {
                        // Comparison ignores leading and trailing spaces on both sides, so a
                        // stored name padded with blanks still counts as taken. The comparison is
                        // otherwise exact and case-sensitive.
                        if (nameList.FirstOrDefault(sn => sn.Trim().Equals(candidateName.Trim())) == null)
                        {
                            return candidateName;
                        }
                        string expansion = $"({expander})";
                        candidateName = name.Substring(0, Math.Min(maxLength - expansion.Length, name.Length)) + expansion;
                    }
                    // Only reached when every suffix up to (99999) is already in use.
                    throw new Exception($"Model {nameColumn} cannot be made unique after 99999 attempts");
                }
                catch (Exception e)
                {
                    throw GetFailureException(nameColumn == "ShortName" ? "CheckPostShortName" : "CheckPostName", xml, response.ToString(), e);
                }
            }
            else
            {
                Logger.Error(response.ToString());
                throw new Exception(response.ToString());
            }
        }

        /* Helper function to find the next unique name starting with the model */
        public string CheckPutShortName<TSageType>(TSageType model, int id)
        {
            return CheckPutUniqueName(model, "ShortName", id);
        }

        /* Helper function to find the next unique name starting with the model */
        public string CheckPutName<TSageType>(TSageType model, int id)
        {
            return CheckPutUniqueName(model, "Name", id);
        }

        /* Specifically to update a record, does not check if self is already unique */
        public string CheckPutUniqueName<TSageType>(TSageType model, string nameColumn, int id)
        {
            ConfirmClientOpen(nameColumn == "ShortName" ? "CheckPutShortName" : "CheckPutName");
            var modelName = model.GetType().Name;
            var name = model.GetType().GetProperty(nameColumn)?.GetValue(model, null) as string;
            // The lookup is restricted to the record being updated, so the response holds at most
            // that one row.
            string idColumn = "ObjectID";
            if (name == null)
            {
                throw new Exception($"Model {nameColumn} cannot be null");
            }
            string xml = string.Format(@"
                <api:MBXML xmlns:api=""http://sage100contractor.com/api"">
                   <MBXMLSessionRq>
                      <Company>{0}</Company>
                      <User>{1}</User>
                   </MBXMLSessionRq>
                   <MBXMLMsgsRq messageSetID=""1"" onError=""continueOnError"">
                      <SQLRunRq requestID=""1"">
                         <SQL>SELECT {2} FROM {3} WHERE {4} = {5}</SQL>
                      </SQLRunRq>
                   </MBXMLMsgsRq>
                </api:MBXML>
            ", SanitizedCompanyName, ApiUserId, nameColumn, XmlEscape(modelName), idColumn, id);

            // get the response
            var response = MakeRequest(XElement.Parse(xml)).Response;

            // ensure this is an error free response
            if (GetResponseCode(response) == "0")
            {
                try
                {
                    //grab the response
                    var strippedResponse = response.StripNamespace();

                    // grab the max length
                    var maxLengthAttribute = strippedResponse.Descendants("datatype")
                        .Attributes()
                        .FirstOrDefault(d => d.Name.LocalName == "maxLength")
                        ?.Value;
                    if (maxLengthAttribute == null)
                    {
                        throw new InvalidOperationException("Error getting maxLength of TSageType " + nameColumn + " column.");
                    }
                    int maxLength = int.Parse(maxLengthAttribute);

                    // grab this model's name from the response given its id
                    var nameRecovered = strippedResponse.Descendants("row").Select(d => d.Attribute(nameColumn).Value).FirstOrDefault();
                    // The candidate is cut to the column width exactly as on the insert path, so
                    // that a name left unchanged compares equal to what is stored.
                    string candidateName = name.Substring(0, Math.Min(maxLength, name.Length));

                    // if its unchanged, return the unmodified name
                    if (candidateName.Trim().Equals(nameRecovered.Trim()))
                    {
                        return candidateName;
                    }

                    // A changed name goes through the full uniqueness search across the whole
                    // table, the same one used for inserts.
                    return CheckForUniqueName(model, nameColumn);
                }
                catch (Exception e)
                {
                    throw GetFailureException(nameColumn == "ShortName" ? "CheckPutShortName" : "CheckPutName", xml, response.ToString(), e);
                }
            }
            else
            {
                Logger.Error(response.ToString());
                throw new Exception(response.ToString());
            }
        }

        public static string GetResponseCode(XElement xml)
        {
            //mostly the error status code is the normal attribute
            string errorStatus = "";
            // The status is usually on the root element. Otherwise the first element in document
            // order that carries statusCode is used. The result is null when no element has one.
            if (xml.Attribute("statusCode") != null)
            {
                errorStatus = xml.Attribute("statusCode").Value;
            }
            else
            {
                errorStatus = xml.XPathSelectElement("//*[@statusCode]")?.Attribute("statusCode")?.Value;
            }
            return errorStatus;
        }

        public XmlResponse PostSingle(ARInvoice arInvoice)
        {
            ConfirmClientOpen("PostSingle");
            var xmlRequest = GetXmlForPostSingle(arInvoice);
            return ProcessRequest(xmlRequest);
        }

        public XmlResponse PostSingleDailyPayroll(DailyPayroll dailyPayroll)
        {
            ConfirmClientOpen("PostSingle");
            var xmlRequest = GetXmlForPostSingle(dailyPayroll);
            return ProcessRequest(xmlRequest);
        }

        public XmlResponse PostSingleCostCode(CostCode costCode)
        {
            ConfirmClientOpen("PostSingle");
            var xmlRequest = GetXmlForPostSingle(costCode);
            return ProcessRequest(xmlRequest);
        }

        public XmlResponse PostSingle<TSageType>(TSageType sageObject)
        {
            ConfirmClientOpen("PostSingle");
            // The id is taken before the name checks. Each of these calls runs its own query, so
            // the id is not reserved; a collision is handled by the retry in ProcessRequest.
            int id = GetNextIdFor(sageObject);

            //Special Cases
            if (typeof(TSageType) == typeof(Job) || typeof(TSageType) == typeof(Client) || typeof(TSageType) == typeof(Vendor))
            {
                // For these types, Name is made unique and written back before ShortName is
                // checked. Both checks read the model by reflection, so they act on the values
                // they just set.
                var name = CheckPostName(sageObject);
                sageObject.GetType().GetProperty("Name").SetValue(sageObject, name);
                var shortName = CheckPostShortName(sageObject);
                sageObject.GetType().GetProperty("ShortName").SetValue(sageObject, shortName);
            }

            var xmlRequest = GetXmlForPostSingle(sageObject, id);
            return ProcessRequest(xmlRequest);
        }

        public XmlResponse PutSingle<TSageType>(TSageType sageObject, int id)
        {
            ConfirmClientOpen("PutSingle");

            //Special Cases
            if (typeof(TSageType) == typeof(Job) || typeof(TSageType) == typeof(Client) || typeof(TSageType) == typeof(Vendor))
            {
                // Same as on insert, but the record's current names are accepted as they are.
                var name = CheckPutName(sageObject, id);
                sageObject.GetType().GetProperty("Name").SetValue(sageObject, name);
                var shortName = CheckPutShortName(sageObject, id);
                sageObject.GetType().GetProperty("ShortName").SetValue(sageObject, shortName);
            }

            var xmlRequest = GetXmlForPutSingle(sageObject, id);
            return ProcessRequest(xmlRequest);
        }

        public XElement GetXmlForPostSingle(DailyPayroll dailyPayroll)
        {
            // A work date is required for both the add and the modify form.
            if (dailyPayroll.ObjectRef.WorkDate == null)
            {
                throw new Exception("DailyPayroll requires a WorkDate to be set");
            }

            XElement dailyPayrollXml;
            //Needs a special date tag.
            if (dailyPayroll.ObjectRef.LineID != null)
            {
                dailyPayrollXml = new DailyPayrollModRq(dailyPayroll).SerializeX();
            }
            else
            {
                dailyPayrollXml = dailyPayroll.SerializeX();
            }

            return XElement.Parse($@"
                <api:MBXML xmlns:api=""http://sage100contractor.com/api"">
                   <MBXMLSessionRq>
                      <Company>{SanitizedCompanyName}</Company>
                      <User>{ApiUserId}</User>
                   </MBXMLSessionRq>
                   <MBXMLMsgsRq messageSetID=""1"" onError=""continueOnError"">
                      {dailyPayrollXml}
                   </MBXMLMsgsRq>
                </api:MBXML>");
        }

        public XElement GetXmlForPostSingle(ARInvoice arInvoice)
        {
            return GetXmlForPostSingle(arInvoice, SanitizedCompanyName, ApiUserId);
        }

        public static XElement GetXmlForPostSingle(ARInvoice arInvoice, string companyName, string apiUserId)
        {
            // Invoices carry their own number rather than the ObjectRef id, so the number must be
            // set before building the request.
            if (arInvoice.InvoiceNumber == null)
            {
                throw new Exception("ARInvoices require an invoice number to be set");
            }

            var arInvoiceXml = arInvoice.SerializeX();
            return XElement.Parse($@"
                <api:MBXML xmlns:api=""http://sage100contractor.com/api"">
                   <MBXMLSessionRq>
                      <Company>{companyName}</Company>
                      <User>{apiUserId}</User>
                   </MBXMLSessionRq>
                   <MBXMLMsgsRq messageSetID=""1"" onError=""continueOnError"">
                      {arInvoiceXml}
                   </MBXMLMsgsRq>
                </api:MBXML>");
        }

        // creates an api request to post a costcode, costcode has unique guid style id.
        public XElement GetXmlForPostSingle(CostCode costCode)
        {
            return GetXmlRequest(costCode, costCode.ObjectID, Operations.Add);
        }

        public XElement GetXmlForPostSingle<TSageType>(TSageType sageObject, int id)
        {
            return GetXmlRequest(sageObject, id, Operations.Add);
        }

        public XElement GetXmlForPutSingle<TSageType>(TSageType sageObject, int id)
        {
            return GetXmlRequest(sageObject, id, Operations.Mod);
        }

        private enum Operations
        {
            Add,
            Mod,
            Del
        }

        private XElement GetXmlRequest<TSageObject>(TSageObject sageObject, int id, Operations op)
        {
            return GetXmlRequest(sageObject, id.ToString(), op);
        }

        private XElement GetXmlRequest<TSageObject>(TSageObject sageObject, string id, Operations op)
        {
            var objectXml = sageObject.SerializeX().ExpandSage100Xml();
            // ARInvoice requests get no ObjectRef. For every other type, an ObjectRef/ObjectID is
            // created if it is missing, then set to the given id.
            if (sageObject.GetType() != typeof(ARInvoice))
            {
                if (objectXml.XPathSelectElement("//ObjectRef/ObjectID") == null)
                {
                    objectXml.AddFirst(new XElement("ObjectRef", new XElement("ObjectID")));
                }
                objectXml.XPathSelectElement("//ObjectRef/ObjectID").Value = id.ToString();
            }
            var root = objectXml.XPathSelectElement("/");
            // The root element is renamed to the operation's request name, for example "Job" with
            // Add becomes "JobAddRq". The IndexOf check keeps a name that already contains the
            // suffix from getting it twice.
            var endTag = Enum.GetName(typeof(Operations), op) + "Rq";
            if (root.Name.LocalName.IndexOf(endTag) == -1)
            {
                root.Name = $"{root.Name.LocalName}{endTag}";
            }
            // Each message set built here holds a single request, so the id is always "1".
            root.SetAttributeValue("requestID", "1");
            return XElement.Parse($@"
                <api:MBXML xmlns:api=""http://sage100contractor.com/api"">
                   <MBXMLSessionRq>
                      <Company>{SanitizedCompanyName}</Company>
                      <User>{ApiUserId}</User>
                   </MBXMLSessionRq>
                   <MBXMLMsgsRq messageSetID=""1"" onError=""continueOnError"">
                      {objectXml}
                   </MBXMLMsgsRq>
                </api:MBXML>");
        }

        public XmlResponse ProcessRequest(XElement xmlRequest)
        {
            var xmlResponse = MakeRequest(xmlRequest);
            var response = xmlResponse.Response;

            //get response status
            var errorStatus = GetResponseCode(response);

            //Special Case Error
            if (errorStatus == "12001") //duplicate request
            {
                for (int i = 0; i < 10; i++)
                {
                    xmlRequest = IncrementObjectId(xmlRequest);
                    xmlResponse = MakeRequest(xmlRequest);
                    response = xmlResponse.Response;
                    errorStatus = GetResponseCode(response);
                    if (errorStatus != "12001")
                    {
                        break;
                    }
                }
            }
            if (errorStatus != "0")
            {
                Logger.Error(response.ToString());
                // The full response goes to the logger. The exception carries only the status
                // code.
                throw new Exception("Error " + errorStatus + " occured while trying to process the request. See the Job Logs for details.");
            }
            return xmlResponse;
        }

        /// <summary>
        /// Increments the object id by (1) and returns the xml result, so we can just call PostSingle again.
        /// </summary>
        /// <param name="xml">Xml containing an object id, incrementing... </param>
        /// <returns>Identical xml with incremented object id, if it exists</returns>
        public static XElement IncrementObjectId(XElement xml)
        {
            // The request is copied, so the caller's XElement keeps its original id.
            var result = new XElement(xml);
            var idNode = result.XPathSelectElement("//ObjectRef/ObjectID");
            string id = idNode.Value;
            string resultId;
            // Numeric ids go up by one, for example "41" becomes "42". Other ids get ".1" appended
            // each time, so "AB" becomes "AB.1", then "AB.1.1". A request with no
            // ObjectRef/ObjectID makes idNode null, and the call throws.
            if (int.TryParse(id, out int idAsInt))
            {
                resultId = (idAsInt + 1).ToString();
            }
            else
            {
                resultId = id + ".1";
            }
            idNode.Value = resultId;
            return result;
        }

        public IEnumerable<XElement> GetAllRequests<TSageType>()
    where TSageType : IApiQryRq
        {
            ConfirmClientOpen("GetAllRequests");
            // The object ids are fetched now, but the query requests are built lazily. Copying
            // them into a list builds them all before returning.
            var queryRequests = GetQryRequests<TSageType>(GetObjectRefs<TSageType>(), SanitizedCompanyName, ApiUserId);
            var requestList = new List<XElement>();
            foreach (var request in queryRequests)
            {
                requestList.Add(request);
            }
            return requestList;
        }

        public IEnumerable<XElement> GetAllRequests(string objectName)
        {
            ConfirmClientOpen("GetAllRequests");
            var ids = GetObjectRefs(objectName);
            var queryRequests = GetQryRequests(objectName, ids, SanitizedCompanyName, ApiUserId);
            var requestList = new List<XElement>();
            foreach (var request in queryRequests)
            {
                requestList.Add(request);
            }
            return requestList;
        }

        public IEnumerable<XmlResponse> GetAll(string objectName)
        {
            var requests = GetAllRequests(objectName);
            var responses = new List<XmlResponse>();
            foreach (var request in requests)
            {
                // Requests are sent one at a time, in id order. A failing status is kept in its
                // response rather than thrown.
                var response = MakeRequest(request);
                responses.Add(response);
            }
            return responses;
        }

        /// <summary>
        /// Gets an AR Invoice from the server, given an AR invoice ID number
        /// </summary>
        /// <param name="invoiceId">Formatted with perpetual prepended zeroes, no characters, max length 15</param>
        /// <returns></returns>
        public XmlResponse GetArInvoice(string invoiceId)
        {
            // No open check is made here; MakeRequest performs it.
            var request = StaticRequestFactory.GenerateQryRq(invoiceId, "ARInvoice", SanitizedCompanyName, ApiUserId);
            return MakeRequest(request);
        }

        /// <summary>
        /// Able to make request from object Ref, many column rows have same Object Ref type
        /// </summary>
        /// <typeparam name="TSageType"></typeparam>
        /// <param name="objectId"></param>
        /// <param name="companyName"></param>
        /// <param name="apiUserId"></param>
        /// <returns></returns>
        public static XElement GetByObjectId<TSageType>(int objectId, string companyName, string apiUserId) where TSageType : IApiQryRq
        {
            return GetByObjectId<TSageType>(objectId.ToString(), companyName, apiUserId);
        }

        /// <summary>
        /// Able to make request from object Ref, many column rows have same Object Ref type
        /// </summary>
        /// <typeparam name="TSageType"></typeparam>
        /// <param name="objectId"></param>
        /// <param name="companyName"></param>
        /// <param name="apiUserId"></param>
        /// <returns></returns>
        public static XElement GetByObjectId<TSageType>(string objectId, string companyName, string apiUserId) where TSageType : IApiQryRq
        {
            var objectName = typeof(TSageType).Name;
            return StaticRequestFactory.GenerateQryRq(objectId, objectName, companyName, apiUserId);
        }

        /// <summary>
        /// Gets a collection of qryRqs for a type and its object ids.
        /// </summary>
        /// <typeparam name="T">The type that corresponds to the SDO sage minimum API type.</typeparam>
        /// <param name="objectIds">Collection of object ids to be brought down.</param>
        /// <param name="companyName">the company name to use
        ///   in the request.</param>
        /// <param name="apiUserId">The 2 character user Id to use in the request.</param>
        /// <returns></returns>
        public static IEnumerable<XElement> GetQryRequests<T>(IEnumerable<string> objectIds, string companyName, string apiUserId) where T: IApiQryRq
        {
            return objectIds.Select(id => StaticRequestFactory.GenerateQryRequest<T>(id, companyName, apiUserId));
        }

        /// <summary>
        /// Gets a collection of qryRqs for a type and its object ids.
        /// </summary>
        /// <param name="objectName">The name of the object that we are fetching.</param>
        /// <param name="objectIds">Collection of object ids to be brought down.</param>
        /// <param name="companyName">the company name to use
        ///   in the request.</param>
        /// <param name="apiUserId">The 2 character user Id to use in the request.</param>
        /// <returns></returns>
        public static IEnumerable<XElement> GetQryRequests(string objectName, IEnumerable<string> objectIds, string companyName, string apiUserId)
        {
            return objectIds.Select(id => StaticRequestFactory.GenerateQryRequest(objectName, id, companyName, apiUserId));
        }

        /// <summary>
        /// Opens the message kernel. Not responsible for opening the supplied message kernel if
        /// there was one.
        /// </summary>
        public void Open()
        {
            // The kernel is opened before the flag is set, so a failed Open leaves the client
            // closed.
            XmlMessagingKernel.Open();
            ClientOpen = true;
        }

        /// <summary>
        /// Closes the client and associated resources. Only closes resources that it
        /// opened.
        /// </summary>
        public void Dispose()
        {
            // The kernel is disposed only if this client created it and was opened. Repeat calls
            // do nothing, because the flag is cleared.
            if (ClientOpen)
            {
                if (OwnsKernel)
                {
                    XmlMessagingKernel.Dispose();
                }
                ClientOpen = false;
            }
        }
    }
}
