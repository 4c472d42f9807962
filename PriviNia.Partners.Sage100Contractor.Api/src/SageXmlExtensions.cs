using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace PriviNia.Partners.Sage100Contractor.Api
{
    public static class SageXmlExtensions
    {
        /// <summary>
        /// Leaf elements with these names are left unwrapped by ExpandSageRefs even though they end
        /// in "ID".
        /// </summary>
        private static HashSet<string> IdsToIgnore = new HashSet<string>();

        static SageXmlExtensions()
        {
            IdsToIgnore.Add("ClassParentID");
            IdsToIgnore.Add("PaygroupID");
        }
		
		/// <summary>
		///	This function flatten sage xml payload by removing object ref wrappings
		/// input object xml looks like below
		/// <ObjectRef>
		///		<CostCodeID>ID</CostCodeID>
		///	</ObjectRef>
		///	output xml looks like below
		///	<CostCodeID>ID</CostCodeID>
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
        public static XElement FlattenSage100Xml(this XElement xml)
        {
            // ObjectRef wrappers must go first; FlattenMiscRefs then finds *Ref elements whose
            // only child is an ObjectID.
            return xml.FlattenObjectRefs().FlattenMiscRefs();
        }
		
		/// <summary>
		/// This function performs expands xml payload from sage
		/// 1. format dates
		/// 2. wrap elements with Ref inside *Ref elements
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
        public static XElement ExpandSage100Xml(this XElement xml)
        {
            // Dates are formatted before wrapping so they are still leaf elements;
            // MergeAdjacentRefs runs last because it needs the ObjectRef elements the earlier
            // steps create.
            return xml.FormatSageDates().ExpandSageRefs().ExpandMiscRefs().MergeAdjacentRefs();
        }

		/// <summary>
		///	This function flatten object xml payload by removing object ref wrappings
		/// input object xml looks like below
		/// <ObjectRef>
		///		<CostCodeID>ID</CostCodeID>
		///	</ObjectRef>
		///	output xml looks like below
		///	<CostCodeID>ID</CostCodeID>
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
        private static XElement FlattenObjectRefs(this XElement xml)
        {
            // Each step works on a copy, so the caller's element is never changed.
            var e = new XElement(xml);
            // Only ObjectRef elements with child elements are unwrapped; empty ones are left in
            // place.
            var objRefs = ((IEnumerable)e.XPathEvaluate("//ObjectRef[*]")).Cast<XElement>().ToList();

            foreach (var @ref in objRefs)
            {
                foreach (var node in @ref.Elements())
                {
                    // Adding an element that already has a parent copies it, so the originals go
                    // away only when the ObjectRef is removed below.
                    @ref.AddBeforeSelf(node);
                }
            }
            objRefs.ForEach(or => or.Remove());

            return e;
        }
		
		/// <summary>
		/// This function replaces the ObjectID child of each *Ref element with its value.
		/// input xml looks like below
		/// <VendorRef>
		///		<ObjectID>2047</ObjectID>
		/// </VendorRef>
		/// output xml looks like below
		/// <VendorRef>2047</VendorRef>
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
        private static XElement FlattenMiscRefs(this XElement xml)
        {
            var e = new XElement(xml);
            var objIds = e.XPathSelectElements("//ObjectID").Select(objectId => objectId.Parent).Where(parent => parent.Name.LocalName.EndsWith("Ref")).Distinct().ToList();
            foreach (var refNode in objIds)
            {
                // A *Ref element holding more than one child element, such as a merged pair of
                // ObjectIDs, is left as it is.
                if (refNode.Elements().Count() != 1)
                {
                    continue;
                }
                var innerNode = refNode.Elements().Single();
                // Setting Value replaces all children with text, turning
                // <VendorRef><ObjectID>2047</ObjectID></VendorRef> into
                // <VendorRef>2047</VendorRef>.
                refNode.Value = innerNode.Value;
            }
            return e;
        }

		/// <summary>
		/// This function formats the value for dates.
		/// example: input => 11/17/2017 output => 2017-11-17
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
        private static XElement FormatSageDates(this XElement xml)
        {
            var e = new XElement(xml);
            var datesList =
                e.XPathSelectElements("//*[not(*)]").Where(leafNode => leafNode.Name.LocalName.Contains("Date")).ToList();
            foreach (var xElement in datesList)
            {
                // Empty values are left as they are; parsing uses the invariant culture, so
                // 11/17/2017 reads as month/day.
                if (string.IsNullOrWhiteSpace(xElement.Value))
                {
                    continue;
                }
                var formattedDate = Convert.ToDateTime(xElement.Value, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
                xElement.Value = formattedDate;
            }
            return e;
        }
		
		/// <summary>
		/// This function wraps every leaf element with ID suffix or FiscalYear element in an ObjectRef element.
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
        private static XElement ExpandSageRefs(this XElement xml)
        {
            var e = new XElement(xml);

            // FiscalYear is the one non-ID name that is also wrapped.
            var idPairs = e.XPathSelectElements("//*[not(*)]").Where(leafNode => leafNode.Name.LocalName.EndsWith("ID") || leafNode.Name.LocalName == "FiscalYear")
                            .Where(leafNode => !IdsToIgnore.Contains(leafNode.Name.LocalName))
                            .ToList();

            // IDs that already sit inside a *Ref element are left alone so they are not wrapped
            // twice.
            foreach (var idNode in idPairs.Where(idNode => !idNode.Parent.Name.LocalName.EndsWith("Ref")))
            {
                // The element is serialised before being renamed so an unchanged copy can be
                // nested inside the new ObjectRef.
                var idString = idNode.ToString();

                idNode.Name = "ObjectRef";
                idNode.Value = "";
                idNode.Add(XElement.Parse(idString));
            }
            return e;
        }

		/// <summary>
		/// This function moves the value of every leaf element that ends with "Ref" into an ObjectID element.
		/// 
		/// input xml looks like below
		/// <VendorRef>2047</VendorRef>
		/// output xml looks like below
		/// <VendorRef>
		///		<ObjectID>2047</ObjectID>
		///	</VendorRef>
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
        private static XElement ExpandMiscRefs(this XElement xml)
        {
            var e = new XElement(xml);

            // ObjectRef is excluded so an empty ObjectRef is not given an ObjectID child.
            var xPairs = e.XPathSelectElements("//*[not(*)]").Where(leaf => leaf.Name.LocalName.EndsWith("Ref"))
                .Where(leaf => leaf.Name.LocalName != "ObjectRef").ToList();

            foreach (var refLeaf in xPairs)
            {
                var idString = refLeaf.Value;

                refLeaf.Value = "";
                refLeaf.Add(new XElement("ObjectID", idString));
            }

            return e;
        }

		/// <summary>
		/// This function merges multiple ObjectRef children of one element into the first ObjectRef.
		/// input xml looks like below
		/// <FromProjectRef>
		///		<ObjectRef>
		///			<ObjectID>P2</ObjectID>
		///		</ObjectRef>
		///		<ObjectRef>
		///			<ObjectID>Dept</ObjectID>
		///		</ObjectRef>
		///	</FromProjectRef>
		///		
		/// output xml looks like below
		/// <FromProjectRef>
		///		<ObjectRef>
		///			<ObjectID>P2</ObjectID>
		///			<ObjectID>Dept</ObjectID>
		///		</ObjectRef>
		///	</FromProjectRef>
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
        private static XElement MergeAdjacentRefs(this XElement xml)
        {
            var e = new XElement(xml);

            // Any element with an ObjectRef child is checked, including those holding just one.
            var nodesContainingObjectRef = e.XPathSelectElements("//*[ObjectRef]").ToList().ToList();
            foreach (var element in nodesContainingObjectRef)
            {
                var refNodes = new List<XElement>();
                var refs = element.Elements();

                // refs is a lazy sequence, so Count and ElementAt re-read the current children on
                // every pass.
                for (int i = 0; i < refs.Count(); i++)
                {
                    var r = refs.ElementAt(i);
                    if (r.Name.LocalName == "ObjectRef")
                    {
                        refNodes.Add(r);
                    }

                    var unCommittedRefNode = refNodes.Count > 1;
                    // Merging happens only at the last child, so every ObjectRef of an element
                    // merges into the first, even when other elements sit between them.
                    if (((i + 1) == refs.Count()) & unCommittedRefNode)
                    {
                        foreach (var objectRef in refNodes.Skip(1).ToList())
                        {
                            // Each extra ObjectRef must hold exactly one child element or Single
                            // throws.
                            refNodes.First().Add(new XElement(objectRef.Elements().Single()));
                            objectRef.Remove();
                        }

                        refNodes = new List<XElement>();
                    }
                }
            }

            return e;
        }
    }
}
