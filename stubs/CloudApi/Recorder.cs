// Stand-in for the vendor's cloud API: keeps every request that came in, in memory and as one JSON
// line each in the record file, so a test or a person can read what the connector sent.
using System.Collections.Generic;
using System.IO;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudApi
{
    public class Recorder
    {
        private readonly string _path;
        private readonly List<JObject> _requests = new List<JObject>();

        public Recorder(string path)
        {
            _path = path;
        }

        public void Add(JObject request)
        {
            lock (_requests)
            {
                _requests.Add(request);
                if (_path != null)
                    File.AppendAllText(_path, request.ToString(Formatting.None) + "\n");
            }
        }

        public JArray All()
        {
            lock (_requests)
                return new JArray(_requests);
        }
    }
}
