// 會員卡
using UnityEngine;
using UnityEngine.UI;

public class TicketUI : UIController
{
	private UI_Ticket GetTicketMsg;
	int DataIdx;
	
	protected override void Create()
	{
		GetTicketMsg = PrefabObject.GetComponent<UI_Ticket>();
		// ShowData sets DataIdx before calling Show, and the UI_Ticket setter loads that entry at
		// once.
		GetTicketMsg.DataIdx = DataIdx;
	}

	public void ShowData(int idx)
	{
		DataIdx = idx;
		Show();
	}
	
	public void NextActivity(int idx)
	{
		// GetTicketMsg is assigned only in Create, so the panel must already be created.
		GetTicketMsg.DataIdx = idx;
	}
}
