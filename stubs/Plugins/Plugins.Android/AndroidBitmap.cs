// Stand-in for the game's Java plug-in bridge (Plugins.Android.AndroidBitmap): picture thumbnails; no Android here, so the file's own bytes are handed back
using System.IO;

namespace Plugins.Android
{
    public static class AndroidBitmap
    {
        public static void InitAndroidJavaClass()
        {
        }

        public static byte[] createSampleBitmapBytes(string filePath, int width, int height)
        {
            return File.Exists(filePath) ? File.ReadAllBytes(filePath) : null;
        }
    }
}
