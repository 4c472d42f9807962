/*
 * Keeps three name-keyed registries that subclasses fill through the Register methods: processors
 * that receive a deserialized object and an organization id, filtered lookups that receive an
 * organization id and a filter string, and a map from name to CLR type. The public methods then
 * dispatch by name and throw ArgumentOutOfRangeException for unregistered names. FindObject has
 * two paths: it loads one row by key from the shared DbContext using the registered type, or it
 * calls the registered processor with no object. Registration uses Dictionary.Add, so registering
 * a name twice throws.
 */
using PriviNia.Core.Extensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace PriviNia.Core.Plugins.ObjectProcessor
{
    public abstract class ObjectProcessor : IObjectProcessor
    {
        public DbContext Context { get; private set; }

        public Type GetObjectType(string objectName)
        {
            // TryGetValue leaves objectType null for unknown names, so this returns null instead
            // of throwing.
            ObjectTypes.TryGetValue(objectName, out var objectType);
            return objectType;
        }

        /// <summary>
        /// Wrappers that deserialize the incoming object to the registered type before calling the
        /// subclass processor.
        /// </summary>
        private readonly Dictionary<string, Func<object, int, Task<object>>> ObjectProcessors = new Dictionary<string, Func<object, int, Task<object>>>();
        private readonly Dictionary<string, Func<int, string, Task<IEnumerable<object>>>> ObjectProcessorsFiltered = new Dictionary<string, Func<int, string, Task<IEnumerable<object>>>>();
        /// <summary>
        /// Filled both by RegisterObjectType and by every RegisterObjectProcessor call, so one name
        /// cannot go through both methods.
        /// </summary>
        private readonly Dictionary<string, Type> ObjectTypes = new Dictionary<string, Type>();

        protected ObjectProcessor(DbContext context)
        {
            Context = context;
        }

        protected void RegisterObjectProcessor<T>(string objectName, Func<T, int, Task<object>> processor = default)
        {
            // Without a processor only the type is recorded, so FindObject with an id still works
            // but ProcessObjectAsync for that name throws.
            if (processor != default)
            {
                ObjectProcessors.Add(objectName, (obj, orgId) =>
                {
                    // FindObject without an id passes a default object through this
                    // deserialization.
                    return processor.Invoke(obj.Deserialize<T>(), orgId);
                });
            }

            ObjectTypes.Add(objectName, typeof(T));
        }

        protected void RegisterObjectProcessor<T>(Func<T, int, Task<object>> processor)
        {
            // The key is the type's simple name, so a type named Order registers under "Order".
            RegisterObjectProcessor(typeof(T).Name, processor);
        }

        protected void RegisteredObjectProcessorFiltered<T>(string filterName, Func<int, string, Task<IEnumerable<object>>> processor)
        {
            ObjectProcessorsFiltered.Add(filterName, (orgId, filterValue) =>
            {
                return processor.Invoke(orgId, filterValue);
            });
        }

        protected void RegisterObjectType<T>(string name = null)
        {
            var objectType = typeof(T);
            // A null name falls back to the type's simple name, as in the generic processor
            // overload.
            name = name ?? objectType.Name;
            ObjectTypes.Add(name, objectType);
        }

        public Task ProcessObjectAsync(string objectName, int organizationId, object obj)
        {
            if (!ObjectProcessors.ContainsKey(objectName))
            {
                throw new ArgumentOutOfRangeException(nameof(objectName), "No object with that name is registered for processing.");
            }

            return ObjectProcessors[objectName].Invoke(obj, organizationId);
        }

        public async Task<object> FindObject(string objectName, int organizationId, int? objectId = default)
        {
            // Any supplied id, including 0, takes the key lookup path, because only a null int?
            // equals default here.
            if (objectId != default)
            {
                var type = GetObjectType(objectName);
                if (type == default)
                {
                    throw new ArgumentOutOfRangeException(nameof(objectName), "Object type not registered");
                }

                // The key values are passed in the order organizationId, objectId. No processor
                // runs on this path.
                return Context.Find(type, organizationId, objectId);
            }

            if (!ObjectProcessors.ContainsKey(objectName))
            {
                throw new ArgumentOutOfRangeException(nameof(objectName), $"No object with name {objectName} is registered for processing.");
            }

            // The processor receives a default object and must build its result from the
            // organization id alone.
            return await ObjectProcessors[objectName].Invoke(default, organizationId);
        }

        public async Task<object> FindObjectByFilter(string filterName, int organizationId, string filterValue)
        {
            // Values that are empty or only whitespace are rejected before any lookup.
            if (string.IsNullOrEmpty(filterValue.Trim()))
            {
                throw new ArgumentNullException("Filter value is required.");
            }

            if (!ObjectProcessorsFiltered.ContainsKey(filterName))
            {
                throw new ArgumentOutOfRangeException(nameof(filterName), $"No object with name {filterName} is registered for processing.");
            }

            return await ObjectProcessorsFiltered[filterName].Invoke(organizationId, filterValue);
        }

        public IEnumerable<string> GetObjectProperties(string objectName)
        {
            if (!ObjectTypes.ContainsKey(objectName))
            {
                throw new ArgumentOutOfRangeException($"No object registered with the name {objectName}.");
            }

            // Lists public property names of the registered type, materialized so that later calls
            // are not affected.
            return ObjectTypes[objectName].GetProperties().Select(p => p.Name).ToList();
        }
    }
}
