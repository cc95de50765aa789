/// <summary>
/// SERVER_KICK (System_1) 的斷線原因。NORMAL_EXIT / CLOSE_ICON 對應登出封包 (1,5) 的 GameExitType.Normal / HomeButton。
/// </summary>
public enum NETWORK_DISCONNECT : byte
{
    RELOGIN = 1,                    // 帳號重複登入
    LOCK_ACCOUNT = 2,               // 帳號鎖定
    LOGIN_PLAYER_MAX_NUM_FULL = 3,  // 伺服器人數已滿
    ChangeIP = 4,                   // 改連其他伺服器
    CREATCHARACTEREXCEED = 5,       // 建立角色超過上限
    NOTCBQUALIFER = 6,              // 資格不符
    NORMAL_EXIT = 25,
    CLOSE_ICON = 67,
    SYSTEM_MAINTAIN_69 = 69,
    DISCONNECT_70 = 70,
}
