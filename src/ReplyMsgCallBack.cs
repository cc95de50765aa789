/*
 * Shows one reply under a stage message and handles its reply, delete and author-picture buttons.
 * SetReplyData fills the row, while SetTransForm and SetMessageIndex store the main-message
 * transform and list index that ReplyClick and DeleteClick pass on, so both should be set before
 * those buttons are used.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;
using System;
using UnityEngine.Events;

public class ReplyMsgCallBack : MonoBehaviour {

    public RawImage     Pic;
    public Text         Name;
    public Button       ReplyBtn;
    public Text         Message;
    public Text         Time;
    public Button       Delete;
    public Button       PicBtn;
    public GameObject   HasSign;
    public LongPressEventTrigger LongPressEvent;
    private UnityEvent LongPress;
    public Button DeleteObj;

    private int MessageIndex;
    private ulong MessageNo;
    private ulong ReplyNo;
    private MessageData messageData;

    private const int MSG_102 = 102;

    private Transform MainMsgTrans;

    void Awake()
    {
        Delete.onClick.AddListener(DeleteClick);
        ReplyBtn.onClick.AddListener(ReplyClick);
        PicBtn.onClick.AddListener(PicClick);
        DeleteObj.onClick.AddListener(() =>
        {
            DeleteObj.gameObject.SetActive(false);
        });

        // A long press reveals the DeleteObj button only when PersonalStage reports the viewer as
        // the owner; tapping that button hides it again.
        LongPress = new UnityEvent();
        LongPress.AddListener(() =>
        {
            if (PersonalStage.Instance.IsSelf)
            {
                DeleteObj.gameObject.SetActive(true);
            }            
        });
        LongPressEvent.onLongPress = LongPress;
    }

    void SetReplyData(MessageData data)
    {
        messageData = data;
        // A reply whose State is 1 is hidden, and its other fields are left unchanged.
        if(messageData.State == 1)
        {
            gameObject.SetActive(false);
            return;
        }    

        gameObject.SetActive(true);
        MessageNo = messageData.MessageNo;
        ReplyNo = messageData.ReplyNo;
        Name.text = messageData.Name;
        Message.text = messageData.Message;
        HasSign.SetActive(messageData.IsApplied);
        DateTime T = messageData.Time;
        // Prints the year followed by zero-padded month-day and hour:minute, so month 3, day 7 at
        // 9:05 shows as 03-07 09:05 after the year.
        Time.text = string.Format("{0} {1:00}-{2:00} {3:00}:{4:00}", T.Year, T.Month, T.Day, T.Hour, T.Minute);
        Delete.gameObject.SetActive(PersonalStage.Instance.IsSelf);
        Pic.LoadPersonalImage(data.CardID, data.FBID);
        DeleteObj.gameObject.SetActive(false);
    }

    void SetTransForm(Transform tran)
    {
        // A null transform is ignored, so the previously stored transform stays in place.
        if(tran == null)
        {
            return;
        }

        MainMsgTrans = tran;
    }

    void SetMessageIndex(int index)
    {
        MessageIndex = index;
    }

    void ReplyClick()
    {
        // The card ID is taken from the main message at MessageIndex, not from this reply.
        uint CardID = PersonalStage.Instance.MessageList[MessageIndex].MainMessage.CardID;
        UIStation.Class<PersonalStageUI>().OpenMessageDialog(1, MainMsgTrans, MessageNo, CardID);
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    void DeleteClick()
    {
        // The delete request is sent only after the player confirms dialog 102.
        MessageDialog.Show(MSG_102, ()=> 
        {
            PersonalStage.Instance.Send_Protocol_DeleteMessage(messageData, MainMsgTrans, 2, MessageIndex);

        } , null, null);
    }

    void PicClick()
    {
        CommonObject<Character>.Object.OpenUI(messageData.CardID);
        UIStation.Class<PersonalStageUI>().PauseClick();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }
}
