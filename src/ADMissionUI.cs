/*
 * Controls the ad mission form. Create caches the UI_ADMission component, hides its selection and
 * description panels and hooks the form's show and hide events. While the form is shown it listens
 * for DownloadList messages, and each one rechecks finished missions and rebuilds the list through
 * Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class ADMissionUI : UIController, IGameListener
{
    public UI_ADMission _admission;
    protected override void Create()
    {
        _admission = PrefabObject.GetComponent<UI_ADMission>();
        _admission.BackBtn.onClick.AddListener(OnBackPressed);
        _admission.Selection.SetActive(false);
        _admission.ADDesc.gameObject.SetActive(false);
        EventHandler.OnShowForm = OnShowForm;
        EventHandler.OnHideForm = OnHideForm;
    }
    private void OnShowForm()
    {
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.DownloadList);
        // The server is asked for the mission list only when ShowUIKind is 0. The list is built at
        // once from what QAManager holds, then rebuilt when the download message arrives.
        if (QAManager.Instance.ShowUIKind == 0)
        {
            PlayerControl.CurrentControl.Send_AskDownloadMission();
        }     
        _admission.Init();
    }
    private void OnHideForm()
    {
        _admission.Hide();
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.DownloadList);
    }
    protected override void OnBackPressed()
    {
        AudioClipManager.Instance.PlaySound(eSoundItem.QAUITrigger);
        // Back is ignored while Selection is open. An open description is closed first, and the
        // form is hidden only when neither is open.
        if (_admission.Selection.activeSelf)
        {
            return;
        }
        else if (_admission.ADDesc.gameObject.activeSelf)
        {
            _admission.ADDesc.HideData();
            _admission.ADDesc.gameObject.SetActive(false);
            if (_admission.go != null)
            {
                _admission.go = null;
            }
            return;
        }
        Hide();
    }
    void IGameListener.OnMessage(int observer)
    {
        if (observer == (int)ClientObserver.DownloadList)
        {
            QAManager.Instance.CheckFinishedMission();
            _admission.Init();
        }
    }
}
