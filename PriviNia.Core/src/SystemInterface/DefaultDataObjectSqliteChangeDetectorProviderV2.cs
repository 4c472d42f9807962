/*
 * V2 counterpart of the default provider: it wraps the V2 options and creates a new
 * SqliteObjectChangeDetectorV2 for each requested path.
 */
using System;
using ChangeAndDeletionTooling;

namespace PriviNia.Core.SystemInterface
{
    public class DefaultDataObjectSqliteChangeDetectorProviderV2 : IDataObjectChangeDetectorProvider
    {
        private readonly DataObjectSqliteChangeDetectorProviderOptionsV2 _options;

        public DefaultDataObjectSqliteChangeDetectorProviderV2(DataObjectSqliteChangeDetectorProviderOptionsV2 options)
        {
            _options = options ?? throw new ArgumentNullException(nameof(options));
        }

        public IObjectChangeDetector ProvideChangeDetector(string dataObjectPath)
        {
            // Resolution can throw for a blank path or a missing key resolver.
            return new SqliteObjectChangeDetectorV2(_options.ResolveOptionsForDataObject(dataObjectPath));
        }
    }
}
