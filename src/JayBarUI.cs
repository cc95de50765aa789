/*
 * Screen for bar missions. Create wires the back button, two tab toggles and one Get button per
 * slot. OnShowForm refreshes the rows and then subscribes to the BarMission and BarReflash
 * notifications; OnHideForm unsubscribes. Refresh takes the achievement or daily list from
 * BarManager and fills one slot per mission. A slot's button is enabled only when the mission's
 * reward is unclaimed and its progress has reached the target. GetReward uses _list from the
 * latest Refresh, so a slot index always matches the row the player sees.
 */
using System.Collections.Generic;

/// <summary>
/// 酒吧任務畫面，列出 BarManager 的每日任務與成就並領取獎勵
/// </summary>
public class JayBarUI : UIController, IGameListener
{
    private JayBarView _view;
    private List<R_BarMission> _list = new List<R_BarMission>();

    protected override void Create()
    {
        _view = PrefabObject.GetComponent<JayBarView>();
        _view.BackBtn.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            Hide();
        });
        _view.DailyTab.onValueChanged.AddListener(on =>
        {
            // Only a change to on refreshes, so turning a tab off does nothing.
            if (on)
            {
                Refresh();
            }
        });
        _view.AchieveTab.onValueChanged.AddListener(on =>
        {
            if (on)
            {
                Refresh();
            }
        });
        for (int i = 0; i < _view.ic_Get.Length; i++)
        {
            // The index is copied so each closure keeps its own slot number; capturing i directly
            // would give every button the final loop value.
            int idx = i;
            _view.ic_Get[i].onClick.AddListener(() => GetReward(idx));
        }
        EventHandler.OnShowForm = OnShowForm;
        EventHandler.OnHideForm = OnHideForm;
    }

    // BarManager 建立時會送出 BarReflash，所以先 Refresh 再聽
    void OnShowForm()
    {
        Refresh();
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.BarMission);
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.BarReflash);
    }

    void OnHideForm()
    {
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.BarMission);
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.BarReflash);
    }

    protected override void OnBackPressed()
    {
        Hide();
    }

    void Refresh()
    {
        // Whenever the achievement tab is not on, the daily list is shown.
        _list = _view.AchieveTab.isOn ? BarManager.Instance.AchieveMission : BarManager.Instance.DailyMission;
        PlayerData player = PlayerControl.CurrentControl.PlayerData;
        for (int i = 0; i < _view.ic_Item.Length; i++)
        {
            // Slots beyond the mission count are hidden, and missions beyond the slot count are
            // not shown at all.
            _view.ic_Item[i].SetActive(i < _list.Count);
            if (i >= _list.Count)
            {
                continue;
            }
            R_BarMission mission = _list[i];
            int count = player.StaticSignCount.GetCount(mission.Mark);
            bool claimed = player.StaticSign.HasSign(mission.EndMark);
            _view.ic_Desc[i].text = mission.Desc;
            _view.ic_Progress[i].text = string.Format("{0}/{1}", count, mission.MarkNum);
            _view.ic_Reward[i].text = mission.Reward;
            // For example, with MarkNum 5, count 5 and no EndMark sign the button is enabled; once
            // EndMark is set it stays disabled.
            _view.ic_Get[i].interactable = !claimed && count >= mission.MarkNum;
        }
    }

    // 領取獎勵，結果由 BarManager.ShowMsg 顯示
    void GetReward(int idx)
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        // The reward text is handed to BarManager before the request is sent.
        BarManager.Instance.GetRewardMsg(_list[idx].Reward);
        PlayerControl.CurrentControl.Send_GetJBReward(_list[idx].No);
    }

    void IGameListener.OnMessage(int observer)
    {
        // The same listener could be registered for other observers, so only the two bar
        // notifications trigger a refresh.
        if (observer == (int)ClientObserver.BarMission || observer == (int)ClientObserver.BarReflash)
        {
            Refresh();
        }
    }
}
