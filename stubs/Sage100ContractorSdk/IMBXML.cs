// Stand-in for the MBXML API object of the Sage 100 Contractor SDK (Sage.SMB.API.IMBXML, in the
// SDK's interop assembly, which no registry serves). It hands each XML request to a messaging
// session on the data source that SetDataSource named, so it answers from the same in-memory
// company as MessagingSession.
using System;
using Sage.CRE.Integration;

namespace Sage.SMB.API
{
    public class IMBXML
    {
        private const int Ok = 0;
        private const int NotInitialized = 1;
        private const int NoDataSource = 2;

        private bool _initialized;
        private bool _requestsEnabled;
        private string _dataSource;

        public int IntializeAPI()
        {
            _initialized = true;
            return Ok;
        }

        public int DeIntializeAPI()
        {
            _initialized = false;
            _requestsEnabled = false;
            return Ok;
        }

        public int DisableRequests()
        {
            _requestsEnabled = false;
            return Ok;
        }

        public int SetDataSource(string dataSource)
        {
            if (!_initialized)
                return NotInitialized;
            if (string.IsNullOrWhiteSpace(dataSource))
                return NoDataSource;
            _dataSource = dataSource;
            return Ok;
        }

        public int EnableRequests()
        {
            if (!_initialized)
                return NotInitialized;
            if (_dataSource == null)
                return NoDataSource;
            _requestsEnabled = true;
            return Ok;
        }

        /// <summary>Processes one MBXML request with the company password and returns the response XML.</summary>
        public string submitXML(string xml, string password)
        {
            if (!_requestsEnabled)
                throw new InvalidOperationException("MBXML requests are not enabled.");
            using (var session = new MessagingSession(_dataSource, password))
            {
                session.Open();
                return session.ProcessMessage(xml);
            }
        }

        /// <summary>0 for the US edition (1 is the Canadian one).</summary>
        public int GetProductEdition() => 0;
    }
}
