/*
 * Adds PCOItem to the change order key, which lets the item form find a single line; a missing
 * property stays null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.Forms_V2;

public class PcoLineKey : PcoKey
{
	public PcoLineKey(JToken jObject) : base(jObject)
	{
		PCOItem = jObject["PCOItem"]?.Value<string>();
	}

	public string? PCOItem { get; set; }
}
