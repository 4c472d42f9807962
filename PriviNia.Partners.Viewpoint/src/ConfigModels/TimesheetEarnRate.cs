/*
 * Configuration models for timesheet download options, for hour-type to earn-code mappings, and
 * for the notification choices offered by the download service.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConformedDbModels.Cosa;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Viewpoint.ConfigModels
{
    public class TimeSheetConfigOptions
    {
        [Title("Download Timesheets into Viewpoint?")]
        public bool DownloadTimeSheets { get; set; }
        /// <summary>
        /// Each entry pairs one conformed HourType with an earn rate code string; nothing here
        /// enforces that every earn type is mapped.
        /// </summary>
        [Title("Hours Type Viewpoint Earn Type mappings")]
        [Description("Must map each EarnType in Viewpoint to a Conformed Hour Type.")]
        public TimesheetEarnRateMap[] HourTypeMappings { get; set; }
        public int Company { get; set; }
    }

    public class TimesheetEarnRateMap
    {
        public HourType HourType { get; set; }
        public string EarnRateCode { get; set; }
    }

    public class ViewpointDownloadNotificationConfig : NotificationConfigBase
    {
        /// <summary>
        /// Items limits the selectable notification values to the two listed names.
        /// </summary>
        [Title("Notify Me Of:")]
        [Description("Select the types of notification you would like to recieve")]
        [Items("ApInserts", "ArInserts")]
        public override string[] NotifyMeOf { get; set; }
    }
}
