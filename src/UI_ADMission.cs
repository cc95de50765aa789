/*
 * The ad mission screen. It shows gold and diamond totals, a mission list sized from QAManager's
 * mission count, and a menu with report and FAQ buttons. Picking a row clones its picture, flies
 * the clone to a fixed spot and then fills ADDesc for that mission. Awake subscribes to gold and
 * diamond changes and Hide unsubscribes. Init must run before any change message so that _player
 * is set.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;
using UnityEngine.Events;

public class UI_ADMission : MonoBehaviour, IGameListener
{

    [HeaderAttribute("上UI")]
    public Text UIName;
    public Button BackBtn;
    public Button FeaturesBtn;
    public GameObject MenuObj;
    public Button FBtn01;
    public Button FBtn02;

    public Text FText01;
    public Text FText02;


    [HeaderAttribute("個人資訊")]
    public Text Gold;
    public Text Diamond;

    public GameObject NoMission;
    public LoopVerticalScrollRect VScroll;

    public ADDescItem ADDesc;
    public GameObject AddObj;
    public GameObject Selection;
    /// <summary>
    /// Holds the most recent row clone that was flown into AddObj.
    /// </summary>
    public GameObject go;



    PlayerData _player;

    public GameObject MoveObj
    {
        set
        {
            AddObj.SetActive(false);
            // AddObj's first child is removed, so AddObj must already have at least one child: the
            // previous clone or a placeholder.
            Destroy(AddObj.transform.GetChild(0).gameObject);
            ADDesc.gameObject.SetActive(true);
            AddObj.SetActive(true);

            go = Instantiate(value.transform.GetChild(0).gameObject);
            go.SetActive(true);
            // The clone is first put under the row and given the original's local position and
            // scale, so it sits exactly over it. SetParent then keeps that world position when the
            // clone moves under AddObj.
            go.transform.SetParent(value.transform);
            go.transform.localPosition = value.transform.GetChild(0).localPosition;
            go.transform.localScale = value.transform.GetChild(0).localScale;
            go.transform.SetParent(AddObj.gameObject.transform);

            uTweenPosition tp = go.AddComponent<uTweenPosition>();
            UnityEvent onComplete = new UnityEvent();
            onComplete.AddListener(OnTweenFinished);
            tp.duration = 0.5f;
            tp.from = go.transform.localPosition;
            // The clone tweens for 0.5 seconds from where it appeared to (320, -128, 0);
            // OnTweenFinished runs when it lands.
            tp.to = new Vector3(320, -128, 0);
            tp.SetOnFinished(onComplete);

            // The row's name is the mission index set by QuastionList.ScrollCellIndex;
            // Convert.ToInt32 throws if the name is not numeric.
            ADDesc.Init(System.Convert.ToInt32(value.name));

        }
    }

    private void Awake()
    {
        FeaturesBtn.onClick.AddListener(Menu);
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.PlayerDiamond);
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.PlayerGold);
        FBtn01.onClick.AddListener((OnReport));
        FBtn02.onClick.AddListener((OnQA));
    }

    public void Hide()
    {
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.PlayerDiamond);
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.PlayerGold);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnReport()
    {
        // The dialog's callback opens the report page in the external browser.
        MessageDialog.Show(34, null, () =>
        {
            // 自定義打開網頁按鈕
            Application.OpenURL("https://www.facebook.com/000000000000000");
        }, null);



        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    void OnQA()
    {
        CommonObject<FAQ>.Object.OpenUI(FAQ_Categories.APP相關);
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    public void Init()
    {
        _player = PlayerControl.CurrentControl.PlayerData;
        Gold.text = _player.Gold.ToString();
        Diamond.text = _player.Diamond.ToString();

        // The no-mission notice appears only when the mission count is 0.
        if (QAManager.Instance.MissionNum == 0)
        {
            NoMission.SetActive(true);
        }
        else
        {
            NoMission.SetActive(false);
        }

        // The cells are cleared before the new count is set, so the list is rebuilt from scratch
        // at the current count.
        VScroll.ClearCells();
        VScroll.totalCount = QAManager.Instance.MissionNum;
    }

    void OnTweenFinished()
    {
        AddObj.SetActive(true);
        // ADDesc was given its mission index in MoveObj, and its data is filled only after the
        // clone lands.
        ADDesc.SetData();
    }

    void Menu()
    {
        // Each press toggles the menu between shown and hidden.
        MenuObj.SetActive(!MenuObj.activeSelf);
    }

    /// <summary>
    /// The Text checks skip updates after the labels are destroyed.
    /// </summary>
    void IGameListener.OnMessage(int observer)
    {
        // 鑽石變動
        if (observer == (int)ClientObserver.PlayerDiamond)
        {
            if (Diamond != null)
            {
                Diamond.text = _player.Diamond.ToString();
            }
        }

        // 金幣變動
        if (observer == (int)ClientObserver.PlayerGold)
        {
            if (Gold != null)
            {
                Gold.text = _player.Gold.ToString();
            }
        }
    }
}
