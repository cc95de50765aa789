/// <summary>
/// 離開遊戲詢問 (MessageDialogKind.Quit) 的視窗：同 Message_01，按鈕執行確認，返回鍵取消
/// </summary>
public class Message_07 : Message_01
{
}
