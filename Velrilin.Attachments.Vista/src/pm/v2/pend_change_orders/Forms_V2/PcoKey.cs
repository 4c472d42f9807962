/*
 * Holds the identifying fields of a pending change order read from JSON; the header form's Load
 * uses KeyID when it is set and otherwise looks up PMCo, Project, PCOType and PCO.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.Forms_V2;

public class PcoKey
{
	/// <summary>
	/// Each property is read with a null-conditional, so a missing JSON property leaves that field
	/// null instead of throwing.
	/// </summary>
	public PcoKey(JToken jObject)
	{
		PMCo = jObject["PMCo"]?.Value<int?>();
		Project = jObject["Project"]?.Value<string>();
		PCOType = jObject["PCOType"]?.Value<string>();
		PCO = jObject["PCO"]?.Value<string>();
		KeyID = jObject["KeyID"]?.Value<long?>();
	}
	
	public long? KeyID { get; set; }
	public int? PMCo { get; set; }
	public string? Project { get; set; }
	public string? PCOType { get; set; }
	public string? PCO { get; set; }
}
