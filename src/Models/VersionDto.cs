/*
 * Four string fields, with bloqueo held as text rather than a bool.
 */
namespace DrareNia.Models
{
    public class VersionDto
    {
        public string version { get; set; }
        public string url { get; set; }
        public string bloqueo { get; set; }
        public string msjbloqueo { get; set; }
    }
}
