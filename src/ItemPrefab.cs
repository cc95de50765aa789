/*
 * Fills the item detail panel from an R_Item row: name, description, icon, the send and sell
 * buttons, and the count line. Each setter accepts null and then clears its text or hides its
 * part. setCount with a count of zero or less clears the name, description and icon and shows the
 * empty text. Also holds references to the parcel button, the sell dialog and the item list.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemPrefab : MonoBehaviour
{
    [Header("包裹")]
    public ItemParcelButtonPrefab ic_ParcelButton;

    [Header("公仔")]
    public Text ic_ID;
    public Image ic_Style;
    public Text ic_Caption;
    public Text ic_Name;
    public Text ic_Description;
    public Image ic_ItemIcon;
    public Image ic_GiftIcon;
    public Text ic_Empty;

    [Header("道具")]
    public Button ic_Send;
    public Text ic_Send_Label;
    public Button ic_Sell;
    public Text ic_Sell_Label;
    public ItemSellPrefab ic_SellUI;
    public LoopVerticalScrollRect ic_ScrollRect;
    public GameObject ic_ScrollItem;

    [Header("提示")]
    public Text ic_Count;
    
    //------------------

    public void setData(R_Item item_data)
    {
        if (item_data != null)
        {
            setName(item_data);
            setDescription(item_data);
            setIcon(item_data);
        }
        else
        {
            setName(null);
            setDescription(null);
            setIcon(null);
        }
    }

    public void setID(ushort itemID)
    {
        // ID 0 shows no number; ID 12 shows NO.12.
        ic_ID.text = itemID == 0 ? null : string.Format("NO.{0}", itemID);
    }
    public void setStyle(string spriteName)
    {
        // A missing sprite name hides the style image instead of loading nothing.
        if (string.IsNullOrEmpty(spriteName))
            ic_Style.gameObject.SetActive(false);
        else
        {
            ic_Style.gameObject.SetActive(true);
            ic_Style.LoadSprite(spriteName);
        }
    }
    public void setCaption(string text)
    {
        ic_Caption.text = text;
    }

    public void setName(R_Item item_data)
    {
        string name = item_data == null ? null : item_data.Name;
        ic_Name.text = name;
    }
    public void setDescription(R_Item item_data)
    {
        string text = item_data == null ? null : item_data.Description;
        bool active = !string.IsNullOrEmpty(text);
        // The description's parent is hidden when the text is null or empty, so no blank box
        // shows.
        ic_Description.transform.parent.gameObject.SetActive(active);
        ic_Description.text = text;
    }
    public void setIcon(R_Item item_data)
    {
        string spriteName = item_data == null ? null : item_data.SpriteName;
        bool active = !string.IsNullOrEmpty(spriteName);
        // The icon's parent shows only when there is a sprite name.
        ic_ItemIcon.transform.parent.gameObject.SetActive(active);

        if (string.IsNullOrEmpty(spriteName))
        {
            ic_ItemIcon.gameObject.SetActive(false);
            ic_GiftIcon.gameObject.SetActive(false);
        }
        else if (item_data.Kind == R_Item.ItemKind.免費送禮券)
        {
            // The 免費送禮券 kind puts its sprite on the gift icon and clears the item icon. Other
            // kinds do the reverse, and null data hides both, so at most one icon is visible.
            ic_ItemIcon.gameObject.SetActive(false);
            ic_ItemIcon.LoadSprite(null);

            ic_GiftIcon.gameObject.SetActive(true);
            ic_GiftIcon.LoadSprite(spriteName);
        }
        else
        {
            ic_ItemIcon.gameObject.SetActive(true);
            ic_ItemIcon.LoadSprite(spriteName);

            ic_GiftIcon.gameObject.SetActive(false);
            ic_GiftIcon.LoadSprite(null);
        }
    }
    public void setSelectButton(R_Item item_data)
    {
        if (item_data == null || item_data.Kind == R_Item.ItemKind.免費送禮券)
        {
            // With no data, or with the 免費送禮券 kind, both the send and sell buttons are hidden.
            ic_Sell_Label.transform.parent.gameObject.SetActive(false);
            ic_Send_Label.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            // Send shows only when CanSend is set. Sell always shows here, but CanSell picks its
            // label: string 567 when set, 569 when not.
            ic_Send_Label.transform.parent.gameObject.SetActive(item_data.CanSend);
            ic_Send_Label.text = R_String.Get(568);

            ic_Sell_Label.transform.parent.gameObject.SetActive(true);
            ic_Sell_Label.text = item_data.CanSell ? R_String.Get(567) : R_String.Get(569);
        }
    }
    public void setCount(int count, int max_count)
    {
        ic_Count.text = string.Format("{0} / {1}", count, max_count);

        if (count <= 0)
        {
            // When the count is zero or less, the ID row and the detail fields are cleared.
            ic_ID.transform.parent.gameObject.SetActive(false);
            setName(null);
            setDescription(null);
            setIcon(null);
        }

        // The empty text shows for zero or less; for example, "0 / 40" shows it.
        ic_Empty.gameObject.SetActive(count <= 0);
        ic_Empty.text = R_String.Get(583);
    }
}
