// 玩家計數 (由伺服器更新，編號即索引)
public class StaticSignCount
{
    private ushort[] _counts;

    public StaticSignCount(int count)
    {
        _counts = new ushort[count];
    }

    public ushort GetCount(int id)
    {
        // Ids outside 0 to count-1 read as 0, like an untouched counter.
        return (id >= 0 && id < _counts.Length) ? _counts[id] : (ushort)0;
    }

    public void Update(ushort id, ushort count)
    {
        // An id past the size is ignored; a ushort id needs no lower-bound check.
        if (id < _counts.Length)
        {
            _counts[id] = count;
        }
    }
}
