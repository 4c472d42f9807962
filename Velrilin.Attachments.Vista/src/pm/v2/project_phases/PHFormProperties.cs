namespace Velrilin.Attachments.Vista.pm.v2.project_phases
{
    /// <summary>
    /// Column names of the project phase form, used through nameof or as property names.
    /// </summary>
    public static class PHFormProperties
    {
        public const string PayStatus = "PayStatus";
    }
}
