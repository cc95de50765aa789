// Stand-in for the game's Java plug-in bridge (Plugins.Android.AndroidVideoBitmap): video thumbnails; no Android decoder here, so none is made
namespace Plugins.Android
{
    public static class AndroidVideoBitmap
    {
        public static void InitAndroidJavaClass()
        {
        }

        public static byte[] createVideoBitmapBytes(string filePath, int width, int height)
        {
            return null;
        }
    }
}
