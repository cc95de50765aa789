/*
 * Sets up the sign-up screen once in Create. It fills the labels from R_String and the player's
 * profile, wires every button, and sizes the horizontal rule list to the number of sign-up
 * entries. Moving between the rule list, the data form and the direct-sign panel works by toggling
 * objects on UI_SignUp. BackBtn and OnBackPressed step back through these views in the same way. A
 * confirmed submission reaches SendAccess, which checks the form, normalizes the work link and
 * sends the sign-up before hiding the screen.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SignUpUI : UIController
{
    private ushort MsgID122 = 122;
    private ushort MsgID123 = 123;
    private ushort MsgID124 = 124;

    private int Msg_201 = 201;
    private int Msg_204 = 204;
    private int Msg_206 = 206;
    private int Msg_207 = 207;
    private int Msg_212 = 212; 
    private int Msg_213 = 213;
    private int Msg_214 = 214;
    private int Msg_226 = 226;

    /// <summary>
    /// Indexed by player.Gender, so Gender must be 0 or 1.
    /// </summary>
    private string[] SexPic =
    {
        "com_bk_012",
        "com_bk_013"
    };

    private SignUpRuleInfo ruleInfo;
    private SignUpDataInfo dataInfo;
    private UI_SignUp signUPmain;
    private PlayerData player;

    protected override void Create()
    {
        signUPmain = PrefabObject.GetComponent<UI_SignUp>();

        // The rule page and data form are components on child objects of UI_SignUp; SignUpRuleInfo
        // also reaches this class through UIStation to close the rule list.
        ruleInfo = signUPmain.RuleInfoObj.GetComponent<SignUpRuleInfo>();
        dataInfo = signUPmain.DataFillObj.GetComponent<SignUpDataInfo>();
 
        player = PlayerControl.CurrentControl.PlayerData;

        signUPmain.UIName.text = R_String.Get(Msg_201);
        dataInfo.WorkersTmpName.text = R_String.Get(Msg_204);
        dataInfo.WorkersTmpLink.text = R_String.Get(Msg_206);
        dataInfo.GoSignUpText.text = R_String.Get(Msg_207);

        dataInfo.DirectText.text = R_String.Get(Msg_212);
        dataInfo.SelectText.text = R_String.Get(Msg_213);
        dataInfo.RecordText.text = R_String.Get(Msg_214);
        dataInfo.DirectTitle.text = R_String.Get(Msg_226);

        dataInfo.NickName.text = player.AliasName;
        dataInfo.Age.text = "年齡   " + player.Age;
        dataInfo.AddArea.text = "地區   " + player.CityName;
        dataInfo.Sex.LoadSprite(SexPic[player.Gender]);
        dataInfo.UserPic.LoadPersonalImage(player.CardID, player.FacebookUserID);

        dataInfo.GoSignUp.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            // Dialog 122 asks for confirmation: confirm calls SendAccess, cancel calls the empty
            // SendCancel.
            MessageDialog.Show(MsgID122, SendAccess, SendCancel);
        });
        dataInfo.CancelBtn.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            signUPmain.DirectSignObj.SetActive(false);
        });
        signUPmain.BackBtn.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            // Back steps one level: from the direct-sign panel to the select panel, from the data
            // form to the rule list with its title restored, and from the rule list it hides the
            // screen.
            if (signUPmain.DataFillObj.activeSelf)
            {
                if (signUPmain.DirectSignObj.activeSelf)
                {
                    signUPmain.DirectSignObj.SetActive(false);
                    signUPmain.SelectObj.SetActive(true);
                }
                else
                {
                    signUPmain.UIName.text = R_String.Get(Msg_201);
                    signUPmain.DataFillObj.SetActive(false);
                    signUPmain.ScrollRectObj.SetActive(true);
                }
            }
            else
            {
                Hide();
            }
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        });

        signUPmain.DirectBtn.onClick.AddListener(() =>
        {
            signUPmain.DirectSignObj.SetActive(true);
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        });

        signUPmain.SelectVideoBtn.onClick.AddListener(() =>
        {
            VideoPick.Instant.OpenUI(VideoPick.VideoPickState.SignUP, 0);
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        });

        signUPmain.RecordBtn.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            RecordedVideo.Instant.OpenUI(RecordedVideo.RecordedVideoState.SignUP, 0);
        });

        // The rule list gets one cell per entry, and RefillCells rebuilds the cells for that
        // count.
        ruleInfo.HorizontalScrollRect.totalCount = SignUpManager.Instance.SignUpList.Count;
        ruleInfo.HorizontalScrollRect.RefillCells();
    }

    protected override void OnBackPressed()
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        // Same navigation as BackBtn's handler; a change to one must be made to the other.
        if (signUPmain.DataFillObj.activeSelf)
        {
            if (signUPmain.DirectSignObj.activeSelf)
            {
                signUPmain.DirectSignObj.SetActive(false);
                signUPmain.SelectObj.SetActive(true);
            }
            else
            {
                signUPmain.UIName.text = R_String.Get(Msg_201);
                signUPmain.DataFillObj.SetActive(false);
                signUPmain.ScrollRectObj.SetActive(true);
            }
        }
        else
        {
            Hide();
        }
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    private void OnShowForm()
    {
    }

    private void OnHideForm()
    {
    }

    private void SendAccess()
    {
        // Both the work name and the link are required (dialog 123); a link that NormalizeURL
        // rejects shows dialog 124. Both cases return and keep the form open.
        if (string.IsNullOrEmpty(dataInfo.WorkersName.text) || string.IsNullOrEmpty(dataInfo.WorkersLink.text))
        {
            MessageDialog.Show(MsgID123);
            return;
        }

        string cutLink;
        bool linkTrue;
        linkTrue = CommonObject<YoutubeVideo>.Object.NormalizeURL(dataInfo.WorkersLink.text, out cutLink);

        if (linkTrue)
        {
            // The normalized link is sent, not the raw text that was typed.
            PlayerControl.CurrentControl.SendSignUp(dataInfo.WorkersName.text, cutLink);
        }
        else
        {
            MessageDialog.Show(MsgID124);
            return;
        }
        Hide();
    }
    
    private void SendCancel()
    {
    }

    public void CloseScrollRect()
    {
        // Called by SignUpRuleInfo when the player moves on from the rules to the data form.
        signUPmain.ScrollRectObj.SetActive(false);
    }
}
