namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    /// <summary>
    /// Whether the ports the product's components need are free or held by the component; its
    /// ResultData is an AvailablePortsResults.
    /// </summary>
    public class AvailablePortsTest : TestBase
    {
    }
}
