/*
 * Shows one recruit in the scout strip. Init activates the item, keeps the RecruitData, and fills
 * doll, head image, applied mark, alias, city and age text and gender icon the same way a
 * RecruitListItemView cell does.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 星探 item
/// </summary>
public class RecruitScoutItem : MonoBehaviour
{
    private RecruitData Data;

    public Image ic_Doll;
    public RawImage ic_Head;
    public Image ic_IsApplied;
    public Text ic_AliasName;
    public Text ic_CityName;
    public Image ic_Gender_Girl;
    public Image ic_Gender_Boy;
    public void Init(RecruitData idata)
    {
        gameObject.SetActive(true); 
        Data = idata;
        ic_Doll.LoadDoll(Data.DollID);
        ic_Head.LoadPersonalImage(Data.CardID, Data.FacebookUserID);
        ic_IsApplied.gameObject.SetActive(System.Convert.ToBoolean(Data.IsApplied));
        ic_AliasName.text = Data.AliasName;
        // A zero CityID or Age drops that part; with both zero the line is empty, and with both
        // set it reads city, then age.
        if (Data.CityID == 0 && Data.Age == 0)
        {
            ic_CityName.text = string.Empty;
        }
        else if (Data.CityID == 0)
        {
            ic_CityName.text = string.Format("{0}", Data.Age);
        }
        else if (Data.Age == 0)
        {
            ic_CityName.text = string.Format("{0}", Data.CityName);
        }
        else
        {
            ic_CityName.text = string.Format("{0}，{1}", Data.CityName, Data.Age);
        }

        bool isboy = Data.IsBoy;
        ic_Gender_Boy.gameObject.SetActive(isboy);
        ic_Gender_Girl.gameObject.SetActive(!isboy);
    }
}
