/*
 * Artist detail screen controller: Create fetches the shared ArtistInfoControl and the prefab's
 * ArtistInfoUIPrefab, then attaches click handlers to its four bottom buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtistInfoUI : UIController
{
    private ArtistInfoControl _artistControl;
    private ArtistInfoUIPrefab _artistUI;

    protected override void Create()
    {
        _artistControl = CommonObject<ArtistInfoControl>.Object;
        _artistUI = PrefabObject.GetComponent<ArtistInfoUIPrefab>();

        _artistUI.ic_Terminate.onClick.AddListener(() =>
        {
        });

        _artistUI.ic_Train.onClick.AddListener(() =>
        {
        });

        _artistUI.ic_TakeNotice.onClick.AddListener(() =>
        {
        });

        _artistUI.ic_Recruit.onClick.AddListener(() =>
        {
        });
    }

    private void UpdateUI()
    {
        // Pushes the control's ArtistInfo into the prefab; Create must have run first, or both
        // fields are null.
        _artistUI.SetData(_artistControl.Data);
    }

    public void TakeNotice()
    {

    }

    public void Recruit()
    {

    }
}
