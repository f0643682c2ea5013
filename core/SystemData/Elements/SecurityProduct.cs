namespace VideoOS.Diagnostics.Tools.Core.SystemData.Elements
{
    public class SecurityProduct
    {
        /// <summary>
        /// The texts of Enabled and UpToDate for a product that is on and up to date.
        /// </summary>
        public const string EnabledText = "Enabled";
        public const string UpToDateText = "Up to date";

        public string Name { get; set; }
        public string Enabled { get; set; }
        public string UpToDate { get; set; }
    }
}
