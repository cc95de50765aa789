/*
 * Quick-support panel on the match screen showing up to four singers' names, votes and charm.
 * InitUI hides every slot, and RefreshData fills the slots in order from MatchManager's singer
 * list.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 比賽畫面的快速應援面板，列出演唱者的票數與魅力
/// </summary>
public class MatchSupFastPrefab : MonoBehaviour
{
    public GameObject[] ic_SingerObj = new GameObject[4];
    public Text[] ic_Name = new Text[4];
    public Text[] ic_Votes = new Text[4];
    public Text[] ic_Meili = new Text[4];

    public void InitUI()
    {
        for (int i = 0; i < ic_SingerObj.Length; i++)
        {
            ic_SingerObj[i].SetActive(false);
        }
    }

    public void RefreshData()
    {
        var list = MatchManager.Instance.SingerList;
        for (int i = 0; i < ic_SingerObj.Length; i++)
        {
            // A slot past the end of the list is hidden and its old text is left as it was; with
            // three singers, slot 3 goes dark, and singers beyond the array length are never
            // shown.
            ic_SingerObj[i].SetActive(i < list.Count);
            if (i >= list.Count)
            {
                continue;
            }
            ic_Name[i].text = list[i].NickName;
            ic_Votes[i].text = list[i].Votes.ToString();
            ic_Meili[i].text = list[i].Meili.ToString();
        }
    }

    public static Color hexToColor(string hex)
    {
        return VotingPrefabSimple.hexToColor(hex);
    }
}
