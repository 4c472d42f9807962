/*
 * Wraps one MBXML API instance that is set up once from the connection string. The constructor
 * takes the user, password, company and data source from that string, and InitializeMbxml starts
 * the API in a fixed order. The two submit methods wrap caller-supplied request elements in a full
 * MBXML envelope before sending it. Both submits and Dispose run under one lock object, so calls
 * through one client never overlap on the shared API instance. Company and user go into the
 * envelope's session element, while the password is passed beside the XML on each submit.
 */
using GnetLogger;
using GnetLogger.Models;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using Sage.SMB.API;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Xml.Linq;

namespace Velrilin.Attachments.Sage100.Mbxml
{
    public class MbxmlClient : IMbxmlClient, IDisposable
    {
        /// <summary>
        /// Guards _mbxml: both submit methods and Dispose take this lock, so only one of them
        /// reaches the API at a time.
        /// </summary>
        private readonly object _lock;
        private readonly string _user;
        private readonly string _password;
        private readonly string _company;
        private readonly IMBXML _mbxml;
        private readonly ILogger _logger;
        public MbxmlClient(Sage100SystemConfig systemConfig, ILogger logger)
        {
            _logger = logger;
            _lock = new object();
            try
            {
                // The connection string is the only source of credentials and data source here. A
                // parse failure or a failed API start-up is logged and rethrown, so no half-built
                // client is returned.
                SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder(systemConfig.ConnectionString);
                _user = connectionStringBuilder.UserID;
                _password = connectionStringBuilder.Password;
                _company = connectionStringBuilder.InitialCatalog;
                // Initialization runs after the user, password and company fields are set. Any
                // non-zero API status throws, which aborts construction.
                _mbxml = InitializeMbxml(connectionStringBuilder.DataSource);
            }
            catch (Exception exception)
            {
                logger.Error("Error while initializing MBXML client.", exception);
                throw;
            }
        }
        public void Dispose()
        {
            lock (_lock)
            {
                _logger.Info("Calling MBXML DeInitializeAPI.");
                // Taking the lock makes de-initialization wait for any submit already in progress
                // on another thread.
                _mbxml.DeIntializeAPI();
            }
        }
        /// <summary>
        /// Returns the full envelope that was sent together with the root of the parsed reply, so
        /// callers can log both on failure. Reply text that is not XML makes XDocument.Parse throw.
        /// </summary>
        public (XElement requestXML, XElement responseXML) SubmitRequest(XElement partialRequest)
        {
            lock (_lock)
            {
                XElement completeRequest = GetCompleteRequest(partialRequest);
                XElement response = XDocument.Parse(_mbxml.submitXML(completeRequest.ToString(), _password)).Root;
                return (completeRequest, response);
            }
        }

        /// <summary>
        /// Sends several request elements in one continueOnError envelope. It returns the envelope,
        /// the reply root, and every DailyPayrollAddRs element found at any depth of the reply;
        /// that last sequence is empty when the reply has none.
        /// </summary>
        public (XElement, XElement, IEnumerable<XElement>) SubmitMany(IEnumerable<XElement> partialRequest)
        {
            lock (_lock)
            {
                XElement completeRequest = GetCompleteRequest(partialRequest);
                var responseString = _mbxml.submitXML(completeRequest.ToString(), _password);
                XElement response = XDocument.Parse(responseString).Root;
                IEnumerable<XElement> extendedReponse = XDocument.Parse(responseString).Descendants("DailyPayrollAddRs");
                return (completeRequest, response, extendedReponse);
            }
        }

