using CsvHelper.Configuration;
using PriviNia.Core;
using PriviNia.Core.Payloads;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PriviNia.Core.XmlModels;
using System.ComponentModel.DataAnnotations;
using static PriviNia.Core.Utility.XmlConverter;
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.Models {
    /// <summary>
    /// Lets callers reach the raw XML of a messaging response whatever its concrete type.
    /// </summary>
    public interface IMessagingApiResponse {
        string ResponseXml { get; set; }
    }
}
