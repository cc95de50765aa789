using UnityEngine;
using System.Security.Cryptography;

// 全域環境設定

public static class GlobalDefine
{
    public const bool DUMP_DEBUG_MESSAGE = false;
    public static bool LOAD_EDITOR_ASSET
    {
        get
        {
#if UNITY_EDITOR
            return Application.isEditor;
#else
            return false;
#endif
        }
    }
    public static bool LOAD_FTP
    {
        get
        {
#if UNITY_EDITOR
            return true;
#else
            return true;
#endif
        }
    }
    public static bool DO_LOGIN
    {
        get
        {
            return true;
        }
    }

}
