/*
 * Formats the search script as the SQL search tab does and checks that the user text lands exactly
 * once, inside an N-quoted nvarchar declaration, with its quotes doubled.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    public class SqlSearchTests
    {
        [Fact]
        public void SearchScriptFormattedAsTheTabDoesCarriesTheTextAsOneParameterValue()
        {
            // The quote tests escaping; the {0} shows that the inserted text is not formatted a
            // second time.
            string text = "O'Neil {0}";

            // As SQLSearchViewModel.ExecuteSqlSearch formats it.
            string query = String.Format(Core.Scripts.Scripts.GetScriptByName("search"), text.Replace("'", "''"));

            Assert.Single(Regex.Matches(query, Regex.Escape("O''Neil {0}")));
            Assert.Contains("DECLARE @search nvarchar(max) = N'O''Neil {0}';", query);
            Assert.Contains("@search = @search", query);
        }
    }
}
