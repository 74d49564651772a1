using System.Collections.Generic;
using LMS.App.DTO.Security;

namespace LMS.App.DTO.Core
{
    /// <summary>
    /// The signed-in session: platform look, user and menu. MainMenuIdentifiers picks the main
    /// menu out of MenuItems.
    /// </summary>
    public class ContextDTO
    {
        public string PlatformName { get; set; }
        public string Logo { get; set; }
        public string MainColor { get; set; }
        public string SecondaryColor { get; set; }
        public UserDTO User { get; set; }
        public IEnumerable<MenuItemDTO> MenuItems { get; set; }
        public IEnumerable<string> MainMenuIdentifiers { get; set; }
    }
}
