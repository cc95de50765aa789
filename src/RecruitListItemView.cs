/*
 * Fills the recruit scroll list from RecruitManager.Instance.Items and tracks the selected entry.
 * One script serves two roles: a row object without ic_Doll passes indexes 2*idx and 2*idx+1 to
 * its two child cells, while a cell with ic_Doll draws one recruit. ButtonSelect and the toggle
 * keep RecruitManager.Instance.SelectIdx pointing at the chosen cell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/*─────┤Prefabs> 滾輪清單單筆資料 <├─────*/
/// <summary>
/// 滾輪清單單筆資料的預設腳本
/// </summary>
public class RecruitListItemView : MonoBehaviour
{
    [Header("自己")]
    public Toggle ic_Toggle;
    public Image ic_Ground;
    public Image ic_Doll;
    public Image ic_Select;
    public Image ic_IsApplied;
    public Text ic_AliasName;
    public Text ic_CityName;
    public Image ic_Gender_Girl;
    public Image ic_Gender_Boy;
    public RawImage ic_Head;
    [Header("存放格")]
    public RecruitListItemView ic_Cell_1;
    public RecruitListItemView ic_Cell_2;
    private List<RecruitData> _items;
    private int _idx;
    public int Idx { get { return _idx; } }
    /// <summary>
    /// 捲動清單改變站位及內容時
    /// </summary>
    /// <param name="idx">站位</param>
    public void ScrollCellIndex(int idx)
    {
        name = "Cell " + idx;
        _idx = idx;
        if (!ic_Doll)
        {
            //1行2格
            int fofidx = idx * 2;
            if (ic_Cell_1)
            {
                ic_Cell_1.ScrollCellIndex(fofidx);
            }
            if (ic_Cell_2)
            {
                ic_Cell_2.ScrollCellIndex(fofidx + 1);
            }
            return;
        }
        //1行1格
        if (_items == null)
        {
            _items = RecruitManager.Instance.Items;
            ic_Toggle.onValueChanged.AddListener(ButtonSelect);
        }
        // Cells past the end, such as the second cell of the last row when the count is odd, are
        // hidden rather than drawn.
        bool isFull = idx >= _items.Count;
        if (isFull)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        RecruitData item = _items[idx];
        ic_Doll.LoadDoll(item.DollID);
        ic_Head.LoadPersonalImage(item.CardID, item.FacebookUserID);
        ic_IsApplied.gameObject.SetActive(System.Convert.ToBoolean(item.IsApplied));
        ic_AliasName.text = item.AliasName;
        // A zero CityID or Age means that part is left out; when both are present, city and age
        // are joined by a full-width comma.
        if (item.CityID == 0 && item.Age == 0)
        {
            ic_CityName.text = string.Empty;
        }
        else if (item.CityID == 0)
        {
            ic_CityName.text = string.Format("{0}", item.Age);
        }
        else if (item.Age == 0)
        {
            ic_CityName.text = string.Format("{0}", item.CityName);
        }
        else
        {
            ic_CityName.text = string.Format("{0}，{1}", item.CityName, item.Age);
        }
        bool isboy = item.IsBoy;
        ic_Gender_Boy.gameObject.SetActive(isboy);
        ic_Gender_Girl.gameObject.SetActive(!isboy);
        // Selection is restored from SelectIdx on each refill, because cells are reused for
        // different indexes.
        bool isSelect = RecruitManager.Instance.SelectIdx == idx;
        ButtonSelect(isSelect);
        ic_Toggle.isOn = isSelect;
    }
    private void ButtonSelect(bool isOn)
    {
        // The selected toggle stops taking clicks, so tapping it again cannot switch it off;
        // SelectIdx is written only for an in-range index.
        ic_Toggle.interactable = !isOn;
        if (isOn && _items != null)
        {
            bool isIdxBeyond = _idx >= _items.Count;
            if (!isIdxBeyond)
            {
                RecruitManager.Instance.SelectIdx = _idx;
            }
        }
    }
}
