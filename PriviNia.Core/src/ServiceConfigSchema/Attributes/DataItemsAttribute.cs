/*
 * Collects the values of one named property from every row of an entity set and keeps them, in
 * enumeration order, as the attribute's available items.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Newtonsoft.Json.Schema;

namespace PriviNia.Core.ServiceConfigSchema.Attributes;

/// <summary>
/// Used to set the collection of values from DB contexts
/// </summary>
public class DataItemsAttribute : Attribute
{
    public string Title { get; }

    public string[] AvailableItems { get; }

    public DataItemsAttribute(string title, Type type, DbContext context, string dataFieldName)
    {
        Title = title;
        var contextType = context.GetType();

        var items = new List<string>();

        // The supplied context only supplies its type; a new instance is created through its
        // parameterless constructor and disposed once the read is done.
        using (var newContext = (DbContext) Activator.CreateInstance(contextType))
        {
            foreach (var source in newContext.Set(type))
            {
                items.Add((string) source.GetType().GetProperty(dataFieldName).GetValue(source));
            }
        }

        AvailableItems = items.ToArray();
    }
}
