/*
 * Adapts the V1 options to IDataObjectChangeDetectorProvider by building a fresh
 * SqliteObjectChangeDetector per call.
 */
using System;
using ChangeAndDeletionTooling;

namespace PriviNia.Core.SystemInterface
{
    public class DefaultDataObjectSqliteChangeDetectorProvider : IDataObjectChangeDetectorProvider
    {
        private readonly DataObjectSqliteChangeDetectorProviderOptions _options;

        public DefaultDataObjectSqliteChangeDetectorProvider(DataObjectSqliteChangeDetectorProviderOptions options)
        {
            _options = options ?? throw new ArgumentNullException(nameof(options));
        }

        public IObjectChangeDetector ProvideChangeDetector(string dataObjectPath)
        {
            // Options are resolved on every call, so a path with no key resolver and no default
            // throws here.
            return new SqliteObjectChangeDetector(_options.ResolveOptionsForDataObject(dataObjectPath));
        }
    }
}
