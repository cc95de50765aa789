/// <summary>
/// Login result code stored as a byte; only SUCCESS, value 0, is named.
/// </summary>
public enum LOGIN_RESULT : byte
{
    SUCCESS = 0,
}
