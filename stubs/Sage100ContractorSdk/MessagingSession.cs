// Stand-in for the XML messaging session of the Sage 100 Contractor SDK (Sage.CRE.Integration),
// which no registry serves. It answers MBXML request messages from an in-memory company kept per
// data source: add, modify and query requests on records, and SQLRunRq selects over them.
using System;
using System.Collections.Generic;

namespace Sage.CRE.Integration
{
    public class MessagingSession : IDisposable
    {
        private static readonly Dictionary<string, CompanyStore> Stores = new Dictionary<string, CompanyStore>(StringComparer.OrdinalIgnoreCase);

        private readonly string _dataSource;
        private readonly string _password;
        private CompanyStore _store;

        public MessagingSession(string dataSource, string password)
        {
            _dataSource = dataSource;
            _password = password;
        }

        public bool IsOpen => _store != null;

        /// <summary>
        /// Attaches to the company of the data source. The first session of a data source sets its
        /// password; later sessions must give the same one.
        /// </summary>
        public void Open()
        {
            if (string.IsNullOrWhiteSpace(_dataSource))
                throw new InvalidOperationException("A data source is required to open a messaging session.");
            lock (Stores)
            {
                if (!Stores.TryGetValue(_dataSource, out var store))
                    Stores[_dataSource] = store = new CompanyStore(_password);
                if (store.Password != _password)
                    throw new UnauthorizedAccessException($"The password does not open data source {_dataSource}.");
                _store = store;
            }
        }

        /// <summary>Processes one MBXML request message and returns the MBXML response.</summary>
        public string ProcessMessage(string requestXml)
        {
            if (!IsOpen)
                throw new InvalidOperationException("The messaging session must be opened before a message is sent.");
            lock (_store)
            {
                return _store.Process(requestXml);
            }
        }

        public void Dispose()
        {
            _store = null;
        }
    }
}
