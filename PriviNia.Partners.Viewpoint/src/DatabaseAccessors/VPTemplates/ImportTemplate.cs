/*
 * Generic base templates that keep the object being imported and require each subclass to supply a
 * template name and a map from an int key to a function that reads one value from that object. The
 * two-parameter variant adds a sequence of line items with a separate map for line-item values.
 * The header object is fixed at construction, while the line items can be replaced later through
 * their setter.
 */
using System;
using System.Collections.Generic;
using Dapper;
using PriviNia.Partners.Viewpoint.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Viewpoint.Extensions;
using PriviNia.Partners.Viewpoint.Models;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors.VPTemplates
{
    public abstract class ImportTemplate<T>
    {
        public abstract string TemplateName { get; }

        public T ImportObject { get; }

        protected ImportTemplate(T importObject)
        {
            ImportObject = importObject;
        }

        /// <summary>
        /// Each function takes the import object and returns the value for the column its key
        /// names.
        /// </summary>
        public abstract Dictionary<int, Func<T, object>> ColumnData { get; }
        public void DoIt()
        {
            
        }
    }

    public abstract class ImportTemplate<THeader, TLineItem> : ImportTemplate<THeader>
    {
        public IEnumerable<TLineItem> ImportObjectLineItems { get; set; }
        /// <summary>
        /// The parameter shares the property's name, so the this qualifier is what makes the
        /// assignment reach the property.
        /// </summary>
        protected ImportTemplate(THeader importObject, IEnumerable<TLineItem> ImportObjectLineItems) : base(importObject)
        {
            this.ImportObjectLineItems = ImportObjectLineItems;
        }

        public abstract Dictionary<int, Func<TLineItem, object>> LineItemColumnData { get; }
        
    }
}
