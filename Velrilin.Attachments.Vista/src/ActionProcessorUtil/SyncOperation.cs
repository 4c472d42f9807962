/*
 * Holds one immutable sync operation (a required operation name, an optional key and an optional
 * payload) that Newtonsoft.Json writes under "operation", "key" and "data", leaving out key and
 * data when they are null.
 */
namespace Velrilin.Attachments.Vista.ActionProcessorUtil
{
  using System;
  using Newtonsoft.Json;

  public class SyncOperation
  {
    [JsonProperty("operation")]
    public string Operation { get; }

    [JsonProperty("key", NullValueHandling = NullValueHandling.Ignore)]
    public string Key { get; }

    [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
    public object Data { get; }

    /// <summary>
    /// Passes a null key, so the key field is left out of the JSON.
    /// </summary>
    public SyncOperation(string operation, object data) : this(operation, null, data)
    {
    }

    public SyncOperation(string operation, string key, object data)
    {
      // A null operation gets ArgumentNullException; "" or "  " gets ArgumentException on the next
      // line.
      if (operation == null) throw new ArgumentNullException(nameof(operation));
      if (string.IsNullOrWhiteSpace(operation)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(operation));

      this.Operation = operation;
      this.Key = key;
      this.Data = data;
    }
  }
}
