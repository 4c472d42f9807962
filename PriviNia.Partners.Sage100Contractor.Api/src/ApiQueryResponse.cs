/*
 * Pairs a query's XML reply with the Sage object deserialized from it.
 */
namespace PriviNia.Partners.Sage100Contractor.Api {
    
    public class ApiQueryResponse<T> : ApiResponse {
        public T SageObject { get; set; }

        public ApiQueryResponse(XmlResponse xmlResponse) : base(xmlResponse) {
        }
    }
}
