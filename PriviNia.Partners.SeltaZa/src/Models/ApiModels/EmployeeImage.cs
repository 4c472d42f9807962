/*
 * Data shapes for employee images sent as JSON with Newtonsoft.Json. Each property maps to an
 * underscore-separated key named by its JsonProperty attribute, so renaming a C# property does not
 * change the wire format. The container wraps an array of images under the employeeImages key for
 * posting.
 */
namespace PriviNia.Partners.SeltaZa.Models.ApiModels
{
    using Newtonsoft.Json;

    public class EmployeeImage {
        [JsonProperty("Company_Code")]
        public string CompanyCode {
            get;
            set; }
        [JsonProperty("Employee_Code")]
        public string EmployeeCode {
            get;
            set; }
        [JsonProperty("Drawer")]
        public string Drawer {
            get;
            set; }
        [JsonProperty("Image_Type")]
        public string ImageType {
            get;
            set; }
        [JsonProperty("Image_Description")]
        public string ImageDescription {
            get;
            set; }
        /// <summary>
        /// A byte array, which Newtonsoft.Json writes and reads as a Base64 string in the JSON.
        /// </summary>
        [JsonProperty("Image_File")]
        public byte[] ImageFile {
            get;
            set; }
        [JsonProperty("Error_Message")]
        public string ErrorMessage {
            get;
            set; }
        [JsonProperty("Document_ID")]
        public string DocumentId {
            get;
            set; }
    }

    public class EmployeeImagePostContainer {
        [JsonProperty("employeeImages")]
        public EmployeeImage[] EmployeeImages { get; set; }
    }
}
