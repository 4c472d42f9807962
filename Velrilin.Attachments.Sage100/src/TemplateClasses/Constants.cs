/*
 * Lays out the same shape of constants as a concrete interface: a route root, component names
 * built from it, a cache-change root and one nested object class.
 */
namespace Velrilin.Attachments.Sage100.TemplateClasses
{
  public static class Constants
  {
    public const string ApiRoot = "<TODOpartnerurlpart>/<TODOsiurlpart>/<TODOversion>";

    public const string CacheWriterName = "<TODOpartnerurlpart>/<TODOsiurlpart>/<TODOversion> Cache Writer";
    public const string ActionProcessorName = "<TODOpartnerurlpart>/<TODOsiurlpart>/<TODOversion> Action Processor";
    /// <summary>
    /// Like the other cache-change paths, this omits the first segment of the route root.
    /// </summary>
    public const string CacheChangesRoot = "<TODOsiurlpart>/<TODOversion>/data";

    public static class TODOobject
    {
      public const string ObjectCacheEndpoint = "<TODOpartnerurlpart>/<TODOsiurlpart>/<TODOversion>/<TODOobject>";
      public const string CacheChanges = "<TODOsiurlpart>/<TODOversion>/data/<TODOobject>";

      public static class Action
      {
        /// <summary>
        /// The object segment appears twice, once for the object and once for the action.
        /// </summary>
        public const string TODOobjectEndpoint = "<TODOpartnerurlpart>/<TODOsiurlpart>/<TODOversion>/<TODOobject>/<TODOobject>";
      }
    }
  }
}
