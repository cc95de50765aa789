// Stand-in for the game's Java plug-in bridge (Plugins.Android.Guid): a new random UUID as text
namespace Plugins.Android
{
    public static class Guid
    {
        public static string NewGuid()
        {
            return System.Guid.NewGuid().ToString();
        }
    }
}
