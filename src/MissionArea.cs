/*
 * Drives one cell of a horizontally looping mission list: index 0 is a roulette entry gated by a
 * cooldown, and indexes 1 and 2 open other UIs. ScrollCellIndex fills the cell from
 * CStr.MidMission and registers it with the timer manager and the Roulette client message;
 * OnDisable unregisters both. The timer callbacks count _summonLastTime down and allow the
 * roulette once it reaches zero, while a Roulette message reloads the cooldown and the marker
 * visibility.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionArea : MonoBehaviour , ITimerProcess, IGameListener{

    [Header("任務專區")]
    public GameObject MissionObj;
    public LoopHorizontalScrollRect HorizontalScrollRect;
    public LayoutElement Layout;
    public Button MissionBtn;
    public Image MissionPic;
    public Text BtnLbl;
    public Image Back;
    public Text ColdTime;
    public Image Get;
    public Roulette RouReward;
    public Text BtnLbl2;

    private const ushort STRING_260 = 260;
    private const ushort STRING_261 = 261;
    private const ushort Message_133 = 133;


    private int index;
    private int _summonLastTime;
    private int summonhour, summonmin, summonsec;
    private bool _TrunRoult = false;
    void OnDisable()
    {
        UnitySingletonPersistent<TimerScaleManager>.Instance.RemoveProcess(this);
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.Roulette);
    }
    /// <summary>
    /// Called for each cell index the scroller shows; MidMission[idx] holds a sprite name at [0]
    /// and two string IDs at [1] and [2], which must parse as integers.
    /// </summary>
    public void ScrollCellIndex(int idx)
    {
        
        index = idx;
        BtnLbl.text = R_String.Get(System.Convert.ToInt32(CStr.MidMission[idx][1]));
        MissionPic.LoadSprite(CStr.MidMission[idx][0]);
        BtnLbl2.text = R_String.Get(System.Convert.ToInt32(CStr.MidMission[idx][2]));

        // The countdown text shows only on the roulette cell while a cooldown remains; that cell's
        // Get marker shows when the cooldown is zero, cells 1 and 2 always show it, and other
        // indexes hide it.
        ColdTime.gameObject.SetActive(idx == 0 && ShopTicketManager.Instance.getColdTime != 0);
        switch (idx)
        {
            case 0:
                Get.gameObject.SetActive(ShopTicketManager.Instance.getColdTime == 0);
                break;
            case 1:
                Get.gameObject.SetActive(true);
                break;
            case 2:
                Get.gameObject.SetActive(true);
                break;
            default:
                Get.gameObject.SetActive(false);
                break;
        }
        // Clearing first keeps a single click handler when the cell is reused for another index.
        MissionBtn.onClick.RemoveAllListeners();
        MissionBtn.onClick.AddListener(BtnOnClick);

        UnitySingletonPersistent<TimerScaleManager>.Instance.AddProcess(this);
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.Roulette);

        _summonLastTime = ShopTicketManager.Instance.getColdTime;
    }
    void BtnOnClick()
    {
        switch (index)
        {
            case 0:
                // _TrunRoult is set only by the timer callbacks, so before the first tick it is
                // false and the click shows a message instead of the roulette.
                if (!_TrunRoult)
                {
                    MessageDialog.ShowFloatText(Message_133);
                    AudioClipManager.Instance.PlaySound((int)eSoundItem.ButtonDisabled);
                }
                else
                {
                    AudioClipManager.Instance.PlaySound((int)eSoundItem.Button3);
                    RouReward.gameObject.SetActive(true);
                }
                break;
            case 1:
                AudioClipManager.Instance.PlaySound((int)eSoundItem.Button3);
                QAManager.Instance.ShowUIKind = 0;
                UIStation.Class<ADMissionUI>().Show();
                break;
            case 2:
                UIStation.Class<PlayGroundUI>().Show();
                AudioClipManager.Instance.PlaySound((int)eSoundItem.Button3);
                break;
        }

    }


    /// <summary>
    /// Splits the remaining seconds into hh:mm:ss; e.g. 3725 gives 3725/3600 = 1, 3725/60%60 = 2
    /// and 3725%60 = 5, shown as "01:02:05".
    /// </summary>
    void ITimerProcess.OnStart()
    {
        if (_summonLastTime == 0)
        {
            _TrunRoult = true;
            return;
        }
        _TrunRoult = false;
        summonhour = _summonLastTime / 3600;
        summonmin = _summonLastTime / 60 % 60;
        summonsec = _summonLastTime % 60;
        ColdTime.text = string.Format("{0:00}:{1:00}:{2:00}", summonhour, summonmin, summonsec);
    }

    void ITimerProcess.OnSecond()
    {
        if (_summonLastTime == 0)
        {
            _TrunRoult = true;
            return;
        }
        _TrunRoult = false;
        // The decrement happens before display, so at 1 second the text shows 00:00:00 and
        // _TrunRoult only turns true on the next tick; the countdown does not toggle ColdTime or
        // Get itself.
        _summonLastTime -= 1;
        summonhour = _summonLastTime / 3600;
        summonmin = _summonLastTime / 60 % 60;
        summonsec = _summonLastTime % 60;
        ColdTime.text = string.Format("{0:00}:{1:00}:{2:00}", summonhour, summonmin, summonsec);
    }

    void IGameListener.OnMessage(int observer)
    {
        switch (observer)
        {
            case (int)ClientObserver.Roulette:
                // Repeats the visibility rules of ScrollCellIndex and reloads the cooldown, so the
                // countdown restarts from ShopTicketManager's current value after a roulette
                // event.
                ColdTime.gameObject.SetActive(index == 0 && ShopTicketManager.Instance.getColdTime != 0);
                switch (index)
                {
                    case 0:
                        Get.gameObject.SetActive(ShopTicketManager.Instance.getColdTime == 0);
                        break;
                    case 1:
                        Get.gameObject.SetActive(true);
                        break;
                    case 2:
                        Get.gameObject.SetActive(true);
                        break;
                    default:
                        Get.gameObject.SetActive(false);
                        break;
                }
                _summonLastTime = ShopTicketManager.Instance.getColdTime;
                break;
        }
    }
}
