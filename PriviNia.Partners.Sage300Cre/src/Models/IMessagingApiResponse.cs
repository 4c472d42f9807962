/*
 * Any messaging response that exposes its raw XML as a settable string.
 */
using CsvHelper.Configuration;
using PriviNia.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.Models {
    public interface IMessagingApiResponse {
        string ResponseXml { get; set; }
    }
}
