/*
 * Fills one playlist row from VideoList data by index and forwards its button presses to
 * VideoListUI using that stored index.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoListSongCellBack : MonoBehaviour
{
	public Text			SongNum;		// 編號
	public Text			SongName;		// 歌名
	public GameObject	PlayImage;		// 右方播放記號
	public Button		SongBtn;		// 歌曲按鈕
	public GameObject	Background;		// 背景色
	public Button		RemoveBtn;		// 刪除按鈕
	public Button		MoreBtn;		// 更多按鈕
	public RawImage 	MoreRawImage;	// 更多載入用
	
	private int			MyNum;			// 編號

	void Awake ()
	{
		PlayImage.SetActive(false);
		SongBtn.onClick.AddListener(BtnClick);
		RemoveBtn.onClick.AddListener(RemoveClick);
		MoreBtn.onClick.AddListener(MoreClick);
	}

	private void ScrollCellIndex(int idx) 
	{		
		MyNum = idx;

		// Shown number is one-based: index 0 displays 1.
		SongNum.text = (idx+1).ToString();

		// Names longer than 20 characters are cut to 18 plus an ellipsis; a 25-character name
		// shows 19.
		if(VideoList.Instance.GetData[idx].SongName.Length>20)
		{
			SongName.text = VideoList.Instance.GetData[idx].SongName.Substring(0,18)+"…";
		}
		else
		{
			SongName.text = VideoList.Instance.GetData[idx].SongName;
		}

		// 先顯示預設頭像
		MoreRawImage.texture = null;
		// Starts from the default head icon; LoadPersonalImage gets this row's card ID and FB ID
		// to replace it.
		MoreRawImage.texture = CommonUI.ObjectInstance.HeadIcon.texture;

		ImageManageExtension.LoadPersonalImage (
			MoreRawImage, 
			VideoList.Instance.GetData[MyNum].CardID, 
			VideoList.Instance.GetData[MyNum].FBID);
		
		GetPlayImageState(UIStation.Class<VideoListUI>().VideoIndex);
		
		// Even indexes show the background, giving alternating row stripes.
		Background.SetActive (idx%2 == 0);
	}

	// 顯示現在正在撥放哪首
	public void GetPlayImageState(int VideoNum) 
	{
		// Marks the row whose index equals VideoListUI's current video index.
		if(VideoNum == MyNum)
		{
			PlayImage.SetActive(true);
		}
		else
		{
			PlayImage.SetActive(false);
		}
	}

	private void BtnClick() 
	{
		// 播放歌曲
		AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
		UIStation.Class<VideoListUI>().SongBtnClick(MyNum);
	}

	private void RemoveClick() 
	{
		// 刪除名單
		AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
		UIStation.Class<VideoListUI>().RemoveSongClick(MyNum);
		Debug.Log ("RemoveClick");
	}

	private void MoreClick() 
	{
		// 前往個人頁面
		AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
		UIStation.Class<VideoListUI>().OpenPersonalStage(MyNum);
	}
}
