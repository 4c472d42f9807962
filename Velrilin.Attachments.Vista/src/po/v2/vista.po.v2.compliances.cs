/*
 * Holds the po compliances cache endpoint and changes path, plus an Action class that carries the
 * main form, table name, and add, change and remove paths.
 */
namespace Velrilin.Attachments.Vista.po.v2
{
    public static partial class Constants
    {
        public static class compliances
        {
            public const string ObjectCacheEndpoint = "vista/po/2/compliances";
            public const string CacheChanges = "po/2/data/compliances";

            public class Action
            {
                /// <summary>
                /// The form and table names sit inside Action here, so callers reach them as
                /// compliances.Action.MainForm and compliances.Action.TableName.
                /// </summary>
                public const string MainForm = "POComply";
                public const string TableName = "POCT";
                public const string AddEndpoint = "vista/po/2/compliances/add";
                public const string ChangeEndpoint = "vista/po/2/compliances/change";
                public const string RemoveEndpoint = "vista/po/2/compliances/remove";
            }
        }
    }

}
