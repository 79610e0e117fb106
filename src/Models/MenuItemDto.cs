/*
 * One menu entry with an icon, a title and a tag string.
 */
namespace DrareNia.Models
{
    public class MenuItemDto
    {
        public string Icon { get; set; }
        public string Title { get; set; }
        public string Tag { get; set; }
    }
}
