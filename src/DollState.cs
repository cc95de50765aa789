// 公仔強化數值
public enum DollState : byte
{
}
