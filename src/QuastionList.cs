/*
 * One row in the recycled ad mission list. ScrollCellIndex fills the row from QAManager's mission
 * at that index, and clicking the row passes it to UI_ADMission.MoveObj.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuastionList : MonoBehaviour {

    public UI_ADMission AD;

    public RawImage MissionPic;
    public Image RewardKind;
    public Image PicBGKind;
    public Text MissionKind;
    public Text GameName;
    public Text MissionNote;
    public Text RewardNote;

    public Button MissionItem;

    R_admission Data;

    private void Awake()
    {
        MissionItem.onClick.AddListener(SelectMission);
    }

    public void ScrollCellIndex(int idx)
    {
        // UI_ADMission reads this name back as an integer for ADDesc.Init, so the name must stay
        // the plain index.
        gameObject.name = idx.ToString();

        Data = QAManager.Instance.MissionData[idx];

        MissionPic.LoadSprite(Data.Icon);
        RewardKind.LoadSprite(CStr.GiftIcon[Data.RKind]);
        // Data.Kind indexes three tables (names, text colours and background colours), so it must
        // be valid in all three.
        MissionKind.text = R_String.Get(GlobalConst.MissionKindName[Data.Kind]);
        MissionKind.color = GlobalConst.MKindWordColor[Data.Kind];
        PicBGKind.color = GlobalConst.MKindBackColor[Data.Kind];
        GameName.text = Data.Name;
        MissionNote.text = Data.MNote;
        RewardNote.text = Data.RNote;
    }

    void SelectMission()
    {
        AD.MoveObj = gameObject;
    }
}
