// 玩家旗標 (由伺服器更新，編號即索引)
public class StaticSign
{
    private byte[] _signs;

    public StaticSign(int count)
    {
        _signs = new byte[count];
    }

    public bool HasSign(int id)
    {
        // Negative or too-large ids give false, and any nonzero byte counts as set.
        return id >= 0 && id < _signs.Length && _signs[id] != 0;
    }

    public void Update(ushort id, byte value)
    {
        // Ids at or past the constructor's count are dropped silently.
        if (id < _signs.Length)
        {
            _signs[id] = value;
        }
    }
}
