/*
 * Displays one entry of QAManager's MissionData and acts on it when its Link button is clicked.
 * Init copies the entry's Notify text into the scroll and description, shows a single scroll cell,
 * then sets the link caption from the entry's Kind. On a click, DoAct reads the reward status
 * again: the two unfinished statuses open the package and send an end-sign request, three finished
 * statuses show message 182 and send the same request, and any other status branches on Kind
 * before the item hides itself.
 */
using UnityEngine;
using UnityEngine.UI;
public class ADDescItem : MonoBehaviour
{
    public Button Link;
    public Text LinkTxt;
    public Text DescTxt;
    public GameObject DescObj;
    public GameObject Selection;
    public LoopVerticalScrollRect DescScroll;
    public GameObject HideRtn;
    private bool CanDoAction;
    private R_admission Data;
    // Use this for initialization
    private void Awake()
    {
        Link.onClick.AddListener(DoAct);
    }
    public void Init(int idx)
    {
        Data = QAManager.Instance.MissionData[idx];
        for (int i = 0; i < DescScroll.content.childCount; i++)
        {
            DescScroll.content.GetChild(i).GetComponent<Text>().text = Data.Notify;
        }
        DescTxt.text = Data.Notify;
        DescScroll.ClearCells();
        DescScroll.totalCount = 1;
        DescScroll.content.transform.localPosition = Vector3.up * 292;

        // CheckOpen has to run before the caption below, because the Kind 1 branch reads
        // CanDoAction.
        CheckOpen();

        if (Data.Kind != 1)
        {
            LinkTxt.text = R_String.Get(GlobalConst.DescLinkName[Data.Kind]);
        }
        else
        {
            // Only Kind 1 has two captions: if the table entry is k, an open action uses string
            // k+1 and otherwise k.
            LinkTxt.text = CanDoAction ? R_String.Get(GlobalConst.DescLinkName[Data.Kind] + 1) : R_String.Get(GlobalConst.DescLinkName[Data.Kind]);
        }
    }
    private void CheckOpen()
    {
        QAStatus status = QAManager.Instance.WorkRewardStatus(Data);
        // It is cleared first so that only HaveApp_And_NotReward and HaveApp_And_NotSign turn it
        // on.
        CanDoAction = false;
        switch (status)
        {
            case QAStatus.HaveApp_And_NotReward:
            case QAStatus.HaveApp_And_NotSign:
                CanDoAction = true;
                break;
        }
    }
    public void SetData()
    {

        Link.gameObject.SetActive(true);
        DescObj.gameObject.SetActive(true);


    }
    public void HideData()
    {
        Link.gameObject.SetActive(false);
        DescObj.gameObject.SetActive(false);
    }
    private void DoAct()
    {

        // The status is fetched again at click time instead of reusing CanDoAction from Init.
        switch (QAManager.Instance.WorkRewardStatus(Data))
        {
            case QAStatus.HaveApp_And_NotReward:
            case QAStatus.HaveApp_And_NotSign:
                QAManager.Instance.openPackage(Data.InstID);
                PlayerControl.CurrentControl.Send_AskEndSign((byte)Data.Idx);
                gameObject.SetActive(false);

                break;
            case QAStatus.HaveApp_And_HaveReward:
            case QAStatus.HasSgin:
            case QAStatus.HasSgin_End:
                MessageDialog.Show(182, null, null, null);
                PlayerControl.CurrentControl.Send_AskEndSign((byte)Data.Idx);
                gameObject.SetActive(false);
                break;
            default:
                DoMissionAsk dma = Selection.GetComponent<DoMissionAsk>();
                // Kinds outside 1 to 6 match no case, so the item is only hidden.
                switch (Data.Kind)
                {
                    case 1:
                        PlayerControl.CurrentControl.Send_AskAllowSign((byte)Data.Idx);
                        Application.OpenURL(Data.StoreLink);
                        break;
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                        Selection.SetActive(true);
                        dma.Init(Data);
                        HideRtn.gameObject.SetActive(false);
                        break;
                }
                HideData();
                gameObject.SetActive(false);
                break;
        }
    }
}
