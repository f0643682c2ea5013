/*
 * The application pools section, kept as a list that starts empty so entries can be added without
 * a null check.
 */
using System.Collections.Generic;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections
{
    public class ApplicationPools
    {
        public List<ApplicationPool> ApplicationPoolsInformation { get; set; } = new List<ApplicationPool>();
    }
}
