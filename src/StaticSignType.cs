// 玩家旗標編號
public enum StaticSignType
{
    FacebookCharUpdate,     // 已用 Facebook 大頭貼更新頭像
}
