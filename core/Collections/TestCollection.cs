using System.Collections.Generic;
using VideoOS.Diagnostics.Tools.Core.Tests;

namespace VideoOS.Diagnostics.Tools.Core.Collections
{
    /// <summary>
    /// The tests run on a site, with their results.
    /// </summary>
    public class TestCollection : List<TestBase>
    {
        public TestCollection()
        {
        }

        public TestCollection(IEnumerable<TestBase> tests) : base(tests)
        {
        }
    }
}
