/*
 * Carries a query's rows together with short and raw ODBC error text, and the interface exposes
 * only the error text.
 */
using System.Collections.Generic;

namespace PriviNia.Partners.Sage300Cre.Odbc.Client {
    public class OdbcQueryResponse<TModel> : IOdbcQueryErrorResponse {
        /// <summary>
        /// Success depends only on the raw text: null, empty or whitespace counts as success, even
        /// when Results is null.
        /// </summary>
        public bool Success => string.IsNullOrWhiteSpace(OdbcRawErrorText);
        public IEnumerable<TModel> Results { get; set; }

        public OdbcQueryResponse() {
        }

        public string OdbcShortErrorText { get; set; }

        public string OdbcRawErrorText { get; set; }
    }

    public interface IOdbcQueryErrorResponse {
        string OdbcShortErrorText { get; set; }
        string OdbcRawErrorText { get; set; }
    }
}
