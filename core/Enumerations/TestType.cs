namespace VideoOS.Diagnostics.Tools.Core.Enumerations
{
    public enum TestType
    {
        PrerequisiteTest
    }
}
