using System.Text;
using UnityEngine;

public class GlobalPath
{
    public const string URI_HTTP                            = "http://";
    public const string URI_FILE                            = "file:///";
    public const string DIR_ASSET                           = "Assets/";
    public const string DIR_ASSET_SCRIPT                    = "Assets/_Script/";
    public const string DIR_ASSET_SCRIPT_UI                 = "Assets/_Script/UI/";
    public const string DIR_ASSET_SCRIPT_UICONTROL          = "Assets/_Script/UIControl/";
    public const string DIR_ASSET_SETTINGS                  = "Assets/_Setting/";
    public const string DIR_ASSET_DATA                      = "Assets/_Asset/Dat";
    public const string DIR_ASSET_FONT                      = "Assets/_Asset/Font/";
    public const string DIR_ASSET_MANIFEST                  = "Assets/_Asset/Manifest/";
    public const string DIR_ASSET_SOUND                     = "Assets/_Asset/Sound";
    public const string DIR_ASSET_UI                        = "Assets/_Asset/UI";
    public const string DIR_ASSET_UI_MATERIAL               = "Assets/_Asset/UI.Material";
    public const string DRI_ASSET_EFFECT                    = "Assets/_ART/UI/Effect";

    public const string DIR_ART                             = "Assets/_ART/";
    public const string DIR_ASSET_ANIMATION                 = "Assets/_ART/Model/Animation/";
    public const string DIR_ASSET_CHARACTER                 = "Assets/_ART/Model/Character/";
    public const string DIR_ASSET_EFFECT_FBX                = "Assets/_ART/Effect/3D/";
    public const string DIR_ASSET_NOTIFYDATA                = "Assets/_ART/NotifyData/";
    public const string DIR_ASSET_NOTIFYDATA_TEMP           = "Assets/_ART/NotifyData-temp/";
    public const string DIR_ASSET_UI_PARTICLE               = "Assets/_ART/UI/Particle";
    public const string DIR_ASSET_WEAPON                    = "Assets/_ART/Model/Weapon/";

    public const string DIR_CACHE_MOVIE                     = "Movie";
    public const string DIR_FILE_TARGET                     = "android"; // iOS
    public const string DIR_PROJECT_LOCAL_DATA              = "Bundle/";
#if !UNITY_ANDROID
    //iOS
    public const string DIR_PROJECT_ASSET_BUNDLE            = "Bundle/ios/assets/";
    public const string DIR_PROJECT_ASSET_FTP               = "Bundle/ios/ftp_assets/";
    public const string DIR_GAME_ASSET_BUNDLE               = "AssetBundle/ios/";
#else
    //Android
    public const string DIR_PROJECT_ASSET_BUNDLE            = "Bundle/android/assets/";
    public const string DIR_PROJECT_ASSET_FTP               = "Bundle/android/ftp_assets/";
    public const string DIR_GAME_ASSET_BUNDLE               = "AssetBundle/android/";
#endif
    public const string DIR_STREAMING_ASSETS                = "Assets/StreamingAssets/";
    
    public const string DIR_DAT                             = "dat/";
    public const string DIR_FONT                            = "font/";
    public const string DIR_IMAGE                           = "image/";
    public const string DIR_SOUND                           = "sound/";
    public const string DIR_UI                              = "ui/";
    public const string DIR_UI_PARTICLE                     = "pe/";

    public const string DIR_ANIMATION                       = "Animation/";
    public const string DIR_CURSOR                          = "Cursor/";
    public const string DIR_EFFECT                          = "Effect/";
    public const string DIR_ICON                            = "Icon/";
    public const string DIR_JSON                            = "Json/";
    public const string DIR_MOVIE                           = "Movie/";
    public const string DIR_MODEL                           = "Model/";
    public const string DIR_PLAYER                          = "Player/";
    public const string DIR_NOTIFYDATA                      = "Notify/";
    public const string DIR_SCENE                           = "Scene/";
    public const string DIR_PROFILE                         = "Profile/";
    public const string DIR_SAVE                            = "Save/";
    public const string DIR_WEAPON                          = "Weapon/";

    public const string CONFIG_XML                          = "Config.xml";
    public const string FILE_IP_XML                         = "FileIP.xml";
    public const string GAME_IP_XML                         = "GameIP.xml";
    public const string SPRITES_DAT                         = "Sprites.dat";

    public const string ASSET_BUNDLE_XML                    = "Bundle.xml";
    public const string ASSET_BUNDLE_HASH_XML               = "BundleHash.xml";
    public const string ASSET_BUNDLE_NAME_XML               = "BundleName.xml";
    public const string ASSET_LIST_XML                      = "AssetList.xml";
    public const string ASSET_VERSION_XML                   = "AssetVersion.xml";
    public const string APP_UPDATE_LIST_XML                 = "AssetUpdateList-APP.xml";
    public const string FTP_UPDATE_LIST_XML                 = "AssetUpdateList-FTP.xml";
    public const string UPDATE_LIST_XML                     = "UpdateList.xml";

    public const string UPLOAD_PICTURE_ASPX                 = "PhotoUpload.aspx";

    public const string APP_UPDATE_BUNDLE_XML               = "AssetBundle.xml";

    public const string APP_STARTUP_PREPACK_XML             = "StartupPrepack.xml";
    
    public const string APP_STARTUP_PREPACK_ZIP             = "File-0";

    public const string APP_APPEND_PREPACK_ZIP              = "File-1";

    public const string APP_ASSET_PREPACK_XML               = "AssetPrepack.xml";
    
    public const string EXT_NotifyData          = "_NotifyData";
    public const string EXT_ASSET               = ".asset";
    public const string EXT_BYTE                = ".bytes";
    public const string EXT_CS                  = ".cs";
    public const string EXT_DAT                 = ".dat";
    public const string EXT_FBX                 = ".FBX";
    public const string EXT_JPEG                = ".jpeg";
    public const string EXT_JPG                 = ".jpg";
    public const string EXT_JSON                = ".json";
    public const string EXT_MATERIAL            = ".mat";
    public const string EXT_META                = ".meta";
    public const string EXT_MP3                 = ".mp3";
    public const string EXT_OGG                 = ".ogg";
    public const string EXT_PNG                 = ".png";
    public const string EXT_PREFAB              = ".prefab";
    public const string EXT_SCENE               = ".unity";
    public const string EXT_XML                 = ".xml";
    public const string EXT_FONT                = ".ttf";
    public const string EXT_PHP                 = ".php";

    public  const string EXT_MP4                = ".mp4"; 

    public static void CreateDir(string dir)
    {
        if (!System.IO.Directory.Exists(dir))
        {
            System.IO.Directory.CreateDirectory(dir);
        }
    }

    public static string ProjectPath
    {
        get
        {
            if (!Application.isEditor)
            { return string.Empty; }

            StringBuilder sb = new StringBuilder(Application.dataPath);
            sb.Replace("/Assets", "/");
            if (!sb.ToString().EndsWith("/"))
            { sb.Append("/"); }
            return sb.ToString();
        }
    }

    public static string[] DIR_ASSET_IMAGES = { "Assets/_ART/UI/Image", "Assets/_ART/UI/Texture", "Assets/_Asset/Image", "Assets/_Asset/RawImage" };
}
