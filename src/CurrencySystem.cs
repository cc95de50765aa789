/*
 * Shows the player's diamond and gold counts from PlayerData and refreshes each text when
 * ClientListener sends the matching observer. Init must run once before messages can arrive.
 * OnDestroy drops both subscriptions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 鑽石與金幣列，點鑽石執行 DiamondAct
/// </summary>
public class CurrencySystem : MonoBehaviour, IGameListener
{
    public Text Diamond;
    public Text Gold;
    public Button DiamondBtn;

    public Action DiamondAct;

    public void Init()
    {
        Diamond.text = PlayerControl.CurrentControl.PlayerData.Diamond.ToString();
        Gold.text = PlayerControl.CurrentControl.PlayerData.Gold.ToString();
        // DiamondAct is read at click time, so it may be set or changed after Init; when it is
        // null, a click does nothing.
        DiamondBtn.onClick.AddListener(() =>
        {
            if (DiamondAct != null)
            {
                DiamondAct();
            }
        });
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.PlayerDiamond);
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.PlayerGold);
    }

    void OnDestroy()
    {
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.PlayerDiamond);
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.PlayerGold);
    }

    void IGameListener.OnMessage(int observer)
    {
        if (observer == (int)ClientObserver.PlayerDiamond)
        {
            Diamond.text = PlayerControl.CurrentControl.PlayerData.Diamond.ToString();
        }
        // These are two separate checks rather than else-if; each message updates only its own
        // text.
        if (observer == (int)ClientObserver.PlayerGold)
        {
            Gold.text = PlayerControl.CurrentControl.PlayerData.Gold.ToString();
        }
    }
}
