/*
 * Hides every floating child of the shared overlay when it is created. Each frame, it shows or
 * hides the reconnect prompt from the heartbeat, the login flag, the login screen's visibility and
 * the client task state.
 */
using UnityEngine;
using UnityEngine.UI;
using MarchingBytes;

public class CommonUI : UIController
{
	public static CommonUI ObjectInstance;
	private CommonView _view;

	protected override void Create()
	{
		ObjectInstance = this;
		AutoUnload = false;

		// 隱藏各種浮動UI
		for(int i = 0; i < this.PrefabObject.transform.childCount; i++)
		{
			this.PrefabObject.transform.GetChild(i).gameObject.SetActive(false);
		}
		_view = this.PrefabObject.GetComponent<CommonView>();
	}

    private void Update()
    {
        if (PlayerControl.CurrentControl != null &&
            PlayerControl.CurrentControl.Network != null)
        {
            var heartbeat = PlayerControl.CurrentControl.HeartbeatState;
            // The prompt appears only while logged in and disconnected, with the login screen
            // absent or hidden and the client task idle in ConnectNone.
            if (!heartbeat.IsConnected &&
                Login.Instance.IsLogin &&
                (!UIStation.Exist<LoginUI>() || (UIStation.Exist<LoginUI>() && !UIStation.Class<LoginUI>().Visible)) && 
                ClientTask.Instance.State == ClientState.ConnectNone)// 當登入狀態且沒有顯示登入畫面進行提示
            {
                ShowReconnectObject(true);
            }
            else
            {
                if (UIStation.Exist<LoginUI>() && 
                    UIStation.Class<LoginUI>().Visible &&
                    UIStation.Class<LoginUI>().IsReady)
                {
                    // Once the login screen is visible and ready, IsLogin is cleared, so the first
                    // condition above fails and the prompt stays hidden.
                    Login.Instance.IsLogin = false;
                }
                ShowReconnectObject(false);
            }
        }
        else
        {
            ShowReconnectObject(false);
        }
    }

    public void ShowReconnectObject(bool value)
    {
        // Message_06 closes the warning after 3 s and then starts a new login with the argument true.
        MessageDialog.ShowReconnect(value, () =>
            {
                Login.Instance.DoLogin(true);
            });
    }

	public RawImage HeadIcon
	{
		get { return _view.ic_HeadIcon; }
	}
}
