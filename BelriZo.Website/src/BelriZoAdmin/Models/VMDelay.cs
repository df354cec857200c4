/*
 * Holds a delay time and a URL to return to afterwards.
 */
namespace BelriZoAdmin.Models
{
    public class VMDelay
    {
        public int DelayTime { get; set; }

        public string ReturnUrl { get; set; }
    }
}
