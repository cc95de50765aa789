/*
 * Shows an energy/gold display that listens for PlayerGold on the shared ClientListener only while
 * enabled and with EnergyTxt set. It forwards its button click to EnergyAct, which may be left
 * null.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BuildEnergy : MonoBehaviour,  IGameListener 
{
	public Text EnergyTxt;
	public Button EnergyBtn;

	public Action EnergyAct;

	//------------------------------------------
	private void OnEnable()
	{
		if (EnergyTxt != null)
		{
			CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.PlayerGold);
		}

		if (EnergyBtn != null)
		{
			// This adds a listener on every enable, and OnDisable removes it under the same
			// condition so the two stay paired.
			EnergyBtn.onClick.AddListener(ActEnergy);
		}
	}
	//----------------------------
	public void Init()
	{
		// Sends PlayerGold on the same shared ClientListener that OnEnable subscribes this
		// component to.
		CommonObject<ClientListener>.Object.Send(ClientObserver.PlayerGold);
	}
	//------------------------------
	void ActEnergy()
	{
		if( EnergyAct != null)
		{
			EnergyAct();
		}
	}
	//------------------------------------------
	private void OnDisable()
	{
		if (EnergyTxt != null)
		{
			CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.PlayerGold);
		}

		if (EnergyBtn != null)
		{
			EnergyBtn.onClick.RemoveListener(ActEnergy);
		}
	}
	#region IGameListener implementation

	void IGameListener.OnMessage (int observer)
	{
		switch (observer) 
		{
		case (int)ClientObserver.PlayerGold:
			if( EnergyTxt != null)
			{
				// The PlayerGold handler writes an empty string rather than a value, so each
				// notification clears the text.
				EnergyTxt.text = string.Empty;
			}
			break;

		default:
			break;
		}
	}
	#endregion


}
