namespace PriviNia.Partners.Viewpoint
{
    /// <summary>
    /// The scripts run before rows are staged through a Viewpoint import template. The templates
    /// (IM Templates) are set up in Viewpoint; each script stops the import with an error when the
    /// template it needs is missing, before any row is staged.
    /// </summary>
    internal static class ImportTemplates
    {
        internal const string ApImportTemplate =
            "IF NOT EXISTS (SELECT 1 FROM bIMTH WHERE ImportTemplate = 'VelrilinAPUI') " +
            "RAISERROR('The Viewpoint import template VelrilinAPUI is not set up.', 16, 1);";

        internal const string ArImportTemplate =
            "IF NOT EXISTS (SELECT 1 FROM bIMTH WHERE ImportTemplate = 'VelrilinARBH') " +
            "RAISERROR('The Viewpoint import template VelrilinARBH is not set up.', 16, 1);";

        internal const string MaterialUseImportTemplate =
            "IF NOT EXISTS (SELECT 1 FROM bIMTH WHERE ImportTemplate = 'VelrilinJCCB') " +
            "RAISERROR('The Viewpoint import template VelrilinJCCB is not set up.', 16, 1);";
    }
}
