/*
 * Drives the finals betting panel from the shared FinalsControl data. Init wires the yes and no
 * buttons to send choice 1 or 2 and starts in the wait frame. The SetFrame methods switch the
 * visible sub-panel for each phase, and the Update methods copy single fields from the data into
 * the view. Init must run first, because most methods read _control.
 */
using UnityEngine;

/// <summary>
/// 決賽押注面板，依 FinalsControl.Data 的階段切換顯示
/// </summary>
public class FinalsBet : MonoBehaviour
{
    public FinalsBetRect G_Bet;
    public FinalsBetGetScore G_GetScore;
    public FinalsBetSummup G_Summup;
    public GameObject[] ic_RankLevel;   //導遊等級圖，依等級顯示一張

    private FinalsControl _control;

    public void Init()
    {
        _control = CommonObject<FinalsControl>.Object;
        G_Bet.InitOnce();
        G_Bet.G_Yes.InitOnce();
        G_Bet.G_No.InitOnce();
        G_GetScore.InitOnce();
        G_Summup.InitOnce();
        G_Bet.G_Yes.ic_Button.onClick.AddListener(() => Choice(1));
        G_Bet.G_No.ic_Button.onClick.AddListener(() => Choice(2));
        SetFrame_Wait();
    }

    void Choice(byte choice)
    {
        // A click is dropped unless the data allows investing, even if the button is still
        // interactable.
        if (!_control.Data.CanInvest)
        {
            return;
        }
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        PlayerControl.CurrentControl.Send_Finals_BetChoice(choice);
    }

    void ShowOnly(GameObject go)
    {
        // Passing null hides both panels and turns the summary effect off, which gives the wait
        // state.
        G_Bet.ic_GameObject.SetActive(go == G_Bet.ic_GameObject);
        G_GetScore.ic_GameObject.SetActive(go == G_GetScore.ic_GameObject);
        G_Summup.ShowEffect(go == G_Summup.ic_GameObject);
    }

    #region 階段
    public void SetFrame_Wait()
    {
        ShowOnly(null);
    }

    public void SetFrame_GetPoint()
    {
        ShowOnly(G_GetScore.ic_GameObject);
        G_GetScore.Update_Points(_control.Data.SystemPoints);
    }

    public void SetFrame_BetStart()
    {
        ShowOnly(G_Bet.ic_GameObject);
        Update_CanInvest();
        Update_InvestPoints();
    }

    /// <summary>
    /// The response and end phases only refresh whether the betting buttons are enabled; the
    /// visible panel does not change.
    /// </summary>
    public void SetFrame_BetResponse()
    {
        Update_CanInvest();
    }

    public void SetFrame_BetEnd()
    {
        Update_CanInvest();
    }

    public void SetFrame_BetSummup()
    {
        ShowOnly(G_Summup.ic_GameObject);
    }
    #endregion

    #region 資料
    public void Update_CanInvest()
    {
        G_Bet.G_Yes.ic_Button.interactable = _control.Data.CanInvest;
        G_Bet.G_No.ic_Button.interactable = _control.Data.CanInvest;
    }

    public void Update_CurrentPoints()
    {
        G_Bet.ic_Score.text = _control.Data.CurrentPoints.ToString();
        // The effect plays only while points are above zero.
        G_Bet.Update_CurrentPoint_Effect(_control.Data.CurrentPoints > 0);
    }

    public void Update_InvestPoints()
    {
        FinalsData data = _control.Data;
        G_Bet.G_Yes.ic_TotalInvestPoints.text = data.Invest1_Points.ToString();
        G_Bet.G_No.ic_TotalInvestPoints.text = data.Invest2_Points.ToString();
        // Each side's effect turns on once that side has any invested points.
        G_Bet.G_Yes.Update_ChoiceEffect(data.Invest1_Points > 0);
        G_Bet.G_No.Update_ChoiceEffect(data.Invest2_Points > 0);
    }

    public void Update_OptionType()
    {
        // The prompt shows for any nonzero option type.
        G_Bet.ic_Prompt.gameObject.SetActive(_control.Data.OptionType != 0);
    }

    public void Update_SongData()
    {
        SingerSongData song = _control.SongData;
        G_Bet.G_Info.ic_Head.LoadPersonalImage(song.CardID, song.FBID);
        G_Bet.G_Info.ic_NickName.text = song.NickName;
        G_Bet.G_Info.ic_SongName.text = song.SongName;
    }

    public void Update_ImageRankLevel()
    {
        for (int i = 0; i < ic_RankLevel.Length; i++)
        {
            // Only the image whose index equals RankLevel is active; a level outside the array
            // leaves all of them hidden.
            ic_RankLevel[i].SetActive(i == _control.RankLevel);
        }
    }
    #endregion
}
