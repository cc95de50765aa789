/*
 * Drives one cell of a scrolling personal-stage list whose role depends on the row index handed to
 * ScrollCellIndex. Row 0 shows the stage owner's profile, row 1 shows the message-board header,
 * and each later row shows the message at MessageList[row - 2] with its replies. Reply rows are
 * child objects taken from a pool and filled through SendMessage. The cell's preferred layout
 * height is worked out again from the number of visible replies each time replies are shown,
 * expanded or collapsed. Button handlers pass work on to PersonalStage, PersonalStageUI and the
 * character module. The listener added in Awake and removed in OnDestroy updates the gift count on
 * the profile row.
 */
using System;
using MarchingBytes;
using uTools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StageGridCallBack : MonoBehaviour, IGameListener
{
    /// <summary>
    /// Cached from the same GameObject in Awake; SetStageData fetches it again if it is still null.
    /// </summary>
    private StageGridView view;
    /// <summary>
    /// Message shown by a row at index 2 or above; only that branch of ScrollCellIndex sets it, so
    /// the reply, delete and more-reply handlers act on whatever message the cell showed last.
    /// </summary>
    private MessageBoardData msgData;
    /// <summary>
    /// Created in Awake and assigned to the LongPressEventTrigger on the MainMsg child, so a long
    /// press on a message calls longPress.
    /// </summary>
    private UnityEngine.Events.UnityEvent LongPress;
    /// <summary>
    /// Supplies reply rows: children of view.ReplyObj are returned here when the cell is rebuilt,
    /// and extra rows are drawn from it under prefabPoolName when a message has more replies than
    /// existing children.
    /// </summary>
    public EasyObjectPool prefabPool;
    private string prefabPoolName = "ReplyObj";
    private Vector3 LineInitPos;
    /// <summary>
    /// Position of the more-reply button captured in Awake. Every layout pass resets the button
    /// here before moving it down 110 per visible reply, so the moves never add up when the cell is
    /// reused.
    /// </summary>
    private Vector3 MoreReplyInitPos;
    /// <summary>
    /// PersonalStage instance read by every row; ScrollCellIndex and SetStageData set it on first
    /// use.
    /// </summary>
    private PersonalStage stage;
    
    /// <summary>
    /// String-table ids passed to R_String.Get and MessageDialog.Show.
    /// </summary>
    private const int Message_11 = 11;
    private const int Message_57 = 57;
    private const int Message_81 = 81;
    private const int Message_82 = 82;
    private const int Message_106 = 106;
    private const int Message_107 = 107;
    private const int Message_108 = 108;
    private const int Message_109 = 109;
    private const int Message_113 = 113;
    private const int Message_114 = 114;
    private const int Message_142 = 142;
    private const int MSG_102 = 102;
    private const int Message_119 = 119;
    private const int Message_120 = 120;
    private const int Message_125 = 125;
    private const int Message_136 = 136;
    
    /// <summary>
    /// Sprite names loaded with LoadSprite for gender, follow state and empty star slots.
    /// </summary>
    private string malePic = "com_bk_012";
    private string femalePic = "com_bk_013";
    private string followPic = "com_btn_003";
    private string nofollowPic = "com_btn_001";
    private string noStarPic = "com_star_00";
    
    /// <summary>
    /// Row index last given to ScrollCellIndex: 0 is the profile, 1 the board header, and n &gt;= 2
    /// maps to MessageList[n - 2], which is why reply rows and delete requests receive Index - 2.
    /// </summary>
    public int Index;
    private int endReplyNo;
    /// <summary>
    /// Number of replies with State 0 in msgData, counted again on each layout pass; each one adds
    /// 110 to the cell height and moves the more-reply button down 110.
    /// </summary>
    private int replyCount;
    /// <summary>
    /// Toggle state for the expandable profile section, flipped by OpenPresentClick.
    /// </summary>
    private bool presentOpen;
    /// <summary>
    /// Extra height of 70 kept below a message with replies while the more-message button is
    /// visible, otherwise 0; ClickMoreMessage clears it once that button hides.
    /// </summary>
    private int btnPos;

    /// <summary>
    /// Removes both observer ids added in Awake so the listener stops calling OnMessage on a
    /// destroyed cell.
    /// </summary>
    private void OnDestroy()
    {
        CommonObject<ClientListener>.Object.RemoveListener(this, (int) ClientObserver.MeiliUpdate);
		CommonObject<ClientListener>.Object.RemoveListener(this, (int) ClientObserver.BuyGiftResult);
    }

    /// <summary>
    /// Sets the fixed labels, binds every button and registers the listener once; row content is
    /// filled in later by ScrollCellIndex.
    /// </summary>
    private void Awake()
    {
        this.view = this.GetComponent<StageGridView>();
        // Captured before any layout pass moves the button, so it holds the starting position.
        this.MoreReplyInitPos = this.view.MoreReplyBtn.transform.localPosition;

        this.view.ManagerTitle.text = R_String.Get(Message_109);
        this.view.Title.text = R_String.Get(Message_142);
        this.view.MoreMessageBtnText.text = R_String.Get(Message_125);
        this.view.ShareTxt.text = R_String.Get(33);
        // The share button is bound to LineShare, not FBShare.
        this.view.FBShare.onClick.AddListener(new UnityEngine.Events.UnityAction(this.LineShare));
        this.view.NoVideoBtn1.onClick.AddListener(new UnityEngine.Events.UnityAction(this.NoVideoBtn1Click));
        this.view.PicBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(this.PicClick));
        this.view.MsgPicBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(this.MsgPicClick));
        this.view.HeartBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(this.FollowClick));
        this.view.MoreBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OpenDonateUI)); 
        this.view.DeleteBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(this.DeleteMessage));
        this.view.ReplyBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(this.ReplyClick));
        this.view.MoreReplyBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(this.SeeMoreReply));
        // The expand arrow and the self-introduction button both flip the same presentOpen state.
        this.view.OpenPresent.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OpenPresentClick));
        this.view.PresentSelfBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OpenPresentClick));

        // OnMessage handles both ids; these registrations pair with the removals in OnDestroy.
        CommonObject<ClientListener>.Object.AddListener(this, (int) ClientObserver.MeiliUpdate);
		CommonObject<ClientListener>.Object.AddListener(this, (int) ClientObserver.BuyGiftResult);

        this.LongPress = new UnityEngine.Events.UnityEvent();
        this.LongPress.AddListener(new UnityEngine.Events.UnityAction(this.longPress));

        this.view.MoreMessageBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(this.ClickMoreMessage));
        // The trigger sits on the MainMsg child, so only holding the main message text shows the
        // delete overlay.
        this.view.MessageObj.transform.Find("MainMsg").GetComponent<LongPressEventTrigger>().onLongPress = LongPress;
        // Tapping the delete overlay itself just hides it again.
        this.view.DeleteObj.onClick.AddListener(() => { view.DeleteObj.gameObject.SetActive(false); });
    }

    /// <summary>
    /// Rebuilds the cell for row idx. Because one object shows different rows over time, it first
    /// empties the reply container, then switches the stage, title and message groups and sets the
    /// height for this row.
    /// </summary>
    private void ScrollCellIndex(int idx)
    {
        this.stage = PersonalStage.Instance;
        this.Index = idx;
        // Walks children from last to first so that a child leaving ReplyObj does not shift the
        // indexes of children not yet visited.
        for (int i = this.view.ReplyObj.transform.childCount - 1; i >= 0; i--)
        {
            this.prefabPool.ReturnObjectToPool(this.view.ReplyObj.transform.GetChild(i).gameObject);
        }

        if (idx == 0)
        {
            this.view.StageObj.SetActive(true);
            this.view.MessageObj.SetActive(false);
            this.view.TitleObj.SetActive(false);
            // Fixed profile height; OpenPresentClick later switches between 420 and 545.
            view.Layout.preferredHeight = 420;

            // The nested manager list is sized from the donation module's manager count and
            // refilled from its first cell.
            this.view.ManagerScrollRect.totalCount = CommonObject<Donation>.Object.ManagerCount;
            this.view.ManagerScrollRect.RefillCells(0);
            this.SetStageData();
        }
        else if (idx == 1)
        {
            this.view.StageObj.SetActive(false);
            this.view.MessageObj.SetActive(false);
            this.view.TitleObj.SetActive(true);
            view.DeleteObj.gameObject.SetActive(false);
            this.view.Msgcount.text = this.stage.TotalMsgCount.ToString();

            // Height 145 leaves room for the empty-board notice; 70 fits the header alone.
            if (stage.MessageList.Count == 0)
            {
                this.view.NoMsg.SetActive(true);
                this.view.Layout.preferredHeight = 145;
            }
            else
            {
                // Stays true only when no main message has State 0, so the notice shows when every
                // loaded message is in a non-zero state. For example, states {1, 1} keep it true
                // and {1, 0} clear it.
                bool hasMsg = true;
                for (int i = 0; i < stage.MessageList.Count; i++)
                {
                    if (stage.MessageList[i].MainMessage.State == 0)
                    {
                        hasMsg = false;
                    }
                }

                if (hasMsg)
                {
                    this.view.NoMsg.SetActive(true);
                    this.view.Layout.preferredHeight = 145;
                }
                else
                {
                    this.view.NoMsg.SetActive(false);
                    this.view.Layout.preferredHeight = 70;
                }
            }
        }
        else
        {
            // Rows from 2 onward map into MessageList; row 2 is the first message.
            this.msgData = stage.MessageList[idx - 2];

            // Only the last row of the scroll list can show the more-message button, and only
            // while the newest loaded message is not MessageEndNo and that end number is non-zero.
            if (this.Index == UIStation.Class<PersonalStageUI>().ScrollCount - 1)
            {
                if (this.msgData.MainMessage.MessageNo != this.stage.MessageEndNo && this.stage.MessageEndNo != 0)
                {
                    this.view.MoreMessageBtn.gameObject.SetActive(true);
                }
                else
                {
                    this.view.MoreMessageBtn.gameObject.SetActive(false);
                }
            }
            else
            {
                this.view.MoreMessageBtn.gameObject.SetActive(false);
            }  


            // Delete is offered only on the viewer's own stage.
            this.view.DeleteBtn.gameObject.SetActive(stage.IsSelf);
            this.view.StageObj.SetActive(false);
            this.view.MessageObj.SetActive(true);
            this.view.TitleObj.SetActive(false);
            // Reset before the shifts below, so offsets computed from localPosition.y start from
            // the captured value and not from a previous row's layout.
            this.view.MoreReplyBtn.transform.localPosition = MoreReplyInitPos;
            // May ask PersonalStage for further messages before this row is laid out.
            CheckHasMoreMessage();
            
            // A State 1 message collapses to zero height and hides its content. If this is also
            // the last row, the more-message button is placed at y 15 so it stays visible in the
            // empty cell.
            if (this.msgData.MainMessage.State == 1)
            {
                this.view.Layout.preferredHeight = 0;
                this.view.MessageObj.SetActive(false);
                if (this.view.MoreMessageBtn.IsActive())
                {
                    this.view.MoreMessageBtn.transform.localPosition = new Vector3(0, 15, 0);
                }
                return;
            }

            // Base height of a message without replies; note that btnPos is not added here.
            view.Layout.preferredHeight = 110;
            this.view.MsgName.text = this.msgData.MainMessage.Name;
            this.view.Message.text = this.msgData.MainMessage.Message;
            var t = msgData.MainMessage.Time;
            // Month, day, hour and minute are zero-padded to two digits; the year is printed as
            // is.
            this.view.MsgTime.text = string.Format("{0}-{1:00}-{2:00} {3:00}:{4:00}", t.Year, t.Month, t.Day, t.Hour, t.Minute);
            this.view.MsgPic.LoadPersonalImage(this.msgData.MainMessage.CardID, this.msgData.MainMessage.FBID);
            this.view.MsgHasSign.SetActive(this.msgData.MainMessage.IsApplied);
            this.view.MoreReplyBtn.gameObject.SetActive(false);
            // 70 extra when the more-message button is active, else 0; added to every
            // reply-dependent height below.
            btnPos = this.view.MoreMessageBtn.IsActive() ? 70 : 0;


            if (this.msgData.ReplyMessage.Count != 0)
            {
                this.view.ReplyObj.SetActive(true);
                this.replyCount = 0;

                // Only replies in State 0 take up a row in the height and button offset.
                for (int i = 0; i < this.msgData.ReplyMessage.Count; i++)
                {
                    if (this.msgData.ReplyMessage[i].State == 0)
                    {
                        replyCount ++;
                    }
                }              

                // A ReplyEndNo beyond the last loaded ReplyNo means there are replies not loaded
                // yet, so the button shows the fetch label and points to -90 degrees. Height is
                // 180 + 110 per visible reply + btnPos; for example, 3 visible replies with the
                // more-message button shown give 180 + 330 + 70 = 580.
                if (this.msgData.MainMessage.ReplyEndNo > this.msgData.ReplyMessage[this.msgData.ReplyMessage.Count - 1].ReplyNo)
                {
                    this.view.MoreReplyBtn.gameObject.SetActive(true);
                    this.view.Layout.preferredHeight = (180 + replyCount * 110) + btnPos;
                    // Moves the button down 110 per visible reply from its reset position, below
                    // the last reply row.
                    this.view.MoreReplyBtn.transform.localPosition = new Vector3(
                        this.view.MoreReplyBtn.transform.localPosition.x,
                        this.view.MoreReplyBtn.transform.localPosition.y - replyCount * 110, 0);

                    // Start and end angles are the same, so the icon simply ends at this rotation.
                    uTools.uTweenRotation.Begin(
                        this.view.MoreReplyIcon.gameObject,
                        new Vector3(0f, 0f, -90f),
                        new Vector3(0f, 0f, -90f),
                        0.1f,
                        0f
                        );

                    view.MoreReplyBtnText.text = R_String.Get(Message_119);

                    if (view.MoreMessageBtn.IsActive())
                    {
                        // The more-message button stays 40 below the more-reply button.
                        view.MoreMessageBtn.transform.localPosition = new Vector3(0, view.MoreReplyBtn.transform.localPosition.y - 40, 0);
                    }
                }
                else
                {
                    // All replies are loaded. Fewer than 6 visible replies use base 110; otherwise
                    // base 180 leaves room for the collapse button. For example, 7 visible replies
                    // give 180 + 770 + btnPos = 950 + btnPos.
                    this.view.MoreReplyBtn.gameObject.SetActive(true);
                    if (replyCount < 6)
                    {
                        this.view.Layout.preferredHeight = (110 + replyCount * 110) + btnPos;
                    }
                    else
                    {
                        this.view.Layout.preferredHeight = (180 + replyCount * 110) + btnPos;
                    }
                    this.view.MoreReplyBtn.transform.localPosition = new Vector3(
                        this.view.MoreReplyBtn.transform.localPosition.x,
                        this.view.MoreReplyBtn.transform.localPosition.y - replyCount * 110, 0);

                    view.MoreReplyBtnText.text = R_String.Get(Message_120);

                    uTools.uTweenRotation.Begin(
                        this.view.MoreReplyIcon.gameObject,
                        new Vector3(0f, 0f, 90f),
                        new Vector3(0f, 0f, 90f),
                        0.1f,
                        0f
                        );

                    if (view.MoreMessageBtn.IsActive())
                    {
                        view.MoreMessageBtn.transform.localPosition = new Vector3(0, view.MoreReplyBtn.transform.localPosition.y - 40, 0);
                    }
                }


                // With every reply loaded and fewer than 6 of them, there is nothing to fetch or
                // collapse. The button hides, and the more-message button moves up to the button's
                // spot.
                if (this.msgData.MainMessage.ReplyEndNo == this.msgData.ReplyMessage[this.msgData.ReplyMessage.Count - 1].ReplyNo
                    && this.msgData.ReplyMessage.Count < 6)
                {
                    this.view.MoreReplyBtn.gameObject.SetActive(false);

                    if (view.MoreMessageBtn.IsActive())
                    {
                        view.MoreMessageBtn.transform.localPosition = new Vector3(0, view.MoreReplyBtn.transform.localPosition.y, 0);
                    }
                }


                // Reuses existing children first and draws the rest from the pool. Each row
                // receives this cell's transform, the message index Index - 2 and its reply data
                // through SendMessage.
                int poolCount = this.view.ReplyObj.transform.childCount;
                for (int i = 0; i < this.msgData.ReplyMessage.Count; i++)
                {
                    if (i < poolCount)
                    {
                        RectTransform child = this.view.ReplyObj.transform.GetChild(i).gameObject.GetComponent<RectTransform>();
                        child.gameObject.SetActive(true);
                        child.SendMessage("SetTransForm", this.transform);
                        child.SendMessage("SetMessageIndex", this.Index - 2);
                        child.SendMessage("SetReplyData", this.msgData.ReplyMessage[i]);
                    }
                    else
                    {
                        RectTransform r = this.prefabPool.GetObjectFromPool(prefabPoolName).GetComponent<RectTransform>();
                        r.transform.SetParent(this.view.ReplyObj.transform, false);
                        r.gameObject.SetActive(true);
                        r.SendMessage("SetTransForm", this.transform);
                        r.SendMessage("SetMessageIndex", this.Index - 2);
                        r.SendMessage("SetReplyData", this.msgData.ReplyMessage[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < this.view.ReplyObj.transform.childCount; i++)
                {
                    this.prefabPool.ReturnObjectToPool(view.ReplyObj.transform.GetChild(i).gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Bound to MoreBtn; opens the donation UI through PersonalStage.
    /// </summary>
    private void OpenDonateUI()
    {
        PersonalStage.Instance.OpenDonate();
    }

    /// <summary>
    /// Fills the profile row from PersonalStage. It fetches stage and view itself when they are
    /// null, so it works whatever ran before it.
    /// </summary>
    private void SetStageData()
    {
        if(stage == null)
        {
            stage = PersonalStage.Instance;
        }

        if(view == null)
        {
            view = this.GetComponent<StageGridView>();
        }

        // The owner sees the sign-up/edit button. Its label follows the player's IsApplied flag,
        // the same test NoVideoBtn1Click uses to choose its action.
        if (stage.IsSelf)
        {
            this.view.NoVideoBtn1.gameObject.SetActive(true);
            if (!PlayerControl.CurrentControl.PlayerData.IsApplied)
            {
                this.view.Btn1Text.text = R_String.Get(Message_107);
            }
            else
            {
                this.view.Btn1Text.text = R_String.Get(Message_136);
            }
        }
        else
        {
            this.view.NoVideoBtn1.gameObject.SetActive(false);
        }

        this.view.VoteObj.SetActive(stage.HasSign);
        this.view.Name.text = stage.Name;
        this.view.BabyId.text = R_String.Get(Message_57) + stage.CardID;
        
        // GenderID 0 picks malePic and any other value picks femalePic; the icon is then hidden
        // either way.
        if(stage.GenderID == 0)
        {
            this.view.GenderIcon.LoadSprite(malePic);
        }
        else
        {
            this.view.GenderIcon.LoadSprite(femalePic);
        }
        this.view.GenderIcon.gameObject.SetActive(false);

        // Follower count shown after a fixed label.
        this.view.FocusCount.text = "粉絲數:" + stage.FocusCount.ToString();
        // The follow heart is hidden on the viewer's own stage.
        this.view.HeartIcon.gameObject.SetActive(!this.stage.IsSelf);

        if (this.stage.IsFollow)
        {
            this.view.HeartIcon.LoadSprite(this.followPic);
            this.view.HeartText.text = string.Format("<color=#9DFFD0FF>{0}</color>", R_String.Get(Message_82));
        }
        else
        {
            this.view.HeartIcon.LoadSprite(this.nofollowPic);
            this.view.HeartText.text = string.Format("<color=#F6C6FFFF>{0}</color>", R_String.Get(Message_81));
        }

        view.IntroduceText.text = stage.Introduce;
        this.view.Pic.LoadPersonalImage(stage.CardID, stage.FBID);


        // The title table is read at TitleID - 1, so TitleID 3 reads entry 2. That entry supplies
        // both the star sprite and the star count.
        R_Title rTitle = R_Title.GetData((ushort)(stage.TitleID - 1));
        string starIcon = rTitle.Image;
        byte star = rTitle.Star;

        // All three slots are reset to empty first, so a reused cell loses stars from an earlier
        // profile. Then slots up to the title's Star value get the title icon; for example, Star 2
        // fills slots 0 and 1 and leaves slot 2 empty.
        this.view.Star[0].LoadSprite(noStarPic);
        this.view.Star[1].LoadSprite(noStarPic);
        this.view.Star[2].LoadSprite(noStarPic);

        if(star >= 1) this.view.Star[0].LoadSprite(starIcon);
        if(star >= 2) this.view.Star[1].LoadSprite(starIcon);
        if(star >= 3) this.view.Star[2].LoadSprite(starIcon);

        this.view.Viewcount.text = this.stage.ViewCount.ToString();
        this.view.Votecount.text = this.stage.VoteCount.ToString();
        this.view.Giftcount.text = this.stage.GiftCount.ToString();
        this.view.HasSign.SetActive(this.stage.HasSign);
    }

    /// <summary>
    /// Posts a feed of kind 1 from the owner's own stage and kind 2 from another player's stage.
    /// </summary>
    private void FBShare()
    {
        if (stage.IsSelf)
        {
            stage.FBFeed(1);
        }
        else
        {
            stage.FBFeed(2);
        }

        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// Opens the share link with two localized strings filled into its format, then calls
    /// BarManager.CheckAndSend.
    /// </summary>
    private void LineShare()
    {
        Application.OpenURL(string.Format(CStr.LineShareLink, R_String.Get(924), R_String.Get(926)));
        BarManager.Instance.CheckAndSend();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// A player who has not applied opens SignUpUI; a player who has applied goes to
    /// PersonalStageUI's edit flow, matching the label chosen in SetStageData.
    /// </summary>
    private void NoVideoBtn1Click()
    {
        if (!PlayerControl.CurrentControl.PlayerData.IsApplied)
        {
            UIStation.Class<SignUpUI>().Show();
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        }
        else
        {
			UIStation.Class<PersonalStageUI>().EditClick();
        }
    }

    /// <summary>
    /// Opens the message dialog in mode 0 with no target transform, message number or card id,
    /// unlike ReplyClick, which uses mode 1.
    /// </summary>
    private void NoVideoBtn2Click()
    {
        UIStation.Class<PersonalStageUI>().OpenMessageDialog(0, null, 0, 0);
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// Opens the character view for the stage owner and pauses the stage UI.
    /// </summary>
    private void PicClick()
    {
        CommonObject<Character>.Object.OpenUI(this.stage.CardID);
        UIStation.Class<PersonalStageUI>().PauseClick();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// Unfollowing asks for confirmation with dialog Message_11; following sends at once. Either
    /// way the request asks for the opposite of the current IsFollow. This method does not redraw
    /// the heart; UpdateTrack does.
    /// </summary>
    private void FollowClick()
    {
        if (this.stage.IsFollow)
        {
            MessageDialog.Show(
                Message_11,
                () => CommonObject<Character>.Object.Send_SetTrack(this.stage.CardID, !this.stage.IsFollow));
        }
        else
        {
            CommonObject<Character>.Object.Send_SetTrack(this.stage.CardID, !this.stage.IsFollow);
        }
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// Only the profile row shows the heart, so every other row ignores the call. The sprite and
    /// coloured label match those set in SetStageData.
    /// </summary>
    private void UpdateTrack()
    {
        if (this.Index != 0)
        {
            return;
        }

        if (this.stage.IsFollow)
        {
            this.view.HeartIcon.LoadSprite(this.followPic);
            this.view.HeartText.text = string.Format("<color=#9DFFD0FF>{0}</color>", R_String.Get(Message_82));
        }
        else
        {
            this.view.HeartIcon.LoadSprite(this.nofollowPic);
            this.view.HeartText.text = string.Format("<color=#F6C6FFFF>{0}</color>", R_String.Get(Message_81));
        }
    }

    /// <summary>
    /// Updates the vote count only when passed 0, the profile row index.
    /// </summary>
    private void UpdateVotecount(int idx)
    {
        if (idx == 0)
        {
            this.view.Votecount.text = this.stage.VoteCount.ToString();
        }
    }

    /// <summary>
    /// Updates the message total only when passed 1, the board-header row index.
    /// </summary>
    private void UpdateMsgcount(int idx)
    {
        if (idx == 1)
        {
            this.view.Msgcount.text = this.stage.TotalMsgCount.ToString();
        }
    }

    /// <summary>
    /// Toggles the profile row between heights 420 and 545. The manager block moves by the same 125
    /// (-157.5 vs -282.5), and the arrow turns to 90 or 270 degrees.
    /// </summary>
    private void OpenPresentClick()
    {
        if (this.presentOpen)
        {
            view.Layout.preferredHeight = 420;
            view.ManagerSelfObj.transform.localPosition = new Vector3(0, -157.5f, 0);
            view.IntroduceSelf.gameObject.SetActive(true);
            this.presentOpen = false;

            uTools.uTweenRotation.Begin(
                view.OpenPresent.gameObject,
                new Vector3(0f, 0f, 90f),
                new Vector3(0f, 0f, 90f),
                0.1f,
                0f
                );
        }
        else
        {
            view.Layout.preferredHeight = 545;
            view.ManagerSelfObj.transform.localPosition = new Vector3(0, -282.5f, 0);
            view.IntroduceSelf.gameObject.SetActive(true);
            this.presentOpen = true;

            uTools.uTweenRotation.Begin(
                view.OpenPresent.gameObject,
                new Vector3(0f, 0f, 270f),
                new Vector3(0f, 0f, 270f),
                0.1f,
                0f
                );
        }
    }

    /// <summary>
    /// Both events are ignored unless this cell is row 0.
    /// </summary>
    void IGameListener.OnMessage(int observer)
    {
        if (observer == (int)ClientObserver.BuyGiftResult)
        {
            if (Index == 0)
            {
                // A gift result adds MeiliTemp to the stage's stored GiftCount, so the count shown
                // stays in step with the stage data.
                this.stage.GiftCount = this.stage.GiftCount +  this.stage.MeiliTemp;
                this.view.Giftcount.text = this.stage.GiftCount.ToString();
            }
        }
        
        if (observer == (int)ClientObserver.MeiliUpdate) 
        {
			if (Index == 0)
            {
                // A MeiliUpdate shows the current player's Meili value in the gift field, not the
                // stage's GiftCount.
                this.view.Giftcount.text = PlayerControl.CurrentControl.PlayerData.Meili.ToString();
            }
		}
    }

    /// <summary>
    /// After dialog MSG_102 is confirmed, sends the delete for this row's main message with kind 1,
    /// this transform and list index Index - 2.
    /// </summary>
    private void DeleteMessage()
    {
        MessageDialog.Show(MSG_102, () =>
        {
            this.stage.Send_Protocol_DeleteMessage(msgData.MainMessage, transform, 1, Index - 2);
        });
    }

    /// <summary>
    /// Opens the message dialog in reply mode 1 with this message's number and its author's card
    /// id.
    /// </summary>
    private void ReplyClick()
    {
        UIStation.Class<PersonalStageUI>().OpenMessageDialog(1, this.transform, msgData.MainMessage.MessageNo, msgData.MainMessage.CardID);
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// Opens the character view for the message author and pauses the stage UI.
    /// </summary>
    private void MsgPicClick()
    {
        CommonObject<Character>.Object.OpenUI(this.msgData.MainMessage.CardID);
        UIStation.Class<PersonalStageUI>().PauseClick();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// Lays out this message's replies again after the reply list changes, with the same height
    /// rules as ScrollCellIndex. It also sets moreReplyOpen: false while replies remain to fetch
    /// and true once all are loaded.
    /// </summary>
    private void AddReplyMsg()
    {
        // Reset first so the offset below starts from the captured position.
        this.view.MoreReplyBtn.transform.localPosition = MoreReplyInitPos;
        this.replyCount = 0;

        for (int i = 0; i < this.msgData.ReplyMessage.Count; i++)
        {
            if (this.msgData.ReplyMessage[i].State == 0)
            {
                replyCount++;
            }
        }

        // Replies still to fetch: height 180 + 110 per visible reply + btnPos, and the button
        // points down with the fetch label.
        if (this.msgData.MainMessage.ReplyEndNo > this.msgData.ReplyMessage[this.msgData.ReplyMessage.Count - 1].ReplyNo)
        {
            this.view.MoreReplyBtn.gameObject.SetActive(true);
            this.view.Layout.preferredHeight = (180 + replyCount * 110) + this.btnPos;

            this.view.MoreReplyBtn.transform.localPosition = new Vector3(
                this.view.MoreReplyBtn.transform.localPosition.x,
                this.view.MoreReplyBtn.transform.localPosition.y - replyCount * 110, 0);

            uTools.uTweenRotation.Begin(
                this.view.MoreReplyIcon.gameObject,
                new Vector3(0f, 0f, -90f),
                new Vector3(0f, 0f, -90f),
                0.1f,
                0f
                );

            this.view.MoreReplyBtnText.text = R_String.Get(Message_119);
            this.msgData.moreReplyOpen = false;

            if (view.MoreMessageBtn.IsActive())
            {
                view.MoreMessageBtn.transform.localPosition = new Vector3(0, view.MoreReplyBtn.transform.localPosition.y - 40, 0);
            }
        }
        else
        {
            // All loaded: base 110 below 6 visible replies, else 180; for example, 6 visible
            // replies give 180 + 660 + btnPos.
            this.view.MoreReplyBtn.gameObject.SetActive(true);
            if (replyCount < 6)
            {
                this.view.Layout.preferredHeight = (110 + replyCount * 110) + this.btnPos;
            }
            else
            {
                this.view.Layout.preferredHeight = (180 + replyCount * 110) + this.btnPos;
            }
                
            this.view.MoreReplyBtn.transform.localPosition = new Vector3(
                this.view.MoreReplyBtn.transform.localPosition.x,
                this.view.MoreReplyBtn.transform.localPosition.y - replyCount * 110, 0);

            this.view.MoreReplyBtnText.text = R_String.Get(Message_120);
            uTools.uTweenRotation.Begin(
                this.view.MoreReplyIcon.gameObject,
                new Vector3(0f, 0f, 90f),
                new Vector3(0f, 0f, 90f),
                0.1f,
                0f
                );
            this.msgData.moreReplyOpen = true;

            if (view.MoreMessageBtn.IsActive())
            {
                view.MoreMessageBtn.transform.localPosition = new Vector3(0, view.MoreReplyBtn.transform.localPosition.y - 40, 0);
            }
        }


        // Fewer than 6 replies and none left to fetch, so the button is not needed.
        if (this.msgData.MainMessage.ReplyEndNo == this.msgData.ReplyMessage[this.msgData.ReplyMessage.Count - 1].ReplyNo 
            && this.msgData.ReplyMessage.Count < 6)
        {
            this.view.MoreReplyBtn.gameObject.SetActive(false);
        }


        // Rows beyond the existing children come from the pool, as in ScrollCellIndex.
        int poolCount = this.view.ReplyObj.transform.childCount;
        for (int i = 0; i < this.msgData.ReplyMessage.Count; i++)
        {
            if (i < poolCount)
            {
                RectTransform child = this.view.ReplyObj.transform.GetChild(i).gameObject.GetComponent<RectTransform>();
                child.gameObject.SetActive(true);
                child.SendMessage("SetTransForm", this.transform);
                child.SendMessage("SetMessageIndex", this.Index - 2);
                child.SendMessage("SetReplyData", this.msgData.ReplyMessage[i]);
            }
            else
            {
                RectTransform r = this.prefabPool.GetObjectFromPool(prefabPoolName).GetComponent<RectTransform>();
                r.transform.SetParent(this.view.ReplyObj.transform, false);
                r.gameObject.SetActive(true);
                r.SendMessage("SetTransForm", this.transform);
                r.SendMessage("SetMessageIndex", this.Index - 2);
                r.SendMessage("SetReplyData", this.msgData.ReplyMessage[i]);
            }
        }
    }

    /// <summary>
    /// Handles the more-reply button as a toggle with three outcomes. When every reply is loaded,
    /// it expands to all replies or collapses to five. When replies remain and the list is
    /// collapsed, it requests the next batch. When replies remain and the list is expanded, it cuts
    /// back to six rows.
    /// </summary>
    private void SeeMoreReply()
    {
        // Every reply is already loaded, so expand and collapse work only on the existing rows.
        if (this.msgData.MainMessage.ReplyEndNo == this.msgData.ReplyMessage[this.msgData.ReplyMessage.Count - 1].ReplyNo)
        {
            this.view.MoreReplyBtn.transform.localPosition = MoreReplyInitPos;

            // Expanding shows every loaded reply: height 180 + 110 per visible reply + btnPos. For
            // example, 8 visible replies give 1060 + btnPos.
            if (!this.msgData.moreReplyOpen)
            {
                this.msgData.moreReplyOpen = true;
                this.replyCount = 0;

                for (int i = 0; i < this.msgData.ReplyMessage.Count; i++)
                {
                    if (this.msgData.ReplyMessage[i].State == 0)
                    {
                        replyCount++;
                    }
                }

                this.view.MoreReplyBtn.gameObject.SetActive(true);
                this.view.Layout.preferredHeight = (180 + replyCount * 110) + this.btnPos;
                this.view.MoreReplyBtn.transform.localPosition = new Vector3(
                    this.view.MoreReplyBtn.transform.localPosition.x,
                    this.view.MoreReplyBtn.transform.localPosition.y - replyCount * 110, 0);

                uTools.uTweenRotation.Begin(
                    this.view.MoreReplyIcon.gameObject,
                    new Vector3(0f, 0f, 90f),
                    new Vector3(0f, 0f, 90f),
                    0.1f,
                    0f
                    );
                this.view.MoreReplyBtnText.text = R_String.Get(Message_120);
                this.msgData.moreReplyOpen = true;

                if (view.MoreMessageBtn.IsActive())
                {
                    view.MoreMessageBtn.transform.localPosition = new Vector3(0, view.MoreReplyBtn.transform.localPosition.y - 40, 0);
                }

                // Rows that a collapse only deactivated are switched back on here; missing ones
                // come from the pool.
                int poolCount = this.view.ReplyObj.transform.childCount;
                for (int i = 0; i < this.msgData.ReplyMessage.Count; i++)
                {
                    if (i < poolCount)
                    {
                        RectTransform child = this.view.ReplyObj.transform.GetChild(i).gameObject.GetComponent<RectTransform>();
                        child.gameObject.SetActive(true);
                        child.SendMessage("SetTransForm", this.transform);
                        child.SendMessage("SetMessageIndex", this.Index - 2);
                        child.SendMessage("SetReplyData", this.msgData.ReplyMessage[i]);
                    }
                    else
                    {
                        RectTransform r = this.prefabPool.GetObjectFromPool(prefabPoolName).GetComponent<RectTransform>();
                        r.transform.SetParent(this.view.ReplyObj.transform, false);
                        r.gameObject.SetActive(true);
                        r.SendMessage("SetTransForm", this.transform);
                        r.SendMessage("SetMessageIndex", this.Index - 2);
                        r.SendMessage("SetReplyData", this.msgData.ReplyMessage[i]);
                    }
                }
            }
            else
            {
                // Collapsing keeps rows 0 to 4 active and deactivates the rest without returning
                // them to the pool, so a later expand can reuse them.
                for (int i = 0; i < this.view.ReplyObj.transform.childCount; i++)
                {
                        if (i > 4)
                        {
                            this.view.ReplyObj.transform.GetChild(i).gameObject.SetActive(false);
                        }
                }

                this.view.MoreReplyBtn.gameObject.SetActive(true);
                // 730 = 180 + 5 × 110, the height of five rows plus the button area; the button
                // moves down by the same 5 × 110.
                this.view.Layout.preferredHeight = 730 + this.btnPos;
                this.view.MoreReplyBtn.transform.localPosition = new Vector3(
                   this.view.MoreReplyBtn.transform.localPosition.x,
                    this.view.MoreReplyBtn.transform.localPosition.y - 5 * 110, 0);

                uTools.uTweenRotation.Begin(
                    this.view.MoreReplyIcon.gameObject,
                    new Vector3(0f, 0f, -90f),
                    new Vector3(0f, 0f, -90f),
                    0.1f,
                    0f
                );
                this.view.MoreReplyBtnText.text = R_String.Get(Message_119);
                this.msgData.moreReplyOpen = false;

                if (view.MoreMessageBtn.IsActive())
                {
                    view.MoreMessageBtn.transform.localPosition = new Vector3(0, view.MoreReplyBtn.transform.localPosition.y - 40, 0);
                }
            }
        }
        else
        {
            // Some replies are not yet loaded.
            if (!this.msgData.moreReplyOpen)
            {
                if (this.msgData.MainMessage.ReplyEndNo > this.msgData.ReplyMessage[this.msgData.ReplyMessage.Count - 1].ReplyNo)
                {
                    // Requests replies after the last loaded ReplyNo and hands this cell's
                    // transform to PersonalStageUI as SetTransform.
                    PlayerControl.CurrentControl.SendMessageBoard_ViewReply(this.stage.CardID, this.msgData.MainMessage.MessageNo,
                        this.msgData.ReplyMessage[this.msgData.ReplyMessage.Count - 1].ReplyNo);
                	UIStation.Class<PersonalStageUI>().SetTransform = this.transform;
                    AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
                }
            }
            else
            {
                // Walks backward and returns every row past index 5 to the pool, leaving at most
                // six children.
                for (int i = view.ReplyObj.transform.childCount - 1; i >= 0; i--)
                {
                    if (i > 5)
                    {
                        prefabPool.ReturnObjectToPool(this.view.ReplyObj.transform.GetChild(i).gameObject);
                    }
                }
                    
                this.view.MoreReplyBtn.gameObject.SetActive(true);
                this.view.Layout.preferredHeight = 730;
                this.view.MoreReplyBtn.transform.localPosition = new Vector3(
                   this.view.MoreReplyBtn.transform.localPosition.x,
                    this.view.MoreReplyBtn.transform.localPosition.y - replyCount * 110, 0);

                uTools.uTweenRotation.Begin(
                    this.view.MoreReplyIcon.gameObject,
                    new Vector3(0f, 0f, -90f),
                    new Vector3(0f, 0f, -90f),
                    0.1f,
                    0f
                    );
                this.view.MoreReplyBtnText.text = R_String.Get(Message_119);
                this.msgData.moreReplyOpen = false;
            }
        }
    }

    /// <summary>
    /// Does nothing once the newest loaded message is MessageEndNo. Otherwise it asks PersonalStage
    /// for more messages and hides the button. If this cell has replies, it also removes the 70
    /// btnPos had added, since a reply-less height of 110 never included it.
    /// </summary>
    private void ClickMoreMessage()
    {
        if (this.stage.MessageList[this.stage.MessageList.Count - 1].MainMessage.MessageNo == this.stage.MessageEndNo)
        {
            return;
        }

        this.stage.SeeMoreMessage();
        this.view.MoreMessageBtn.gameObject.SetActive(false);
        if (this.msgData.ReplyMessage.Count != 0)
        {
            this.view.Layout.preferredHeight = this.view.Layout.preferredHeight - this.btnPos;
        }
        this.btnPos = 0;
    }

    /// <summary>
    /// Returns at once when the loaded list already ends at MessageEndNo. Row 2, the first message
    /// row, asks for a further load while fewer messages than TotalMsgCount are loaded, fewer than
    /// 50 are loaded and an end number is known.
    /// </summary>
    private void CheckHasMoreMessage()
    {
        if (this.stage.MessageList[this.stage.MessageList.Count - 1].MainMessage.MessageNo == this.stage.MessageEndNo)
        {
            return;
        }


        if ((this.Index == 2) && this.stage.MessageList.Count != this.stage.TotalMsgCount && this.stage.MessageList.Count < 50 && this.stage.MessageEndNo != 0)
        {
            this.stage.SeeMoreMessage();
        }

        // A message whose Index is 0 skips the scroll check.
        if (this.msgData.MainMessage.Index == 0)
        {
            return;
        }

        // Message and reply indexes that are multiples of 40 call
        // PersonalStageUI.CheckScrollForward with this row. For example, Index 80 gives remainder
        // 0 and calls it, while Index 85 gives 5 and goes on to check the replies.
        int index = this.msgData.MainMessage.Index % 40;
        int scrollMessage = 0;

        if (index == 0)
        {     
            scrollMessage = UIStation.Class<PersonalStageUI>().CheckScrollForward(this.Index);          
        }
        else
        {
            for (int i = 0; i < this.msgData.ReplyMessage.Count; i++)
            { 
                int replyIndex = this.msgData.ReplyMessage[i].Index % 40;

                if (replyIndex == 0)
                {
                    scrollMessage = UIStation.Class<PersonalStageUI>().CheckScrollForward(this.Index);
                }
            }
        } 

        switch (scrollMessage)
        {
            case 1:
                break;
            case 2:
                break;
        }
    }
    /// <summary>
    /// Shows the delete overlay only on the owner's own stage.
    /// </summary>
    private void longPress()
    {
        if (stage.IsSelf)
        {
            view.DeleteObj.gameObject.SetActive(true);
        }
    }
}
