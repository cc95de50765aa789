/*
 * Fills one row of the recommend or track list for a loop scroll. Start sets the button labels and
 * hooks the visit, add and remove clicks. ScrollCellIndex takes a row index and picks the list
 * matching FRecommended's current _UIType. It then shows that fan's city and age, name, gender
 * icon, head picture and applied mark.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FrecommendedGrid : MonoBehaviour
{
	public GameObject ic_Background;
	public Text ic_CityName;
	public Text ic_NickName;
	public GameObject ic_BoyIcon;
	public GameObject ic_GirlIcon;
	public RawImage ic_HeadPic;
	public GameObject ic_HasSign;
	public Button ic_VisitBtn;
	public Text ic_VisitText;
	public Button ic_AddBtn;
	public Text ic_AddText;
	public Button ic_RemoveBtn;
	public Text ic_RemoveText;
	/// <summary>
	/// 3502 訪問GA
	/// </summary>
	private const int Msg_3502 = 3502;
	/// <summary>
	/// 3503 關注
	/// </summary>
	private const int Msg_3503 = 3503;
	/// <summary>
	/// 3509 移除
	/// </summary>
	private const int Msg_3509 = 3509;
	private List<FansItem> _itemList;
	private FansItem data;
	private void Start()
	{
		ic_VisitText.text = R_String.Get(Msg_3502);
		ic_AddText.text = R_String.Get(Msg_3503);
		ic_RemoveText.text = R_String.Get(Msg_3509);
		ic_VisitBtn.onClick.AddListener(VisitClick);
		ic_AddBtn.onClick.AddListener(AddClick);
		ic_RemoveBtn.onClick.AddListener(RemoveClick);
	}
	/// <summary>
	/// Loop List Scroll顯示時
	/// </summary>
	/// <param name="idx"></param>
	private void ScrollCellIndex(int idx)
	{
		// Even rows show the background, so rows alternate.
		ic_Background.SetActive(idx % 2 == 0);
		// For any other _UIType the previous _itemList is reused.
		switch (FRecommended.Instance._UIType)
		{
			case FRecommended.UIType.Recommend:
				_itemList = FRecommended.Instance.RecommendList;
			break;
			case FRecommended.UIType.Track:
				_itemList = FRecommended.Instance.TrackList;
			break;
		}
		data = _itemList[idx];
		// Zero means unset for CityID and Age: CityID 0 with Age 25 shows "25", and both set shows
		// the city, a full-width comma and the age.
		if (data.CityID == 0 && data.Age == 0){
			ic_CityName.text = string.Empty;
		}else if (data.CityID == 0){
			ic_CityName.text = data.Age.ToString();
		}else if (data.Age == 0){
			ic_CityName.text = data.CityName;
		}else
		{
			ic_CityName.text = string.Format("{0}，{1}", data.CityName, data.Age);
		}
		ic_NickName.text = data.AliasName;
		// Only IsBoy is read, so any fan who is not a boy gets the girl icon.
		bool b = data.IsBoy;
		ic_BoyIcon.SetActive(b);
		ic_GirlIcon.SetActive(!b);
		ic_HeadPic.LoadPersonalImage(data.CardID, data.FacebookUserID);
		ic_HasSign.SetActive(data.IsApplied);
	}
	/// <summary>
	/// 進入歌迷空間
	/// </summary>
	private void VisitClick()
	{
	}
	/// <summary>
	/// 新增好友
	/// </summary>
	private void AddClick()
	{
	}
	/// <summary>
	/// 移除好友
	/// </summary>
	private void RemoveClick()
	{
	}
}
