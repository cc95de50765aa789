// 角色建立/編輯結果 (CStr.CreateRoleResults 的索引)
public enum CreateCharacterResult : byte
{
    SUCCESS,
    GENDER,
}
