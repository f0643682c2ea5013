/*
 * One port a product service listens on. Number is held as text, not as an integer.
 */
namespace VideoOS.Diagnostics.Tools.Core.SystemData.Elements
{
    public class ServicePort
    {
        public string Service { get; set; }
        public string Number { get; set; }
        public string Protocol { get; set; }
    }
}
