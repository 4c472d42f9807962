/*
 * Account-owned connection whose configuration is a JSON string; the ConfigurationAs methods turn
 * it into a typed object on demand.
 */
using PriviNia.Core.Plugins;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public class Connection : IConfigurableConnection
    {
        public Guid Id { get; set; }

        public Guid ConnectorId { get; set; }

        public int AccountId { get; set; }

        public string ConnectionDefinitionKey { get; set; }

        public string Name { get; set; }

        public string Configuration { get; set; }

        public bool IsConnected { get; set; }

        [NotMapped]
        public bool IsDisconnected => !IsConnected;

        public DateTimeOffset CreatedOn { get; set; }

        public Guid CreatedBy { get; set; }

        [NotMapped]
        public string ConfigurationJson => this.Configuration;

        /// <summary>
        /// Returns null when the configuration is null, empty or whitespace; otherwise Json.NET
        /// deserializes it into the requested runtime type, so JSON that doesn't fit the type
        /// surfaces as a Json.NET exception or a partly filled object.
        /// </summary>
        public object ConfigurationAs(Type type)
        {
            if (!string.IsNullOrWhiteSpace(this.ConfigurationJson))
            {
                return JsonConvert.DeserializeObject(this.Configuration, type);
            }

            return null;
        }

        /// <summary>
        /// Same rule as the untyped overload; the class constraint is what allows returning null.
        /// </summary>
        public T ConfigurationAs<T>() where T : class
        {
            if (!string.IsNullOrWhiteSpace(this.ConfigurationJson))
            {
                return JsonConvert.DeserializeObject<T>(this.Configuration);
            }

            return null;
        }
    }
}
