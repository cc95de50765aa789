/*
 * Shows one entry from ShopTicketManager's TicketList and lets the user claim it. Setting DataIdx
 * stores the index and refills banner, title, count and fixed texts right away. The button then
 * hands that same record to GetTicket, so DataIdx must be set before a press.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Ticket : MonoBehaviour 
{
	public Text		 Title;
	public Text		 GetNumTxt;
	public Text		 Note;
	public RawImage	 Banner;
	public Button	 GetBtn;
	public Text		 BtnTxt;
	
	private int					 Idx;
	private R_GameInfomation	 data;
	

	private const ushort STRING_254 = 254;
	private const ushort STRING_255 = 255;
	private const ushort STRING_256 = 256;
	
	public int DataIdx
	{
		set 
		{
			Idx = value;
			SetData ();
		}
	}

	void Start () 
	{
		GetBtn.onClick.AddListener (GetAndCheck);
	}
				
	void Update () 
	{
	}

	void SetData ()
	{
		// The record is kept so GetAndCheck can send exactly what is displayed.
		data = ShopTicketManager.Instance.TicketList [Idx];
		ImageManageExtension.LoadSprite (Banner, data.PropagandaPic);
		Title.text = data.ActName;
		GetNumTxt.text = data.TicketNum.ToString();

		Note.text = R_String.Get(256);
		BtnTxt.text = R_String.Get(255);
	}

	// 兌換會員卡
	void GetAndCheck ()
	{
		AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
		ShopTicketManager.Instance.GetTicket(data);	
	}
}
