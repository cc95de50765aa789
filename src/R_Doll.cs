/// <summary>
/// 公仔表
/// </summary>
public class R_Doll
{
    public ushort ID;
    public string Name;
    public string SpriteName;
    public ushort EffectID;
    public byte Style;
    public string Caption;
    public ushort NewSign;
    public ushort NumKind1;
    public ushort NumMethod1;
    public ushort NumValue1;
    public ushort NumKind2;
    public ushort NumMethod2;
    public ushort NumValue2;
    public ushort NumKind3;
    public ushort NumMethod3;
    public ushort NumValue3;
    public string Description;

    //! 類型圖片
    public string Style_SpriteName
    {
        // Style is used directly as the index into GlobalConst.DollStyleSprite, so each Style in
        // the table needs a matching entry there.
        get { return GlobalConst.DollStyleSprite[Style]; }
    }
}
