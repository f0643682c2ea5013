namespace VideoOS.Diagnostics.Tools.Core.SystemData.Elements
{
    /// <summary>
    /// A running process that a dump can be made of.
    /// </summary>
    public class ProcessItem
    {
        public string Name { get; set; }
        public int Id { get; set; }
    }
}
