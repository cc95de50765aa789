/*
 * Init activates the object, loads the doll picture by number, sets the nickname, and shows the
 * applied marker only when Applied equals 1.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 大地圖上的一隻娃娃
/// </summary>
public class MapDollObj : MonoBehaviour
{
    public Image DollPic;
    public Text DollName;
    public GameObject IsApplied;

    public void Init(ImageDollData data)
    {
        gameObject.SetActive(true);
        DollPic.LoadDoll(data.No);
        DollName.text = data.NickName;
        IsApplied.SetActive(data.Applied == 1);
    }
}
