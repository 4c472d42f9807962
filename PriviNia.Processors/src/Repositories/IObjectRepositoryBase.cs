using PriviNia.Core.ServiceDatabase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PriviNia.Processors.Repositories
{
    /// <summary>
    /// Data access for one organisation's rows of type T in the service database. Implementations
    /// scope reads and writes to that organisation.
    /// </summary>
    public interface IObjectRepositoryBase<T> where T : class, IServiceDatabaseObject
    {
        //
        // Summary:
        //     Upsert objects to SDB
        //
        // Parameters:
        //   objects:
        //     List of objects to upsert
        Task Upsert(IEnumerable<T> objects);

        //
        // Summary:
        //     Upsert objects with optional overriding of update and insert flag values to false
        //     for setting download.download. Reset the override flag when done.
        //
        // Parameters:
        //   objects:
        //     List of objects to upsert
        //
        //   setDownloadFlag:
        //     If objects should be shown to client as new.
        Task Upsert(IEnumerable<T> objects, bool setDownloadFlag);

        //
        // Summary:
        //     Upsert single object to SDB
        //
        // Parameters:
        //   obj:
        //     Individual object to upsert
        Task Upsert(T obj);

        //
        // Summary:
        //     Upsert object with optional overriding of update and insert flag values to false
        //     for setting download.download. Reset the override flag when done.
        //
        // Parameters:
        //   obj:
        //     Object to upsert
        //
        //   setDownloadFlag:
        //     If objects should be shown to client as new.
        Task Upsert(T obj, bool setDownloadFlag);

        //
        // Summary:
        //     Attempts to Update rows in the SDB, without performing any Inserts.
        Task UpdateOnly(IEnumerable<T> objects);

        //
        // Summary:
        //     Updates rows in the SDB with flag override possible, without performing any
        //     inserts.
        Task UpdateOnly(IEnumerable<T> objects, bool setDownloadFlag);

        //
        // Summary:
        //     Inserts objects to SDB without performing Updates. Note a primary identifier value conflict
        //     will occur if running multiple times, as nothing but inserts are performed.
        Task InsertOnly(IEnumerable<T> objects);

        //
        // Summary:
        //     Inserts objects to SDB with optional insert/update flag values being forced false.
        //     Note a primary identifier value conflict will occur if running multiple times,
        //     as nothing but inserts are performed.
        Task InsertOnly(IEnumerable<T> objects, bool setDownloadFlag);

        //
        // Summary:
        //     Inserts a single object to SDB without performing any Updates
        //
        // Parameters:
        //   obj:
        //     Object to be inserted.
        //
        // Returns:
        //     Returns ServiceDbId of the object that was inserted.
        Task<int> InsertOnly(T obj);

        //
        // Summary:
        //     Select list of objects from SDB, optionally filtering from list results.
        //
        // Parameters:
        //   where:
        //     Filter to apply to results from SDB table for list of constructed objects.
        Task<IEnumerable<T>> Select(Func<T, bool> where = null);

        //
        // Summary:
        //     Gets a single object from SDB using a string unique identifier. Will throw an exception if multiple data
        //     is found.
        //
        // Parameters:
        //   identifier:
        //     String type identifier in SDB table
        Task<T> Select(string identifier);

        //
        // Summary:
        //     Gets a single object from SDB using ServiceDbId. Will throw an exception if multple data
        //     is found.
        //
        // Parameters:
        //   serviceDbId:
        //     The ServiceDbId for the table in SDB.
        Task<T> Select(int serviceDbId);

        //
        // Summary:
        //     Gets the name of the single property of the object model that specifies a Primary
        //     Identifier attribute.
        string GetUniqueIdentifierColumn();
    }
}
