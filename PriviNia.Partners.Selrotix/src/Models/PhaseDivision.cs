using System;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    // Nov 8, 2019 Not used in project anywhere. Not sure why it was made, but logically
    // incorrect as it doesnt belong to the vendor directly and it is specfic build on 
    // a Vendor Group so it shouldn't relate to <see cref="Vendor"/>.
    [Obsolete("Don't use.")]
    public class PhaseDivision : ViewpointBaseWithGroup
    {
        /// <summary>
        /// bJCCD.Division
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// bJCCD.Description
        /// </summary>
        public string Description { get; set; }
    }
}
