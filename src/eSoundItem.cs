// 音效編號 (R_Sound 的 ID)
public enum eSoundItem
{
    /// <summary>
    /// Several names share one constant, so the enum has duplicate values, and ToString on such a
    /// value may give any of the names that share it.
    /// </summary>
    Button_Normal = GlobalConst.soundClick,
    Button3 = GlobalConst.soundClick,
    ButtonDisabled = GlobalConst.soundAlert,
    CancelBotton = GlobalConst.soundClick,
    Error = GlobalConst.soundAlert,
    QAUITrigger = GlobalConst.soundMessage,
    RouletteRun = GlobalConst.soundRound,
    ActGoldGet = GlobalConst.soundReward,
    RouletteFail = GlobalConst.soundFail,
    QACorr = GlobalConst.soundCorrect,
    QAWrong = GlobalConst.soundFailed,
}
