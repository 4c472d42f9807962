/*
 * Defines a fixed set of five organization list slots. Each slot is an OrgList holding an on/off
 * flag, a list name, and a column name and value to filter on. The employee and equipment
 * components both embed this type.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.Integrations.SpectrumApeMobile
{
    public class OrgLists
    {
        [Title("Organization List One")]
        public OrgList OrgListOne { get; set; }

        [Title("Organization List Two")]

        public OrgList OrgListTwo { get; set; }

        [Title("Organization List Three")]

        public OrgList OrgListThree { get; set; }

        [Title("Organization List Four")]

        public OrgList OrgListFour { get; set; }

        [Title("Organization List Five")]

        public OrgList OrgListFive { get; set; }
    }

    public class OrgList
    {
        [Title("Use Organization List")]
        public bool UseOrgList { get; set; }

        [Title("Organization List Name")]
        public string OrgListName { get; set; }

        /// <summary>
        /// ColumnName and Value are plain strings, and nothing here checks that the column exists.
        /// </summary>
        [Title("Name of Column to use as filter")]
        public string ColumnName { get; set; }

        [Title("Value to filter on")]
        public string Value { get; set; }
    }
    
}
