namespace VideoOS.Diagnostics.Tools.Core.SystemData.Elements
{
    public class SecurityProduct
    {
        public string Name { get; set; }
        public string Enabled { get; set; }
        public string UpToDate { get; set; }
    }
}
