/*
 * Drives the settings panel: Create binds the close button and four toggle pairs, UpdateUI copies
 * the stored values from SystemPreference.Self onto the toggles, and each pair's handler writes
 * the chosen value back and saves it. The sound, playlist and chat handlers also tell their
 * matching subsystem. Both toggles of a pair share one handler, which acts only for the toggle
 * that turned on.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemPreferenceUI : UIController
{
	/* 找 組件 */

	private SystemPreferenceView _view;

	// ===========================================

	protected override void Create()
	{
		// UI元件 命名規則：ic_[the component you use]
		_view = PrefabObject.GetComponent<SystemPreferenceView>();

		// --- UI ---

		_view.ic_Close.onClick.AddListener(
			() =>
			{
				this.Hide();
			});

		// Runs before any onValueChanged listener is added, so setting isOn here does not call the
		// handlers or save prefs again.
		UpdateUI();

		// 聲音開關按鈕
		_view.ic_SoundOn.onValueChanged.AddListener((isOn) => { this.OnToggleSound(_view.ic_SoundOn); });
		// Each lambda passes its own toggle, so the shared handler tells On from Off by reference;
		// switching a grouped pair fires both toggles, and the handler drops the one turning off.
		_view.ic_SoundOff.onValueChanged.AddListener((isOn) => { this.OnToggleSound(_view.ic_SoundOff); });

		// 點歌台連續多首播放開關按鈕
		_view.ic_KanbanSoundOn.onValueChanged.AddListener((isOn) => { this.OnToggleKanbanSound(_view.ic_KanbanSoundOn); });
		_view.ic_KanbanSoundOff.onValueChanged.AddListener((isOn) => { this.OnToggleKanbanSound(_view.ic_KanbanSoundOff); });

		// ChatRoom訊息提醒開關按鈕
		_view.ic_ChatRoomMsgOn.onValueChanged.AddListener((isOn) => { this.OnToggleChatRoomMsg(_view.ic_ChatRoomMsgOn); });
		_view.ic_ChatRoomMsgOff.onValueChanged.AddListener((isOn) => { this.OnToggleChatRoomMsg(_view.ic_ChatRoomMsgOff); });
		
		// 切換影片畫質
		_view.ic_Video360.onValueChanged.AddListener((isOn) => { this.OnToggleVideoQuality(_view.ic_Video360); });
		_view.ic_Video720.onValueChanged.AddListener((isOn) => { this.OnToggleVideoQuality(_view.ic_Video720); });
	}
	
	// ==================================================

	private void UpdateUI()
	{
		bool isSoundOn = SystemPreference.Self.SoundIsOn;
		bool isKanbanSoundOn = SystemPreference.Self.KanbanSoundIsOn;
		bool isChatRoomMsgOn = SystemPreference.Self.ChatRoomMsgIsOn;
		int theVideoQuality = SystemPreference.Self.VideoQuality;
		
		// 聲音開關按鈕
		_view.ic_SoundOn.group.SetAllTogglesOff();
		// Clearing the group first leaves only the toggle chosen below switched on; Select also
		// moves UI focus to it.
		if (isSoundOn)
		{
			_view.ic_SoundOn.isOn = true;
			_view.ic_SoundOn.Select();
		}
		else
		{
			_view.ic_SoundOff.isOn = true;
			_view.ic_SoundOff.Select();
		}
		
		// 點歌台連續多首播放開關按鈕
		_view.ic_KanbanSoundOn.group.SetAllTogglesOff();
		if (isKanbanSoundOn)
		{
			_view.ic_KanbanSoundOn.isOn = true;
			_view.ic_KanbanSoundOn.Select();
		}
		else
		{
			_view.ic_KanbanSoundOff.isOn = true;
			_view.ic_KanbanSoundOff.Select();
		}
		
		// ChatRoom訊息提醒開關按鈕
		_view.ic_ChatRoomMsgOn.group.SetAllTogglesOff();
		if (isChatRoomMsgOn)
		{
			_view.ic_ChatRoomMsgOn.isOn = true;
			_view.ic_ChatRoomMsgOn.Select();
		}
		else
		{
			_view.ic_ChatRoomMsgOff.isOn = true;
			_view.ic_ChatRoomMsgOff.Select();
		}
		
		// 切換影片畫質按鈕
		_view.ic_Video360.group.SetAllTogglesOff();
		// Only 360 selects the 360 toggle; any other stored value, such as 480, shows the 720
		// toggle without changing the stored value.
		if (theVideoQuality == 360)
		{
			_view.ic_Video360.isOn = true;
			_view.ic_Video360.Select();
		}
		else
		{
			_view.ic_Video720.isOn = true;
			_view.ic_Video720.Select();
		}
	}
	
	// ==================================================

	private void OnToggleSound(Toggle toggle)
	{
		if (toggle.isOn == false)
		{
			return;
		}

		// True only when the On toggle fired; prefs are saved before
		// AudioClipManager.UpdatePreference is called.
		SystemPreference.Self.SoundIsOn = toggle == _view.ic_SoundOn;

		//儲存設定
		SystemPreference.Self.SavePrefs();
		
		// 音效管理
		AudioClipManager.Instance.UpdatePreference();
	}

	private void OnToggleKanbanSound(Toggle toggle)
	{
		if (toggle.isOn == false)
		{
			return;
		}
		
		SystemPreference.Self.KanbanSoundIsOn = toggle == _view.ic_KanbanSoundOn;
		
		//儲存設定
		SystemPreference.Self.SavePrefs();
		
		// Pushes the new setting straight to the BigMapUI instance.
		UIStation.Class<BigMapUI>().SetVolume(SystemPreference.Self.KanbanSoundIsOn);
	}

	private void OnToggleChatRoomMsg(Toggle toggle)
	{
		if (toggle.isOn == false)
		{
			return;
		}

		SystemPreference.Self.ChatRoomMsgIsOn = toggle == _view.ic_ChatRoomMsgOn;

		//儲存設定
		SystemPreference.Self.SavePrefs();
		NewMessage.Instance.UpdatePreference();
	}
	
	private void OnToggleVideoQuality(Toggle toggle)
	{
		if (toggle.isOn == false)
		{
			return;
		}

		// A toggle matching neither leaves VideoQuality as it was, though prefs are still saved.
		if (toggle == _view.ic_Video360)
		{
			SystemPreference.Self.VideoQuality = 360;
		}
		else if (toggle == _view.ic_Video720)
		{
			SystemPreference.Self.VideoQuality = 720;
		}
		
		// 儲存設定
		SystemPreference.Self.SavePrefs();
	}
	
	// ==================================================

	protected override void OnBackPressed()
	{
		// 執行關閉按鈕的行為
		if (_view && _view.ic_Close)
		{
			// Invoking onClick runs the listener from Create, so Back hides the panel just like
			// the close button; base handling is used only when the view or button is missing.
			_view.ic_Close.onClick.Invoke();
		}
		else
		{
			base.OnBackPressed();
		}
	}
}
