/*
 * The outcomes a test can end with, from passing to failing to run.
 */
namespace VideoOS.Diagnostics.Tools.Core.Enumerations
{
    public enum TestStatus
    {
        Passed,
        Warning,
        Failed,
        FailedToRun
    }
}
