/*
 * Object processor named "GenericProcessor" that handles one operation, "SetUploadedFile", by
 * storing the ProcessCache it receives in its own database. The constructor creates the context
 * and registers the handler. Each call checks the cache's organization before it adds and saves
 * the cache.
 */
using PriviNia.Core.Plugins.ObjectProcessor;
using System;
using System.Data.Entity;
using PriviNia.Partners.GenericConnector.Models;
using PriviNia.Core.ServiceDatabase;
using System.Data.SqlClient;
using PriviNia.Core.ApiClient.Models;
using ChangeAndDeletionTooling;
using Microsoft.CSharp.RuntimeBinder;
using Velrilin.Core;

namespace PriviNia.Partners.GenericConnector
{
    [ObjectProcessor(GenericConnector)]
    public class GenericConnectorObjectProcessor : ObjectProcessor
    {
        public const string GenericConnector = "GenericProcessor";

        /// <summary>
        /// The cast holds because the constructor passes a GenericConnectorContext to the base.
        /// </summary>
        public new GenericConnectorContext Context => (GenericConnectorContext)base.Context;
    
        public GenericConnectorObjectProcessor() : base(new GenericConnectorContext())
        {
            base.RegisterObjectProcessor<ProcessCache>("SetUploadedFile", async (cache, orgId) =>
            {                
                // On a mismatch the handler throws before anything is added, so nothing is saved.
                if (cache.OrganizationId != orgId)
                {
                    throw new InvalidOperationException("Can't update the given entity as it belongs to a different organization.");
                }
                
                Context.ProcessCaches.Add(cache);
                await Context.SaveChangesAsync();
                // The operation gives no result object back to the caller.
                return null;
            });
        }
    }
    
}
