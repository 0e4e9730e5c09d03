using System;
using System.Collections.Generic;

namespace Zats.Services
{
    /// <summary>
    /// Class to hold values to communicate association nodes in JSON string
    /// </summary>
    public class AssociationNodes
    {
        public List<UInt16> Nodes { get; set; }
        
        /// <summary>
        /// Nodes stays null until assigned, so readers must allow for a missing list.
        /// </summary>
        public AssociationNodes()
        {

        }
    }
}
