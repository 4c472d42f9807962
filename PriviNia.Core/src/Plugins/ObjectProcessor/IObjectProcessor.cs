/*
 * Works on objects by name within an organization. It maps a name to its Type, processes an
 * object, finds one by an optional id or by a named filter value, and lists property names.
 * Objects are passed untyped, so GetObjectType gives the runtime type behind a name.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriviNia.Core.Plugins.ObjectProcessor
{
    public interface IObjectProcessor
    {
        Type GetObjectType(string objectName);
        Task ProcessObjectAsync(string objectName, int organizationId, object obj);
        Task<object> FindObject(string objectName, int organizationId, int? objectId = null);
        Task<object> FindObjectByFilter(string filterName, int organizationId, string filterValue);
        IEnumerable<string> GetObjectProperties(string objectName);
    }
}
