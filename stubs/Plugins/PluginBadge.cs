// Stands in for Xam.Plugin.Badge: the number on the app's icon. The Host's headless phone shows no
// icon, so there is no number to clear.
namespace Plugin.Badge
{
    public static class CrossBadge
    {
        public static BadgeImplementation Current { get; } = new BadgeImplementation();
    }

    public class BadgeImplementation
    {
        /// <summary>Removes the number from the app's icon.</summary>
        public void ClearBadge()
        {
        }
    }
}
