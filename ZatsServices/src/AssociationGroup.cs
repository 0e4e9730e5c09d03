using System;
using System.Collections.Generic;

namespace Zats.Services
{
    /// <summary>
    /// Class to hold values to communicate association groups in JSON string
    /// </summary>
    public class AssociationGroup
    {
        public Byte GroupId { get; set; }
        public List<UInt16> Nodes {  get; set; }
        public Byte[] CommandClasses { get; set; }
        public List<string> Profile { get; set; }

        /// <summary>
        /// Leaves every list and array null, so members absent from the JSON stay null after
        /// deserialization.
        /// </summary>
        public AssociationGroup()
        {
            
        }
    }
}
