/*
 * Bulletin screen controller: Create finds UI_Bulletin, wires its back button to hide the screen,
 * and calls SaveBulliten on the shared NoticeSave.
 */
using UnityEngine.UI;

public class BulletinUI : UIController
{
    private UI_Bulletin Bulletin;

    protected override void Create()
    {
        Bulletin = PrefabObject.GetComponent<UI_Bulletin>();
        ResetBtn();
        CommonObject<NoticeSave>.Object.SaveBulliten();
    }

    public void ResetBtn()
    {
        Bulletin.BackBtn.onClick.RemoveAllListeners();
        Bulletin.BackBtn.onClick.AddListener(GoBack);
    }

    void GoBack()
    {
        Hide();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    protected override void OnBackPressed()
    {
        // Device back clicks the back button, running whichever listener ResetBtn or BulletinNote
        // attached.
        if (Bulletin && Bulletin.BackBtn)
            Bulletin.BackBtn.onClick.Invoke();
        else
            base.OnBackPressed();
    }
}
