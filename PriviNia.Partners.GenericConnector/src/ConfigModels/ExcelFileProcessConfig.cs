namespace PriviNia.Partners.GenericConnector.ConfigModels
{
    /// <summary>
    /// Config model for excel file processing.
    /// </summary>
    public class ExcelFileProcessConfig
    {
        /// <summary>
        /// Sheet, object name and header flag used when processing one Excel file.
        /// </summary>
        public string SheetName { get; set; }
        public string ObjectName { get; set; }
        public bool HasHeaders { get; set; }
    }
}