        /// <summary>
        /// Start-up order is initialize, disable requests, set the data source, then enable
        /// requests. The statuses from initialize, SetDataSource and EnableRequests are checked,
        /// and the first non-zero value throws with that code.
        /// </summary>
        private IMBXML InitializeMbxml(string dataSource)
        {
            IMBXML mbxml = new IMBXML();
            _logger.Info("Calling MBXML InitializeAPI.");
            int statusCode = mbxml.IntializeAPI();
            if (statusCode != 0)
            {
                throw new Exception(string.Format("Error \"{0}\" returned by MBXML InitializeAPI.", statusCode));
            }
            _logger.Info("Calling MBXML DisableRequests.");
            mbxml.DisableRequests();
            _logger.Info("Calling MBXML SetDataSource with \"" + dataSource + "\".");
            statusCode = mbxml.SetDataSource(dataSource);
            if (statusCode != 0)
            {
                throw new Exception(string.Format("Error \"{0}\" returned by MBXML SetDataSource with \"{1}\".", statusCode, dataSource));
            }
            _logger.Info("Calling MBXML EnableRequests.");
            statusCode = mbxml.EnableRequests();
            if (statusCode != 0)
            {
                throw new Exception(string.Format("Error \"{0}\" returned by MBXML EnableRequests.", statusCode));
            }
            return mbxml;
        }
        /// <summary>
        /// Builds an MBXML root in the api namespace with a session block (company, user) and a
        /// message block holding the caller's element; stopOnError is used for this single-element
        /// form.
        /// </summary>
        private XElement GetCompleteRequest(XElement partialRequest)
        {
            _logger.Info(string.Format("Creating MBXML request for \"{0}\"", partialRequest.Name) +
                " with company \"" + _company +
                "\" and user \"" + _user + "\".");

            XNamespace XMLNs = "http://sage100contractor.com/api";
            XElement completeRequest = new XElement(XMLNs + "MBXML");

            completeRequest.AddNewAttribute(XNamespace.Xmlns + "api", XMLNs);

            XElement MBXMLSessionRq = completeRequest.AddNewElement("MBXMLSessionRq");
            MBXMLSessionRq.AddNewElement("Company", _company);
            MBXMLSessionRq.AddNewElement("User", _user);
            XElement MBXMLMsgsRq = completeRequest.AddNewElement("MBXMLMsgsRq");
            // Each envelope gets a new messageSetID drawn from the shared random sequence.
            MBXMLMsgsRq.AddNewAttribute("messageSetID", RandomInt());
            MBXMLMsgsRq.AddNewAttribute("onError", "stopOnError");
            MBXMLMsgsRq.Add(partialRequest);
            return completeRequest;
        }
        /// <summary>
        /// Builds the same envelope as the single-element overload, but with continueOnError and
        /// all elements added in order. The log line reads the first element's name, so an empty
        /// sequence throws before anything is built.
        /// </summary>
        private XElement GetCompleteRequest(IEnumerable<XElement> partialRequest)
        {
            _logger.Info(string.Format("Creating MBXML request for \"{0}\"", partialRequest.ElementAt(0).Name) +
                " with company \"" + _company +
                "\" and user \"" + _user + "\".");

            XNamespace XMLNs = "http://sage100contractor.com/api";
            XElement completeRequest = new XElement(XMLNs + "MBXML");

            completeRequest.AddNewAttribute(XNamespace.Xmlns + "api", XMLNs);

            XElement MBXMLSessionRq = completeRequest.AddNewElement("MBXMLSessionRq");
            MBXMLSessionRq.AddNewElement("Company", _company);
            MBXMLSessionRq.AddNewElement("User", _user);
            XElement MBXMLMsgsRq = completeRequest.AddNewElement("MBXMLMsgsRq");
            MBXMLMsgsRq.AddNewAttribute("messageSetID", RandomInt());
            MBXMLMsgsRq.AddNewAttribute("onError", "continueOnError");
            foreach (var item in partialRequest)
            {
                MBXMLMsgsRq.Add(item);
            }
            
            return completeRequest;
        }

        /// <summary>
        /// Runs outside the lock and returns true only when the API reports edition code 1.
        /// </summary>
        public bool IsCanadianVersion()
        {
            int productEdition = _mbxml.GetProductEdition();

            return productEdition == 1;
        }

        /// <summary>
        /// Static, so every client draws from one sequence. The lock in RandomInt keeps concurrent
        /// calls from using this Random at the same time.
        /// </summary>
        private static readonly Random SharedRandom = new Random();

        private static int RandomInt()
        {
            // One shared Random is seeded once, so calls made close together continue its
            // sequence instead of repeating a value.
            lock (SharedRandom)
            {
                return SharedRandom.Next();
            }
        }
    }
}
