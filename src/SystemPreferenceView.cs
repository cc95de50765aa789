/*
 * Holds the Inspector-assigned toggles and close button for the preferences panel;
 * SystemPreferenceUI expects each pair to share a ToggleGroup.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemPreferenceView : MonoBehaviour
{
	[Header("Sound")]
	// 音效
	public Toggle ic_SoundOn;
	public Toggle ic_SoundOff;

	[Header("Kanban Sound")]
	// 點歌台連續多首播放
	public Toggle ic_KanbanSoundOn;
	public Toggle ic_KanbanSoundOff;
	
	[Header("ChatRoomMsg")]
	// ChatRoom訊息提醒
	public Toggle ic_ChatRoomMsgOn;
	public Toggle ic_ChatRoomMsgOff;
	
	[Header("Video")]
	// 影片畫質
	public Toggle ic_Video360;
	public Toggle ic_Video720;
	
	[Header("UI")]
	// 關閉
	public Button ic_Close;
}
