/*
 * Carries parsed records and their schema; the records are required, while the schema may be null,
 * as the JSON zip parser supplies none.
 */
using Connector.Core;
using System;

namespace PriviNia.Partners.GenericConnector.FileParsers
{
    public class FileParseResult
    {

        public FileParseResult(object[] objects, IDataSchemaField[] schemaFields)
        {
            Objects = objects ?? throw new ArgumentNullException(nameof(objects));
            SchemaFields = schemaFields;
        }

        public object[] Objects { get; }
        public IDataSchemaField[] SchemaFields { get; }
    }
}
