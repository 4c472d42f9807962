/*
 * Builds per-organization table names by joining a fixed prefix, the organization name and an
 * object name with double underscores, and rejects null or whitespace parts.
 */
using System;
using ChangeAndDeletionTooling;

namespace PriviNia.Partners.GenericConnector
{
    public class SchemaAndOrganizationTableNameProvider : ITableNameProvider
    {
        public string OrganizationName { get; }

        /// <summary>
        /// The name is checked once here, so GetTableName can rely on it never being blank.
        /// </summary>
        public SchemaAndOrganizationTableNameProvider(string organizationName)
        {
            if (string.IsNullOrWhiteSpace(organizationName))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(organizationName));
            }

            this.OrganizationName = organizationName;
        }

        public string GetTableName(string objectName)
        {
            if (string.IsNullOrWhiteSpace(objectName))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(objectName));
            }

            // For organization "Org1" and object "Account" this returns
            // "Organization__Org1__Account".
            return $@"Organization__{this.OrganizationName}__{objectName}";
        }
    }
}
