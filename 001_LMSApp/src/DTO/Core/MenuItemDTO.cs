/*
 * One menu entry of ContextDTO.MenuItems: its label, link, icon and selected state.
 */
namespace LMS.App.DTO.Core
{
    public class MenuItemDTO
    {
        public string Text { get; set; }
        public string Identifier { get; set; }
        public string Url { get; set; }
        public string Icon { get; set; }
        public bool Selected { get; set; }
    }
}
