using VideoOS.Diagnostics.Tools.Core.Assembly;

namespace VideoOS.Diagnostics.Tools.Core.Scripts
{
    /// <summary>
    /// The SQL scripts the tool runs, by name. Each script is the file Scripts\&lt;name&gt;.sql of
    /// this library, embedded with the logical name "Scripts.&lt;name&gt;.sql" (the project file
    /// embeds every Scripts\*.sql so), for example "get_all_tables" is
    /// "Scripts.get_all_tables.sql".
    /// </summary>
    public static class Scripts
    {
        public static string GetScriptByName(string name)
        {
            return AssemblyHelper.GetEmbeddedFileContent("Scripts." + name + ".sql");
        }
    }
}
