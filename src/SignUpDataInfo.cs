/*
 * Shows one sign-up entry. SetIndex looks the entry up in the shared SignUpManager list and copies
 * its activity name and notes into the Inspector-wired text labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignUpDataInfo : MonoBehaviour
{
	[Header("個人資訊")]
	public RawImage UserPic;
	public Text NickName;
	public Image Sex;
	public Text Age; 
	public Text AddArea;

	[Header("上傳資訊")]
	public Text ActName;
	public Text ActInfo;
	public Text WorkersName;
	public Text WorkersTmpName;
	public Text LlbWorkersNote;
	public Text WorkersLink;
	public Text WorkersTmpLink;
	public Text LlbWorkersLinkNote;
	public Button GoSignUp;
	public Text GoSignUpText;

	int index;
	R_GameInfomation Data;

	public Button CancelBtn;
	public Text CancelText;

	[Header("按鈕文字")]
	public Text DirectTitle;
	public Text DirectText;
	public Text SelectText;

	public Text RecordText;


	/// <summary>
	/// The idx value must be valid for SignUpManager.Instance.SignUpList. Only four labels are
	/// filled here; the personal-info and link fields keep whatever they already show.
	/// </summary>
	public void SetIndex(int idx){
		index = idx;
		Data = SignUpManager.Instance.SignUpList[index];
		ActName.text = Data.ActName;
		ActInfo.text = Data.PointNote;
		LlbWorkersNote.text = Data.WorksNote;
		LlbWorkersLinkNote.text = Data.LinkNote;
	}

}
