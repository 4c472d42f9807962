/*
 * Reads every attachment header row from atchmt and nests that attachment's detail rows from
 * attdtl under a "details" property. The joined records are exposed as JSON objects to the
 * DataReaderBase pipeline. Both queries use one connection opened from the system config, and the
 * results are streamed lazily, so the connection stays open only while the caller enumerates.
 */
using System.Collections.Generic;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.JsonUtilities;
using System.Linq.Expressions;
using System.Runtime.ExceptionServices;
using ChangeAndDeletionTooling;
using System.Dynamic;
using System.Runtime.InteropServices.ComTypes;
using Newtonsoft.Json;
using Velrilin.Attachments.Sage100.DataAccess;
using Velrilin.Attachments.Sage100.SystemInterfaces.dm._2.attachments;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.dm._2.attachments
{
    public class AttachmentsDataReader : DataReaderBase
    {
        private readonly Sage100SystemConfig _systemConfig;

        /// <summary>
        /// Rows are sorted by _idnum so headers come out in a stable order. Their idnum is the key
        /// that detail rows reference through attachment_idnum.
        /// </summary>
        private const string AttachmentSelectSql = @"SELECT
  [_idnum] [idnum],
  [recnum] [attachment_id],
  [tblnme] [attachment_owners_table],
  [tblrec] [attachment_owners_record_id],
  [prntbl] [owners_parent_table],
  [prnrec] [owners_parent_record_id],
  [insdte] [insdte],
  [insusr] [insusr],
  [upddte] [upddte],
  [updusr] [updusr]
FROM [atchmt] WITH (NOLOCK)
     ORDER BY [_idnum]";

        /// <summary>
        /// Ordering by _idref first keeps the details of one attachment together, and each group is
        /// sorted by the detail's own idnum.
        /// </summary>
        private const string AttachmentDetailSelectSql = @"SELECT
  [_idnum] [idnum],
  [_idref] [attachment_idnum],
  [recnum] [attachment_id],
  [target] [attachment_file_link],
  [dscrpt] [description_of_attachment],
  [attusr] [user_who_added_attachment],
  [attdte] [date_attachment_was_added],
  [insdte] [insdte],
  [insusr] [insusr],
  [upddte] [upddte],
  [updusr] [updusr]
FROM [attdtl] WITH (NOLOCK)
     ORDER BY [_idref], [_idnum]";

        public AttachmentsDataReader(
            Sage100SystemConfig systemConfig,
            ILogger logger) 
        {
            _systemConfig = systemConfig;
        }

        protected override IEnumerable<JObject> GetSage100Objects()
        {
            // Because this method is an iterator, the connection opens on the first MoveNext
            // rather than at the call. It is disposed when enumeration finishes or the enumerator
            // is disposed.
            using (var conn = _systemConfig.GetOpenConnection())
            {
                var objects= conn.QueryForJObjectWithCustomFields(AttachmentSelectSql).JoinChildren(
                    new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "details",
                        Child = conn.QueryForJObjectWithCustomFields(AttachmentDetailSelectSql),
                        Match = ((p,c)=>JToken.DeepEquals(p["idnum"],c["attachment_idnum"]))
                    });

                foreach (var obj in objects)
                {
                    yield return obj;
                }

            }
        }
    }
}
