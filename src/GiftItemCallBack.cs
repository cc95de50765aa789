/*
 * Fills one cell of the gift list from GiftManager.Instance.GiftList and turns clicks into sends.
 * ScrollCellIndex shows the picture, name and charm value, and either the bag count or the price
 * with its currency icon. BtnOnClick marks a send as pending, asks the stage's GiftCount whether
 * this gift may be sent and updates the shown count. It then adds the click to the batch and plays
 * the gift's light effect and sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftItemCallBack : MonoBehaviour
{
    public Button Btn;
    public Image GiftPic;
    public Text GiftName;
    public Text Count;
    public Image IconPic;
    public Text Count2;
    public Image IconPic2;
    public GameObject Content;
    public GameObject Stage;
    public Image Mask;

    private int index = 0;
    private byte ItemNum = 0;
    private R_Gift Data;
    /// <summary>
    /// Index 0 to 2 colors the price by Kind, and index 3 marks an item held in the bag.
    /// </summary>
    private Color[] WordColor = { Color.white, new Color(1, .9411765f, .5882353f), new Color(.47058824f, .9411765f, 1), new Color(.9647059f, .7764706f, 1) };
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    //设置cell值
    void ScrollCellIndex(int idx)
    {
        index = idx;
        Data = GiftManager.Instance.GiftList[idx];
        // Each missing reference logs an error and stops, which leaves the rest of the cell
        // unfilled.
        if (Content == null) {
            CommonFunction.DebugError("找不到Content");
            return;
        }
        //清除所有事件
        if (Btn == null) {
            CommonFunction.DebugError("找不到Btn");
            return;
        }
        // Listeners are replaced, not added to, because the cell is filled again for other
        // indices.
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(BtnOnClick);
        //禮物圖片
        if (GiftPic == null) {
            CommonFunction.DebugError("找不到GiftPic");
            return;
        }
        GiftPic.LoadSprite(R_Gift.GetData(Data.Index).IconName);
        //禮物名稱
        if (GiftName == null) {
            CommonFunction.DebugError("找不到GiftName");
            return;
        }
        GiftName.text = Data.GiftName;
        //送出的魅力值
        if (Count == null) {
            CommonFunction.DebugError("找不到Count");
            return;
        }
        Count.text = Data.Charm.ToString();
        //必須的貨物圖片
        if (IconPic == null) {
            CommonFunction.DebugError("找不到IconPic");
            return;
        }
        //背包道具數量
        if (Count2 == null) {
            CommonFunction.DebugError("找不到Count2");
            return;
        }
        ItemNum = PlayerControl.CurrentControl.PlayerData.ItemBag.Count(Data.ItemNo);
        // With items in the bag the cell shows their count in color 3. Otherwise it shows the
        // price Amount in the color of its Kind.
        Count2.text = ItemNum == 0 ? Data.Amount.ToString() : ItemNum.ToString();
        Count2.color = ItemNum == 0 ? WordColor[Data.Kind] : WordColor[3];
        //道具圖片
        if (IconPic2 == null) {
            CommonFunction.DebugError("找不到IconPic2");
            return;
        }
        if (ItemNum != 0)
            IconPic2.LoadSprite(CStr.GiftIcon[3]);
        else
            IconPic2.LoadSprite(CStr.GiftIcon[Data.Kind]);

    }
    private void BtnOnClick()
    {
        // Set before CanSend so that GoBack refuses to close. GiftCount clears it when a batch is
        // sent, when a click is refused for lack of funds or when its cooldown ends.
        GiftManager.Instance.WaitToSend = true;
        GiftCount GiftCount = Stage.GetComponent<GiftCount>();
        if (GiftCount.CanSend(Data.Index))
        {
            Debug.Log("點擊禮物:" + index);

            if (ItemNum != 0)
            {
                // Only the shown count drops here, and CountAdd reads the bag count itself.
                ItemNum--;
            }
            Count2.text = ItemNum == 0 ? Data.Amount.ToString() : ItemNum.ToString();
            Count2.color = ItemNum == 0 ? WordColor[Data.Kind] : WordColor[3];
            if (ItemNum != 0)
                IconPic2.LoadSprite(CStr.GiftIcon[3]);
            else
                IconPic2.LoadSprite(CStr.GiftIcon[Data.Kind]);
            // The stage holds one counter for all cells, so it is pointed at this cell's mask to
            // draw the progress.
            GiftCount.FillImg = Mask.GetComponent<Image>();
            if (!GiftCount.CountAdd(Data))
                return;
            // SendLight 0 plays no effect and no sound. Values 1 to 3 fly a copy of the icon with
            // child SendLight - 1 lit. Higher values show the stage's child SendLight - 1, placed
            // 483 units below the stage, for 3.5 seconds.
            if (Data.SendLight == 0)
                return;
            if (Data.SendLight <= 3)
            {
                GameObject Clone = Instantiate(GiftPic.gameObject);
                Clone.transform.SetParent(GiftPic.gameObject.transform.parent);
                Clone.transform.localPosition = GiftPic.gameObject.transform.localPosition;
                Clone.transform.localScale = GiftPic.gameObject.transform.localScale;
                Clone.transform.GetChild(Data.SendLight - 1).gameObject.SetActive(true);
                Image LightImg = Clone.transform.GetChild(Data.SendLight - 1).GetComponent<Image>();
                if (LightImg != null)
                {
                    LightImg.LoadSprite(R_Gift.GetData(Data.Index).IconName);
                }
                GiftFly fly = Clone.AddComponent<GiftFly>();
                fly.TargetObj = Stage;
                fly.kind = Data.Kind;
                fly.Play();
            }
            else
            {
                GameObject Clone = Instantiate(Stage.transform.GetChild(Data.SendLight - 1).gameObject);
                Clone.transform.SetParent(Stage.gameObject.transform.parent);
                Clone.transform.localPosition = Stage.gameObject.transform.localPosition + Vector3.down * 483;
                Clone.transform.localScale = Vector3.one;
                Clone.gameObject.SetActive(true);
                Destroy(Clone, 3.5f);
            }
            AudioClipManager.Instance.PlaySound(GlobalConst.GiftSendSound[Data.SendLight]);
        }
    }
}
