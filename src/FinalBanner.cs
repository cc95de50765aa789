/*
 * Shows a finals banner with one action button driven by QAManager's reward status for the final
 * data. It registers with ClientListener in Awake and reruns Init whenever the FinalBanner message
 * arrives. Init sets the image, note and button text, then sends the sign request that matches the
 * status. On click, DoAct opens the package when needed, asks to end the sign and shows message
 * 514 with the reward, or otherwise opens the store link.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FinalBanner : MonoBehaviour, IGameListener
{
	public RawImage BannerPic;
	public Button GoProcess;
	public Text BtnLabel;
	public Text DownLbl;

	public FinalsVideoPlayer VideoPlayer;

	private R_admission Data;
	
	void Awake()
	{
		GoProcess.onClick.AddListener(DoAct);
		CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.FinalBanner);
	}
	
	void OnDestroy()
	{
		CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.FinalBanner);
	}
	
	public void Init()
	{
		Data = QAManager.Instance.GetFinalData;
		BannerPic.LoadSprite(Data.Icon);
		switch (QAManager.Instance.WorkRewardStatus(Data)) {
		case QAStatus.HasSgin:
		case QAStatus.HasSgin_End:
		case QAStatus.HaveApp_And_HaveReward:
			BtnLabel.text = R_String.Get(902);
			// Already signed or rewarded states send the end-sign request right away.
			PlayerControl.CurrentControl.Send_AskEndSign((byte)Data.Idx);
			break;
		default:
			BtnLabel.text = R_String.Get(901);
			if ( !PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(Data.Allow)) {
				PlayerControl.CurrentControl.Send_AskAllowSign((byte)Data.Idx);
			}
			break;
		}
		DownLbl.text = Data.MNote;
	}
	
	public void DoAct()
	{
		// One-element argument array for message 514's reward number.
		object[] reward = new object[1];
		switch (QAManager.Instance.WorkRewardStatus(Data))
		{
		case QAStatus.HaveApp_And_NotReward:
		case QAStatus.HaveApp_And_NotSign:
			QAManager.Instance.openPackage(Data.InstID);
			PlayerControl.CurrentControl.Send_AskEndSign((byte)Data.Idx);
			BtnLabel.text = R_String.Get(902);
			reward[0] = Data.RewordNum;
			MessageDialog.ShowContent(514, reward);
			break;
		case QAStatus.HaveApp_And_HaveReward:
		case QAStatus.HasSgin:
		case QAStatus.HasSgin_End:
			PlayerControl.CurrentControl .Send_AskEndSign((byte)Data.Idx);
			BtnLabel.text = R_String.Get(902);
			reward[0] = Data.RewordNum;
			MessageDialog.ShowContent(514, reward);
			break;
		default:
			BtnLabel.text = R_String.Get(903);
			Application.OpenURL(Data.StoreLink);
			break;
		}
	}
	
	public void OnMessage(int observer)
	{
		switch (observer)
		{
		case (int)ClientObserver.FinalBanner:
			Init();
			break;
		}
	}
}
