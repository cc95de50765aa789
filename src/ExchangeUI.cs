/*
 * Converts diamonds to gold at Ratio gold per diamond. OnShowForm picks a starting amount, and the
 * minus and plus triggers and the text field then adjust it within the player's diamonds.
 * SendChange sends the amount and its gold value, then closes. While shown, the class listens for
 * diamond changes to update the balance text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ExchangeUI : UIController, IGameListener
{
	private UI_Exchange exchangeUI;
	private PlayerData _player;

	private uint _inputNum;
	public uint _NeedGold;
	public byte Ratio = 5;


	public uint _Def = 10;

	void IGameListener.OnMessage(int observer)
	{
		switch (observer)
		{
		case (int)ClientObserver.PlayerDiamond:
			exchangeUI.Diamond.text = _player.Diamond.ToString ();
			break;
		}
	}


	protected override void Create ()
	{
		exchangeUI = this.PrefabObject.GetComponent<UI_Exchange>();
		_player = PlayerControl.CurrentControl.PlayerData;

		exchangeUI.Btn_Change.onClick.AddListener(SendChange);
		exchangeUI.Btn_Cancel.onClick.AddListener(GoBack);
		exchangeUI.Btn_Space.onClick.AddListener(GoBack);

		exchangeUI.Diamond.text = _player.Diamond.ToString ();

		exchangeUI.ic_Dec_PressEvent.onPress.AddListener(OnDecreaseValue);
		exchangeUI.ic_Add_PressEvent.onPress.AddListener(OnIncreaseValue);
		exchangeUI.InputMsg.onEndEdit.AddListener(OnInputEnd);

		EventHandler.OnShowForm = OnShowForm;
		EventHandler.OnHideForm = OnHideForm;
	}

	void OnShowForm()
	{
		CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.PlayerDiamond);
		CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.PlayerGold);

		// When SetShow passed a gold need above the player's gold, the default becomes the
		// diamonds needed to cover the gap, rounded up. Needing 23 more gold at Ratio 5 gives 4.6,
		// so 5 diamonds.
		if (_NeedGold != 0 && _NeedGold > _player.Gold) {
			_Def = (uint)Math.Ceiling ((_NeedGold - _player.Gold) / (double)Ratio);
		}
		// The starting amount is capped at the player's diamonds, so a player with 3 diamonds
		// starts at 3.
		if (_player.Diamond >= _Def) {
			_inputNum = _Def;
		} else {
			_inputNum = _player.Diamond;
		}
		exchangeUI.InputMsg.text = _inputNum.ToString ();
		exchangeUI.MoneyValue.text = (Ratio * _inputNum).ToString();
	}

	void OnHideForm()
	{
		CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.PlayerDiamond);
		CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.PlayerGold);
	}

	public void SetShow(uint NeedGold)
	{
		_NeedGold = NeedGold;
		Show();
	}

	public void OnDecreaseValue()
	{
		// Stops at 1, so the buttons never take the amount down to 0; only the text field can.
		if (_inputNum > 1)
		{
			_inputNum--;
			exchangeUI.InputMsg.text = _inputNum.ToString();
			exchangeUI.MoneyValue.text = (Ratio * _inputNum).ToString ();
		}
	}

	public void OnIncreaseValue()
	{
		if (_inputNum < _player.Diamond)
		{
			_inputNum++;
			exchangeUI.InputMsg.text = _inputNum.ToString();
			exchangeUI.MoneyValue.text = (Ratio * _inputNum).ToString ();
		}
	}

	private void OnInputEnd(string text)
	{
		uint tempInt;
		// Text that can't be parsed, such as letters or a negative number, keeps the previous
		// amount. Any larger number is cut down to the diamond balance.
		if (!uint.TryParse(text, out tempInt))
			tempInt = _inputNum;
		if (tempInt >= _player.Diamond)
			_inputNum = _player.Diamond;
		else
			_inputNum = tempInt;
		exchangeUI.InputMsg.text = _inputNum.ToString();
		exchangeUI.MoneyValue.text = (Ratio * _inputNum).ToString ();
	}

	public void SendChange()
	{
		// A zero amount sends nothing but still closes the window.
		if (_inputNum > 0)
		{
            PlayerControl.CurrentControl.Send_Diamoond2Coin(_inputNum, Ratio * _inputNum);
		}
		GoBack();
	}

	public void GoBack()
	{
		ChatRoom.Instance.GiftUI_Hide ();
		Hide();
	}

	protected override void OnBackPressed()
	{
		GoBack ();
	}

}
