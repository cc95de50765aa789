// Stand-in for Prime31 Etcetera for Android: text-to-speech and local notifications; keeps the ids and shows nothing
namespace Prime31
{
    public class EtceteraAndroid
    {
        static int s_LastId;

        public static void initTTS()
        {
        }

        public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode = -1)
        {
            return requestCode != -1 ? requestCode : ++s_LastId;
        }

        public static void cancelNotification(int notificationId)
        {
        }
    }
}
