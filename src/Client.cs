/*
 * Holds the game server address and the file-server https switch as static settings, and wraps the
 * device id and quitting.
 */
using UnityEngine;

public class Client
{
    public static readonly Client Instance = new Client();

    public static string GameServerIP = string.Empty;
    public static bool IsHttpsFileIP;

    public string DeviceIMEI
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    public void Quit()
    {
        Application.Quit();
    }
}
