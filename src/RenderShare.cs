// 攝影機擷取畫面共用狀態
public class RenderShare
{
    // 擷取用的介面階層已設定
    public static bool LogingUIisSet;
}
