/*
 * Describes one hardware test by code, description and argument list.
 */
namespace QuameTix
{
    public class HwTest
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public string[] Args { get; set; }
    }
}
