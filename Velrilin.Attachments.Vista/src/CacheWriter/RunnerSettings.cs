namespace Velrilin.Attachments.Vista.CacheWriter
{
    /// <summary>
    /// Settings of the readers that keep their SQL in files. QueryFolderLocation is the folder of
    /// those files, relative to the folder the service runs from; the build copies them there,
    /// beside this library.
    /// </summary>
    public static class RunnerSettings
    {
        public const string QueryFolderLocation = "Queries";
    }
}
