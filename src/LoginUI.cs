/*
 * Drives the login screen through a LoginFM form. Create fills the server dropdown and wires up
 * the buttons, then starts the opening-video coroutine. When the video ends, is skipped or can't
 * be played, OnVideoEnd hides it and may start an automatic Facebook login. Both login buttons are
 * blocked until the terms are accepted. Acceptance is kept in _terms_activated and saved to
 * PlayerPrefs. The form's show handler reloads it and opens the terms panel if it isn't saved yet.
 * Each login path picks a random server before calling Login.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

#region Message ID
using MessageID = System.UInt16;
#endregion

#region Login
using AccountType = Login.AccountType;
#endregion

public class LoginUI : UIController
{
    /// <summary>
    /// Points to the most recent instance whose Create has run.
    /// </summary>
    public static LoginUI ObjectInstance = null;
    /// <summary>
    /// Create clears this list and refills it from the launch task, and the dropdown options follow
    /// its order.
    /// </summary>
    private List<GameServerData> _serverList;
    public LoginFM form;
    /// <summary>
    /// One-based server number from RandomSelectServer, passed to RequestLogin.
    /// </summary>
    private int selectServer;

    #region Message ID
    private const MessageID MESSAGE_171 = 171;
    #endregion

    /// <summary>
    /// Stores the Facebook button handler so DoLoginNow can run it for auto-login, terms check
    /// included.
    /// </summary>
    private UnityEngine.Events.UnityAction _callLoginByFacebookAccount;

    private const string Prefs_Terms_Accepted = "Terms_Accepted";
    /// <summary>
    /// True once the terms are accepted; both login handlers check it.
    /// </summary>
    private bool _terms_activated = false;
    private byte _FaqID = 0;

    protected override void Create()
    {
        ObjectInstance = this;
        // Every later method reaches the controls through form, so it must be set first.
        form = PrefabObject.GetComponent<LoginFM>();
        form.ic_MaskScreen.SetActive(false);

        _serverList = Login.Instance.ServerList;
        // The list is cleared before AddRange, so running Create again doesn't duplicate servers.
        _serverList.Clear();
        _serverList.AddRange(GameLaunchTask.Instance.GameServerList);

        var strs = new List<string>();
        // The options are server names in list order, so a dropdown index equals a _serverList
        // index.
        foreach (var it in _serverList)
        {
            strs.Add(it.Name);
        }
        form.ic_SelectIP.ClearOptions();
        form.ic_SelectIP.AddOptions(strs);
        // 記錄的IP位置
        var lastIP = Login.GetPref_GameIP();
        // The remembered entry is matched by name. If it isn't among the names, IndexOf returns -1
        // and the first server is selected.
        var index = strs.IndexOf(lastIP);
        if (index < 0) { index = 0; }
        form.ic_SelectIP.value = index;

        form.page_GameIP.SetActive(false);

        if (AppSettings.enableUserAccount)
        {
            // LOGO
            form.ic_Background.LoadSprite("T_001");
        }
        form.page_Account.SetActive(AppSettings.enableUserAccount);
        // 版本號
        form.ic_Version.text = string.Format("版本號：{0}", AppSettings.Version);

        // This runs each time the form is shown. It fills the fields from the saved account and
        // refreshes _terms_activated from PlayerPrefs, then opens the terms panel only when
        // acceptance isn't saved.
        EventHandler.OnShowForm = delegate
        {
            PlayerControl.InitControl();
            string user, pass;
            Login.Instance.GetAccount(out user, out pass);
            UserAccount = user;
            UserPassword = pass;

            bool isOpen = (PlayerPrefs_Get_Terms_Accepted() == false);
            OpenTermsUI(isOpen);
        };

        form.ic_UserLogin.onClick.AddListener(delegate
        {
            // Without accepted terms, it shows message 171 and stops.
            if (!_terms_activated)
            {
                MessageDialog.Show(MESSAGE_171, null, null, null);
                return;
            }
            DoLoginByUserAccount();
        });

        // The assignment both stores the delegate and registers it, so auto-login goes through the
        // same terms check.
        form.ic_FacebookLogin.onClick.AddListener(_callLoginByFacebookAccount = delegate
        {
            if (!_terms_activated)
            {
                MessageDialog.Show(MESSAGE_171, null, null, null);
                return;
            }
            DoLoginByFacebookAccount();
        });


        form.ic_Terms_Button.onClick.AddListener(delegate
        {
            OpenTermsUI(true);
        });

        form.ic_TermsUI.gameObject.SetActive(false);
        // The Button sits on each label's parent. Button_1 declines and Button_2 accepts.
        form.ic_TermsUI.ic_Button_1.transform.parent.GetComponent<Button>().onClick.AddListener(delegate
        {
            ButtonCommand_TermsUI(false);
        });

        form.ic_TermsUI.ic_Button_2.transform.parent.GetComponent<Button>().onClick.AddListener(delegate
        {
            ButtonCommand_TermsUI(true);
        });


        // Skipping stops playback, then ends the same way a finished video does.
        form.ic_YoutubeSkip.onClick.AddListener(delegate
        {
            form.ic_YoutubePlayer.Stop();
            form.ic_YoutubeVideo.gameObject.SetActive(false);
            OnVideoEnd();
        });

        // This starts after all handlers are registered. The branches that can't play call
        // OnVideoEnd directly, and playback reaches it through the player's end or error
        // callbacks.
        StartCoroutine(Process_OpengingVideo());
    }

    void OnVideoEnd()
    {
        form.ic_YoutubeVideo.gameObject.SetActive(false);
        DoLoginNow();
    }

    /// <summary>
    /// 執行登入動作
    /// </summary>
    void DoLoginNow()
    {
        // 平台自動登入
        if (Login.Instance.IsLoginNow)
        {
            // The flag is cleared before any other check, so one setting of IsLoginNow gives at
            // most one auto-login attempt. Facebook auto-login happens only when user accounts are
            // off and a Facebook session exists.
            Login.Instance.IsLoginNow = false;
            if (AppSettings.enableUserAccount == false)
            {
                if (FacebookClient.IsLoggedIn)
                {
                    if (_callLoginByFacebookAccount != null)
                        _callLoginByFacebookAccount();
                }
            }
        }
    }

    /// <summary>
    /// 隨機選擇Server
    /// </summary>
    private void RandomSelectServer()
    {
        // Range(int, int) leaves out the maximum. With 3 servers it returns 0 to 2, so
        // selectServer becomes 1 to 3.
        selectServer = UnityEngine.Random.Range(0, _serverList.Count) + 1;
        Login.Instance.DefaultServerID = selectServer;
    }

    private void DoFastLogin()
    {
        // It returns when a connection is already in progress.
        if (Login.Instance.IsConnecting) { return; }
        this.RandomSelectServer();

        string account, password;
        Login.Instance.GetAccount(out account, out password);
        // A generated account is used when either saved value is null or empty.
        if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(password))
        {
            Login.Instance.GenerateAccount(out account, out password);
        }
        // ServerIP2 is cleared and the account type is set before each direct RequestLogin.
        Login.Instance.ServerIP2 = string.Empty;
        Login.Instance.LoginAccountType = AccountType.Fast;
        Login.Instance.RequestLogin(account, password, selectServer);
    }

    private void DoLoginByUserAccount()
    {
        // 改為系統挑選
        this.RandomSelectServer();
        if (Login.Instance.IsConnecting) { return; }
        // The credentials are sent exactly as typed.
        var account = form.ic_Account.text;
        var password = form.ic_Password.text;
        Login.Instance.ServerIP2 = string.Empty;
        Login.Instance.LoginAccountType = AccountType.Normal;
        Login.Instance.RequestLogin(account, password, selectServer);
    }

    private void DoLoginByFacebookAccount()
    {
        // 改為系統挑選
        this.RandomSelectServer();
        Login.Instance.LoginByFacebook();
    }

    public void SetMaskScreen(bool visible)
    {
        form.ic_MaskScreen.SetActive(visible);
    }

    public string UserAccount
    {
        get
        {
            return form.ic_Account.text;
        }
        set
        {
            // A null value becomes empty text.
            if (value == null) { value = string.Empty; }
            form.ic_Account.text = value;
        }
    }

    public string UserPassword
    {
        get
        {
            return form.ic_Password.text;
        }
        set
        {
            if (value == null) { value = string.Empty; }
            form.ic_Password.text = value;
        }
    }

    private bool PlayerPrefs_Get_Terms_Accepted()
    {
        // Any non-zero saved value counts as accepted, and a missing key reads as 0. This also
        // overwrites _terms_activated.
        _terms_activated = (PlayerPrefs.GetInt(Prefs_Terms_Accepted, 0) != 0);
        return _terms_activated;
    }

    private void PlayerPrefs_Set_Terms_Accepted()
    {
        // This is called only when the terms are accepted, so declining never overwrites an
        // acceptance that is already saved.
        PlayerPrefs.SetInt(Prefs_Terms_Accepted, (_terms_activated) ? 1 : 0);
    }

    private void OpenTermsUI(bool active)
    {
        if (active)
        {
            // The panel shows FAQ row 1. Resetting the text's local y makes each opening start
            // from the same position.
            _FaqID = 1;
            var data = TableData.GetData<R_FAQ>(_FaqID);
            form.ic_TermsUI.ic_Title.text = data.CategoryName;
            form.ic_TermsUI.ic_Context.text = data.Content;
            var rt = form.ic_TermsUI.ic_Context.GetComponent<RectTransform>();
            var pos = rt.localPosition;
            pos.y = 0;
            rt.localPosition = pos;
        }
        // The panel, mask and toggle group are shown or hidden together.
        form.ic_TermsUI.gameObject.SetActive(active);
        form.ic_MaskScreen.SetActive(active);
        form.ic_Terms_Toggle.transform.parent.gameObject.SetActive(active);
    }

    private void ButtonCommand_TermsUI(bool isAccept)
    {
        // Both choices close the panel and mask, but only accepting is saved.
        if (isAccept)
        {
            // 接受條款
            form.ic_TermsUI.gameObject.SetActive(false);
            form.ic_MaskScreen.SetActive(false);
            form.ic_Terms_Toggle.isOn = true;
            _terms_activated = true;
            PlayerPrefs_Set_Terms_Accepted();
        }
        else
        {
            // 拒絕條款
            form.ic_TermsUI.gameObject.SetActive(false);
            form.ic_MaskScreen.SetActive(false);
            form.ic_Terms_Toggle.isOn = false;
            _terms_activated = false;
        }
    }

    private void GetPrefs_OpeningVideo()
    {
        // The URL starts empty, so the coroutine always requests it when an ID exists.
        _videoID = AppSettings.OpeningVideoID;
        _videoUrl = string.Empty;
    }

    private void SetPrefs_OpeningVideo()
    {
    }

    private string _videoID = string.Empty;
    private string _videoUrl = string.Empty;
	private const String PREFS_OPENING_VIDEO_ID = "OPENING_VIDEO_ID";
	private const String PREFS_OPENING_VIDEO_URL = "OPENING_VIDEO_URL";

    private IEnumerator Process_OpengingVideo()
    {
        GetPrefs_OpeningVideo();
        if (string.IsNullOrEmpty(_videoID) || _videoID != AppSettings.OpeningVideoID)
        {
            _videoID = AppSettings.OpeningVideoID;
            _videoUrl = string.Empty;
        }
        if (string.IsNullOrEmpty(_videoUrl))
        {
            if (string.IsNullOrEmpty(_videoID) == false)
            {
                // The player image stays clear until the first frame is ready.
                form.ic_YoutubeVideo.gameObject.SetActive(true);
                form.ic_YoutubeVideo.enabled = true;
                form.ic_YoutubePlayer.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;

                // AsyncRequestVideoUrl runs through delegate BeginInvoke. The loop yields one
                // frame at a time until the call completes, then EndInvoke finishes it and
                // rethrows any exception it raised.
                var action = new System.Action(AsyncRequestVideoUrl);
                var async = action.BeginInvoke(null, null);
                if (async != null)
                {
                    while (async.IsCompleted == false)
                    {
                        yield return null;
                    }
                    action.EndInvoke(async);
                    if (string.IsNullOrEmpty(_videoID) == false)
                    {
                        // The callbacks are set before the file name and enabled, so a finished or
                        // failed video reaches OnVideoEnd. An error also shows both codes as
                        // floating text.
                        form.ic_YoutubePlayer.OnVideoFirstFrameReady = delegate ()
                        {
                            form.ic_YoutubePlayer.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.white;
                        };
                        form.ic_YoutubePlayer.OnEnd = delegate ()
                        {
                            this.OnVideoEnd();
                            SetPrefs_OpeningVideo();
                        };
                        form.ic_YoutubePlayer.OnVideoError = delegate (MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra)
                        {
                            this.OnVideoEnd();
                            SetPrefs_OpeningVideo();
                            MessageDialog.ShowFloatText(string.Format("影片錯誤：{0}, {1}", (int)errorCode, (int)errorCodeExtra));
                        };
                        // The URL can be empty if the request returned nothing.
                        form.ic_YoutubePlayer.m_strFileName = _videoUrl;
                        form.ic_YoutubePlayer.enabled = true;
                    }
                    else
                    {
                        // Each fallback branch ends the video phase so DoLoginNow still runs.
                        this.OnVideoEnd();
                    }
                }
                else
                {
                    this.OnVideoEnd();
                }
            }
            else
            {
                this.OnVideoEnd();
            }
        }
        else
        {
            this.OnVideoEnd();
        }
    }

    private void AsyncRequestVideoUrl()
    {
        // The local variable hides the field. Null becomes empty before the field is set, and the
        // coroutine reads the field after EndInvoke.
        var _videoUrl = form.ic_YoutubeVideo.RequestVideo(_videoID, SystemPreference.Self.VideoQuality);
        if (_videoUrl == null) { _videoUrl = string.Empty; }
        this._videoUrl = _videoUrl;
    }
}
