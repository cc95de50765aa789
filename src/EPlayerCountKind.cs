// StaticSignCount 的計數編號
public enum EPlayerCountKind : byte
{
    Voting,
}
