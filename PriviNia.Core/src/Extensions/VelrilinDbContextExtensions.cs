/*
 * Finds one DataObject in the Velrilin EF Core context by a four-part address: data object code
 * against UrlPart, system interface code, partner system code and interface version. The string
 * overload builds a DataObjectPath and hands it to the DataObjectPath overload. The pointer
 * overload runs the same query from a SystemInterfaceDataObjectPointer.
 */
using Microsoft.EntityFrameworkCore;
using Velrilin.Core;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Linq;
using System.Threading.Tasks;
using PriviNia.Core.SystemInterface;

namespace PriviNia.Core.Extensions
{
    public static class VelrilinDbContextExtensions
    {
        public static Task<DataObject> FindDataObjectAsync(this VelrilinDbContext context, string dataObjectPath)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // Parsing of the path string happens in the DataObjectPath constructor. The inner task
            // is returned directly, so this overload needs no await.
            var dataObjectPointer = new DataObjectPath(dataObjectPath);

            return FindDataObjectAsync(context, dataObjectPointer);
        }

        public static async Task<DataObject> FindDataObjectAsync(this VelrilinDbContext context, SystemInterfaceDataObjectPointer dataObjectPointer)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }
            if (dataObjectPointer == null)
            {
                throw new ArgumentNullException(nameof(dataObjectPointer));
            }

            // The chained Where calls combine as AND into one query. SingleOrDefaultAsync yields
            // null when nothing matches and throws when more than one row matches.
            return await context.DataObjects
                .Where(d => d.UrlPart == dataObjectPointer.DataObjectCode)
                .Where(d => d.SystemInterface.Code == dataObjectPointer.SystemInterfaceCode)
                .Where(d => d.SystemInterface.PartnerSystem.Code == dataObjectPointer.PartnerSystemCode)
                .Where(d => d.SystemInterface.Version == dataObjectPointer.SystemInterfaceVersion)
                .SingleOrDefaultAsync();
        }

        public static async Task<DataObject> FindDataObjectAsync(this VelrilinDbContext context, DataObjectPath dataObjectPath)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }
            if (dataObjectPath == null)
            {
                throw new ArgumentNullException(nameof(dataObjectPath));
            }

            // This is the same filter as the pointer overload, read from the path's properties, so
            // any change to the matching rules has to be made in both.
            return await context.DataObjects
                .Where(d => d.UrlPart == dataObjectPath.DataObjectCode)
                .Where(d => d.SystemInterface.Code == dataObjectPath.SystemInterfaceCode)
                .Where(d => d.SystemInterface.PartnerSystem.Code == dataObjectPath.PartnerSystemCode)
                .Where(d => d.SystemInterface.Version == dataObjectPath.SystemInterfaceVersion)
                .SingleOrDefaultAsync();
        }
    }
}
