/*
 * Controls the capsule-machine screen. Create binds the GachaView buttons to GachaManager calls
 * and shows the player's currencies, while the show and hide events register currency listeners
 * and open or close the manager. Update polls the manager's flags and timestamps each frame to run
 * the pull reveal: draw animation, prize panel, one-by-one results and, for multi-item pulls,
 * automatic advancing through BtnPanel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GashaponUI : UIController,IGameListener {

    public GachaView _View;
    private PlayerData _player;
	
    protected override void Create()
    {
		_View = PrefabObject.GetComponent<GachaView>();
        _player = PlayerControl.CurrentControl.PlayerData;
        
        _View.BackBtn.onClick.AddListener(GoBack);
        _View.ExchangeGold.onClick.AddListener(ExchangeGold);
        _View.GoShop.onClick.AddListener(GoShop);
        _View.Btn_R.onClick.AddListener(Btn_R);
        _View.Btn_L.onClick.AddListener(Btn_L);
        _View.ViewBtn.onClick.AddListener(ViewBtn);
        _View.BtnSkip.onClick.AddListener(BtnSkip);
        _View.BtnPanel.onClick.AddListener(BtnPanel);
        _View.BtnOne_Receive.onClick.AddListener(BtnReceive);
        _View.BtnTen_Receive.onClick.AddListener(BtnReceive);

        // Codes for Check_Status: the first-pull buttons 0 and 2 ask for confirmation, the repeat
        // buttons 1 and 3 send at once, and 2 and 3 request ten.
        _View.BtnOne.onClick.AddListener(() => { BtnCheck_Status(0); });
        _View.BtnTen.onClick.AddListener(() => { BtnCheck_Status(2); });
        _View.BtnOne_Repeat.onClick.AddListener(() => { BtnCheck_Status(1); });
        _View.BtnTen_Repeat.onClick.AddListener(() => { BtnCheck_Status(3); });
        
        // The Money label shows Gold and the Gold label shows Diamond; OnMessage keeps the same
        // pairing.
        _View.Money.text = _player.Gold.ToString();
        _View.Gold.text = _player.Diamond.ToString();
        _View.StarPoint.text = _player.StarPoint.ToString();
        // The list panel starts empty; ViewBtn sets its count later.
        _View.ic_ScrollItem.SetActive(false);
        _View.ic_ScrollItem.transform.parent.gameObject.SetActive(false);
        _View.ic_ScrollRect.totalCount = 0;
        _View.ic_ScrollRect.enabled = true;
        _View.ic_ScrollRect.content.gameObject.SetActive(true);

		EventHandler.OnShowForm = OnShowForm;
		EventHandler.OnHideForm = OnHideForm;
    }

    /// <summary>
    /// Subscribes to currency changes and opens the manager each time the form is shown; OnHideForm
    /// reverses both.
    /// </summary>
    private void OnShowForm()
    {
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.PlayerDiamond);
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.PlayerGold);
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.PlayerPoint);
        GachaManager.Instance.Open();
    }

    private void OnHideForm()
    {
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.PlayerDiamond);
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.PlayerGold);
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.PlayerPoint);
        GachaManager.Instance.Close();
    }

    /// <summary>
    /// Ignored while a pull is animating. With the prize list open it closes only the list,
    /// resetting the title and emptying the scroll; otherwise it hides the whole screen.
    /// </summary>
    public void GoBack()
    {
        if (GachaManager.Instance.ShowTime) return;

        if (_View.G_List.activeSelf)
        {
            _View.UIName.text = R_String.Get(621);
            _View.G_List.SetActive(false);
            GachaManager.Instance.R_List.Clear();
            _View.ic_ScrollRect.totalCount = 0;
            _View.ic_ScrollRect.RefillCells(0);
        }
        else
        {
            Hide();
        }
    }

    protected override void OnBackPressed()
    {
        GoBack();
    }

    private void GoShop()
    {
        UIStation.Class<ShopTicketUI>().Show();
    }

    /// <summary>
    /// The exchange screen opens only when the player has at least one diamond.
    /// </summary>
    private void ExchangeGold()
    {
        if (_player.Diamond >= 1)
        {
            UIStation.Class<ExchangeUI>().Show();
        }
    }

    private void Btn_R()
    {
        GachaManager.Instance.Btn_R();
    }

    private void Btn_L()
    {
        GachaManager.Instance.Btn_L();
    }

    private void BtnCheck_Status(byte idx)
    {
        GachaManager.Instance.Check_Status(idx);
    }

    /// <summary>
    /// Closes the result view and ends the pull state, so navigation and new pulls work again.
    /// </summary>
    private void BtnReceive()
    {
        GachaManager.Instance.ShowTime = false;
        _View.eu_039.enabled = false;
        _View.Light_eu_040.SetActive(false);
        _View.G_Get.SetActive(false);
    }

    /// <summary>
    /// SetG_List must run before the count is read, because it refills R_List for the shown
    /// machine.
    /// </summary>
    private void ViewBtn()
    {
        _View.G_List.SetActive(true);
        GachaManager.Instance.SetG_List();
        _View.ic_ScrollRect.totalCount = GachaManager.Instance.R_List.Count;
    }

    /// <summary>
    /// Marking every item as revealed makes ShowGetItem jump to the full grid for a multi-item
    /// pull.
    /// </summary>
    private void BtnSkip()
    {
        GachaManager.Instance.GiftNum = GachaManager.Instance.GetNum;
        GachaManager.Instance.ShowGetItem();
    }

    /// <summary>
    /// Acts only on multi-item pulls. With items left it resets the result panels and returns to
    /// ShowGeift for the next item; once all are revealed it shows the grid.
    /// </summary>
    private void BtnPanel()
    {
        if (GachaManager.Instance.GetNum != 1 && GachaManager.Instance.GetNum != GachaManager.Instance.GiftNum)
        {
            _View.G_Get.SetActive(false);
            _View.GetOne.SetActive(false);
            _View.GetTen.SetActive(false);
            _View.BtnSkip.gameObject.SetActive(false);
            _View.Light_eu_040.SetActive(false);
            GachaManager.Instance.ShowGeift();
        }
        if (GachaManager.Instance.GetNum != 1 && GachaManager.Instance.GetNum == GachaManager.Instance.GiftNum)
        {
            GachaManager.Instance.ShowGetItem();
        }
    }

    /// <summary>
    /// Runs the reveal timeline. After _GetTime the prize panel opens, and after _GiftTime the
    /// result shows. Between single reveals of a multi-item pull, BtnPanel fires once _AutoClick
    /// passes; after the last single reveal, ShowEnd lets it fire once more to reach the grid.
    /// </summary>
    private void Update()
    {
        if (GachaManager.Instance.ShowTime && System.DateTime.Now >= GachaManager.Instance._GetTime && !GachaManager.Instance.ShowGift)
        {
            GachaManager.Instance.ShowGeift();
        }
        if (GachaManager.Instance.ShowGift && System.DateTime.Now >= GachaManager.Instance._GiftTime)
        {
            GachaManager.Instance.ShowGetItem();
        }
        
        if (GachaManager.Instance.ShowTime == false && GachaManager.Instance.ShowGift == false &&
            GachaManager.Instance.GetNum != GachaManager.Instance.GiftNum &&
            System.DateTime.Now >= GachaManager.Instance._AutoClick)
        {
            BtnPanel();
        }
        if (GachaManager.Instance.ShowTime == false && GachaManager.Instance.ShowGift == false &&
            GachaManager.Instance.ShowEnd == true &&
            System.DateTime.Now >= GachaManager.Instance._AutoClick)
        {
            BtnPanel();
        }
    }

    #region ClientListener
    /// <summary>
    /// Refreshes only the label for the currency that changed.
    /// </summary>
    void IGameListener.OnMessage(int observer)
    {
        if (observer == (int)ClientObserver.PlayerDiamond)
        {
            _View.Gold.text = _player.Diamond.ToString();
        }
        if (observer == (int)ClientObserver.PlayerGold)
        {
            _View.Money.text = _player.Gold.ToString();
        }
        if (observer == (int)ClientObserver.PlayerPoint)
        {
            _View.StarPoint.text = _player.StarPoint.ToString();
        }
    }
    #endregion
}
