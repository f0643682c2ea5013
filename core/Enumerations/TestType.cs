namespace VideoOS.Diagnostics.Tools.Core.Enumerations
{
    public enum TestType
    {
        PrerequisiteTest,
        /// <summary>
        /// A test of the collected system information, shown in the report.
        /// </summary>
        DiagnosticsTest
    }
}
