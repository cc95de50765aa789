/*
 * Fills up to 35 doll slots from MatchManager's doll list and plays support lights over them.
 * Update asks PlayerControl for a doll refresh every REGET_SECOND seconds, and RefreshDoll redraws
 * all slots from the list. SetHelpLight plays lights half a second apart over the doll with a
 * matching card ID and makes that doll jump; if no doll matches, it plays them at random spots.
 * SetReachedLight shows a singer banner with a count, and each spawned light destroys itself after
 * 4 seconds.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using uTools;
using System.Collections;
using System.Collections.Generic;

public class MatchDollPrefab : MonoBehaviour
{
    
    public GameObject Self;
    public GameObject ic_Sup_Light_1;
    public GameObject ic_Sup_Light_2;
    public GameObject ic_Sup_Light_3;
    /// <summary>
    /// Parallel arrays: index i in each belongs to the same doll slot.
    /// </summary>
    public GameObject[] ic_Doll_Obj = new GameObject[35];
    public Text[] ic_Doll_Name = new Text[35];
    public Image[] ic_Doll_Image = new Image[35];
    public MatchDollObj[] ic_Doll_Ani = new MatchDollObj[35];
    
    const int Message_752 = 752;
    List<ImageDollData> dollList;
    /// <summary>
    /// Indexed by singer id minus one, so only ids 1 to 5 fit these tables.
    /// </summary>
    private string[] Color_Light = { "FF5B5B00", "F9E45800", "5CEB9C00", "6DDEFF00", "E87AFF00" };
    private string[] Text_Light = { "FF5B5BFF", "F9E458FF", "5CEB9CFF", "6DDEFFFF", "E87AFFFF" };

    /// <summary>
    /// Time of the next doll request; MinValue makes Update request on its first frame if InitDoll
    /// has not run.
    /// </summary>
    DateTime _GetTime = DateTime.MinValue;
    const double REGET_SECOND = 150f;
    
    public void InitDoll()
    {
        for (int i = 0; i < ic_Doll_Obj.Length; i++)
        {
            ic_Doll_Name[i].text = string.Empty;
            ic_Doll_Obj[i].SetActive(false);
        }
        _GetTime = DateTime.Now.AddSeconds(REGET_SECOND);
    }

    public void RefreshDoll()
    {
        dollList = MatchManager.Instance.DollList;
        for (int i = 0; i < ic_Doll_Obj.Length; i++)
        {
            ic_Doll_Name[i].text = string.Empty;
            ic_Doll_Obj[i].SetActive(false);
        }
        // Slot i shows list entry i, so the list must be no longer than the slot arrays.
        for (int i = 0; i < dollList.Count; i++)
        {
            ic_Doll_Obj[i].SetActive(true);
            ic_Doll_Name[i].text = dollList[i].NickName;
            ic_Doll_Image[i].LoadDoll(dollList[i].No);
            R_Doll doll = TableData.GetData<R_Doll>(dollList[i].No);
            // A doll with no table row gets effect 0.
            int effectId = (doll == null) ? 0 : doll.EffectID;
            ic_Doll_Ani[i].ic_Doll_Effect.LoadParticle(effectId);
            // Names follow the saved preference; SetDollNameIsOn changes them later.
            ic_Doll_Name[i].gameObject.SetActive(SystemPreference.Self.AliasNameIsOn);
        }
    }

    public void SetDollNameIsOn(bool isOn)
    {
        for (int i = 0; i < ic_Doll_Obj.Length; i++)
        {
            ic_Doll_Name[i].gameObject.SetActive(isOn);
        }
    }

    void Update()
    {
        if (DateTime.Now >= _GetTime)
        {
            RequestDoll();
        }
    }

    void RequestDoll()
    {
        // Rescheduled before sending, so the next request comes 150 s after this one.
        _GetTime = DateTime.Now.AddSeconds(REGET_SECOND);
        PlayerControl.CurrentControl.Send_TV_RefreshDoll();
    }
    public void SetReachedLight(byte id, uint count)
    {
        GameObject Light;
        // Parented to Self's parent rather than to a slot, at a random x between -400 and 405 and
        // y -50.
        Light = UnityEngine.Object.Instantiate(ic_Sup_Light_3);
        Light.transform.SetParent(Self.transform.parent);
        float Xpos = UnityEngine.Random.Range(-400f, 405f);
        Light.transform.localPosition = new Vector3(Xpos, -50, 0);
        Light.transform.localScale = Vector3.one;
        Light.transform.Find("eu_046_01/eu_046_03/eu_046_07").GetComponent<RawImage>().color = MatchSupFastPrefab.hexToColor(Color_Light[id - 1]);
        Light.transform.Find("eu_046_01/eu_046_03/eu_046_04").GetComponent<RawImage>().color = MatchSupFastPrefab.hexToColor(Text_Light[id - 1]);
        // id is 1-based for SingerList as well as for the colour tables.
        Light.transform.Find("eu_046_01/eu_046_03/eu_046_head").GetComponent<RawImage>().LoadPersonalImage(MatchManager.Instance.SingerList[id - 1].CardID, MatchManager.Instance.SingerList[id - 1].FBID);
        Light.transform.Find("eu_046_01/eu_046_03/eu_046_name").GetComponent<Text>().color = MatchSupFastPrefab.hexToColor(Text_Light[id - 1]);
        Light.transform.Find("eu_046_01/eu_046_03/eu_046_name").GetComponent<Text>().text = MatchManager.Instance.SingerList[id - 1].NickName;
        // The count goes on the first line, with string 752 below it.
        Light.transform.Find("eu_046_01/eu_046_03/eu_046_text").GetComponent<Text>().text = count.ToString() + "\n" + R_String.Get(Message_752);

        Light.SetActive(true);
        UnityEngine.Object.Destroy(Light, 4.0f);
        AudioClipManager.Instance.PlaySound(GlobalConst.soundSupComplet);
    }

    public void SetHelpLight(uint CardID, byte id, byte count)
    {
        // FindIndex gives -1 when no listed doll has this card, which selects the no-doll lights.
        int Doll = MatchManager.Instance.DollList.FindIndex(it => it.CardID == CardID);
        if (Doll >= 0)
        {
            StartCoroutine(PlayLight(Doll, id, count));
        }
        else
        {
            StartCoroutine(PlayLight_NoDoll(id, count));
        }
    }
    private void PlayHelpLight(int index, byte id)
    {
        GameObject Light;
        Light = UnityEngine.Object.Instantiate(ic_Sup_Light_1);
        Light.transform.SetParent(ic_Doll_Obj[index].transform);
        // Placed 50 units above the doll picture and parented to the slot, so it follows the doll.
        Light.transform.localPosition = ic_Doll_Obj[index].transform.Find("Image_doll").localPosition + Vector3.up * 50;
        Light.transform.localScale = Vector3.one;
        Light.transform.Find("eu_044_02").GetComponent<SpriteRenderer>().color = MatchSupFastPrefab.hexToColor(Color_Light[id - 1]);
        Light.SetActive(true);
        UnityEngine.Object.Destroy(Light, 4.0f);
        // Each light also makes the doll jump; JumpAction ignores the call while a jump is
        // running.
        ic_Doll_Ani[index].JumpAction();
    }

    /// <summary>
    /// Plays count lights 0.5 s apart; a count of 0 plays none.
    /// </summary>
    private IEnumerator PlayLight(int index, byte id, byte count)
    {
        byte _count = 0;
        while (_count < count)
        {
            _count++;
            PlayHelpLight(index,id);
            yield return new WaitForSeconds(0.5f);
        }
    }
    
    private IEnumerator PlayLight_NoDoll(byte id, byte count)
    {
        byte _count = 0;
        while (_count < count)
        {
            _count++;
            PlayHelpLight_NoDoll(id);
            yield return new WaitForSeconds(0.5f);
        }
    }
    /// <summary>
    /// Same effect from ic_Sup_Light_2, placed under Self at a random x between -405 and 405 and y
    /// -100.
    /// </summary>
    private void PlayHelpLight_NoDoll(byte id)
    {
        GameObject Light;
        Light = UnityEngine.Object.Instantiate(ic_Sup_Light_2);
        Light.transform.SetParent(Self.transform);
        float Xpos = UnityEngine.Random.Range(-405f, 405f);
        Light.transform.localPosition = new Vector3(Xpos, -100, 0);
        Light.transform.localScale = Vector3.one;
        Light.transform.Find("eu_044_02").GetComponent<SpriteRenderer>().color = MatchSupFastPrefab.hexToColor(Color_Light[id - 1]);
        Light.SetActive(true);
        UnityEngine.Object.Destroy(Light, 4.0f);
    }
}
