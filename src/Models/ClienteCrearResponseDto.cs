/*
 * Response of the enroll and re-enroll calls: status, an integer value and a message.
 */
namespace DrareNia.Models
{
    public class ClienteCrearResponseDto
    {
        public bool status { get; set; }
        public int value { get; set; }
        public string? msg { get; set; }
    }
}
