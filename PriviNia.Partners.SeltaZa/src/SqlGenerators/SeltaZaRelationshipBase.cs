/*
 * Shared base for source-to-conformed relationships that read from the source database and add
 * fields set only when a row is inserted. It also builds SQL IN filters on trimmed source columns.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.SeltaZa.Models;
using System.Collections.Generic;
using System.Linq;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public abstract class SeltaZaRelationshipBase<TSource, TDestination> : SdbToConformedRelationship<TSource, TDestination>
        where TSource : SeltaZaBase
        where TDestination : ConformedBase
    {
        protected SeltaZaRelationshipBase(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId,
            syncOptions, new PelrodorSdbContext(), conformedContext)
        {
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // New rows start as not deleted and keep the trimmed source Code as their original
            // client Id.
            DestinationField(c => c.Deleted).TransformsDirectlyTo(false);
            SourceField(c => c.Code.Trim()).IsEqualTo(c => c.OriginalClientObjectId);

            base.DefineObjectRelationshipForInsertsOnly();
        }

        public static string CreateFilterString(IEnumerable<string> filterList, string columnName)
        {
            // Blank items are dropped, and the rest are trimmed with single quotes doubled. For
            // example, [" A1 ", "", "O'B"] with column Code gives LTRIM(RTRIM([source].[Code])) IN
            // ('A1', 'O''B').
            var idString = $"'{string.Join("', '", filterList.Where(fL => !string.IsNullOrWhiteSpace(fL)).Select(fL => fL.Trim().Replace("'", "''")))}'";

            return $"LTRIM(RTRIM([source].[{columnName?.Replace("]", "]]")}])) IN ({idString})";
        }
    }
}
