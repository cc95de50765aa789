/*
 * Runs the input panel for sending paid scrolling messages during the finals. InitBarrage must run
 * once first: it fills the labels, wires the three send buttons and collects the panel's
 * selectables. ClickBarrageBtn and SetActive open and close the panel, and each open starts a
 * per-frame coroutine that closes it when focus leaves. SetBarrageEnable and SetBarrageState show
 * the shared FinalsControl flags on the input and on the toggle button's glow. Send_Barrage checks
 * those same flags, the diamond balance and the text, then hands the kind and message to
 * PlayerControl.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FinalsBarrageInput : MonoBehaviour
{
    #region 弹幕輸入
    //
    // 送出彈幕diamond
    //

    // Message Text
    const int Message_521 = 521; // 無法发送彈幕

    const int Message_522 = 522; // 同時最多設置10枚彈幕卡

    const int Message_523 = 523; // 禁止發送彈幕提示

    const int Message_524 = 524; // 正在發送彈幕提示

    const int Message_525 = 525; // 含有禁止留言

    const int Message_526 = 526; // 鑽石不足提示

    const int Message_528 = 528; // 文字内容为空

    const int Message_861 = 861; // 说明_小

    const int Message_862 = 862; // 说明_中

    const int Message_863 = 863; // 说明_大

    const int Message_864 = 864; // 须耗费钻石_小

    const int Message_865 = 865; // 数量_小

    const int Message_866 = 866; // 须耗费钻石_大

    const int Message_867 = 867; // 数量_中

    const int Message_868 = 868; // 须耗费钻石_小

    const int Message_869 = 869; // 数量_小


    const int Message_870 = 870; // 正在发送

    const int Message_871 = 871; // 可以发送

    const int Message_852 = 852; // 一鍵彈幕 - 開啟

    const int Message_845 = 845; // 一鍵彈幕

    const int Message_873 = 873;
    //==========================================================================
    public GameObject ic_BarrageSelf;

    public Button ic_BarrageBGBtn;

    public Button ic_BarrageBtn;

    public InputField ic_Input; //message

    public Text ic_InputPlace; //id

    public Text ic_BarrageRule; // 說明大

    public Text ic_SelectEfect; // 說明中

    public Button ic_Send_Small;

    public Text ic_Small_Text;

    public Text ic_Small_Amount;

    public Button ic_Send_Big;

    public Text ic_Big_Text;

    public Text ic_Big_Amount;

    public Button ic_Send_Effect;

    public Text ic_Effect_Text;

    public Text ic_Effect_Amount;

    public GameObject ic_BarrageState;

    public Image ic_StateIcon;

    public GameObject ic_StateLoading;

    public Text ic_StateText;

    public GameObject ic_BarrageBtnIcon1;

    public GameObject ic_BarrageBtnIcon2;

    public Text ic_BarrageBtnText;

    public GameObject ic_BarrageBtnEffect;

    /// <summary>
    /// Every Selectable under this panel, inactive ones included; while one of them has focus, the
    /// panel stays open. Null until InitBarrage has run.
    /// </summary>
    private GameObject[] _SelectableObjs;

    // 彈幕開始設置
    public void InitBarrage()
    {
        ic_BarrageState.SetActive(false);
        ic_Input.text = string.Empty;

        ic_BarrageRule.text = R_String.Get(Message_861);
        ic_InputPlace.text = R_String.Get(Message_862);
        ic_SelectEfect.text = R_String.Get(Message_863);
        ic_Small_Text.text = R_String.Get(Message_864);
        ic_Small_Amount.text = R_String.Get(Message_865);
        ic_Big_Text.text = R_String.Get(Message_866);
        ic_Big_Amount.text = R_String.Get(Message_867);
        ic_Effect_Text.text = R_String.Get(Message_868);
        ic_Effect_Amount.text = R_String.Get(Message_869);

        // Each call adds another listener, so InitBarrage runs once; a second call would make one
        // click send twice. Kinds 1, 2 and 3 choose which amount string Send_Barrage charges.
        ic_Send_Small.onClick.AddListener(delegate
        {
            Send_Barrage(1);
        });

        ic_Send_Big.onClick.AddListener(delegate
        {
            Send_Barrage(2);
        });

        ic_Send_Effect.onClick.AddListener(delegate
        {
            Send_Barrage(3);
        });

        // The backdrop gives the toggle button the same closed look as SetActive(false), but it
        // hides ic_BarrageSelf instead of calling SetActive.
        ic_BarrageBGBtn.onClick.AddListener(delegate
        {
            ic_BarrageSelf.SetActive(false);
            ic_BarrageBtnIcon1.SetActive(true);
            ic_BarrageBtnIcon2.SetActive(false);
            ic_BarrageBtnText.text = R_String.Get(Message_845);
            if (CommonObject<FinalsControl>.Object.BarrageState == 0 && CommonObject<FinalsControl>.Object.CanBarrage)
            {
                ic_BarrageBtnEffect.gameObject.SetActive(true);
            }
        });

        
        // Passing true also collects inactive children, so controls hidden now still count as
        // inside the panel once they appear.
        Selectable[] selectables = GetComponentsInChildren<Selectable>(true);
        _SelectableObjs = new GameObject[selectables.Length];
        for (int i = 0; i < _SelectableObjs.Length; i++)
        {
            _SelectableObjs[i] = selectables[i].gameObject;
        }

        ic_BarrageBtnIcon1.SetActive(true);
        ic_BarrageBtnIcon2.SetActive(false);
        ic_BarrageBtnText.text = R_String.Get(Message_845);
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);

        // The null check keeps the focus watcher from starting before InitBarrage has filled the
        // list.
        if (active && _SelectableObjs != null)
        {
            StartCoroutine(DetectSelectedGameObject());
        }

        if (!active)
        {
            // Closed look. SetBarrageState later reads an active icon 1 as "panel closed".
            ic_BarrageBtnIcon1.SetActive(true);
            ic_BarrageBtnIcon2.SetActive(false);
            ic_BarrageBtnText.text = R_String.Get(Message_845);

            if (CommonObject<FinalsControl>.Object.BarrageState == 0 && CommonObject<FinalsControl>.Object.CanBarrage)
            {
                ic_BarrageBtnEffect.gameObject.SetActive(true);
            }
        }
        else
        {
            ic_BarrageBtnIcon1.SetActive(false);
            ic_BarrageBtnIcon2.SetActive(true);
            ic_BarrageBtnText.text = R_String.Get(Message_852);
            ic_BarrageBtnEffect.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs every frame while the panel is open and closes it once focus moves outside the panel.
    /// Any object not found in the collected list is treated as outside. The toggle button itself
    /// is excluded so its own click can do the toggling.
    /// </summary>
    private IEnumerator DetectSelectedGameObject()
    {
        while (gameObject.activeSelf)
        {
            // A null selection, such as a click on empty space, keeps the panel open. Only a
            // selected object that is in neither the list nor the toggle button closes it.
            GameObject selectedGameObject = EventSystem.current.currentSelectedGameObject;
            if (selectedGameObject && Array.IndexOf(_SelectableObjs, selectedGameObject) < 0 &&
                selectedGameObject != ic_BarrageBtn.gameObject)
            {
                SetActive(false);
                yield break;
            }
            yield return null;
        }
    }

    public void ClickBarrageBtn()
    {
        // When the panel opens, the input gets focus and is cleared so an old draft is not sent
        // again.
        SetActive(!gameObject.activeSelf);

        if (gameObject.activeSelf)
        {
            ic_Input.ActivateInputField();
            ic_Input.text = string.Empty;
        }
    }

    public void SetBarrageEnable(bool isEnable)
    {
        // Disabling swaps the placeholder to Message_873 and turns off the InputField component so
        // nothing can be typed. Enabling brings the glow back only while the state is 0.
        ic_InputPlace.text = isEnable ? R_String.Get(Message_862) : R_String.Get(Message_873);

        ic_Input.enabled = isEnable;
        if (!isEnable)
        {
            ic_BarrageBtnEffect.SetActive(false);
        }
        else if (CommonObject<FinalsControl>.Object.BarrageState == 0)
        {
            ic_BarrageBtnEffect.gameObject.SetActive(true);
        }
    }

    public void SetBarrageState(byte state)
    {
        ic_BarrageState.SetActive(true);

        // State 0 means ready and shows the ready icon and text, with the glow only if the panel
        // is closed. Any other value shows the spinner and hides the glow.
        if (state == 0)
        {
            ic_StateLoading.gameObject.SetActive(false);
            ic_StateIcon.gameObject.SetActive(true);
            ic_StateText.text = R_String.Get(Message_871);

            if (ic_BarrageBtnIcon1.activeSelf)
            {
                ic_BarrageBtnEffect.gameObject.SetActive(true);
            }
        }
        else
        {
            ic_StateLoading.SetActive(true);
            ic_StateIcon.gameObject.SetActive(false);
            ic_StateText.text = R_String.Get(Message_870);
            ic_BarrageBtnEffect.gameObject.SetActive(false);
            ic_BarrageBtnEffect.gameObject.SetActive(false);
        }
    }

    // 發送彈幕
    void Send_Barrage(byte kind)
    {
        // The checks run in a fixed order, and each failure shows its own message and stops:
        // sending not allowed, a send in progress (state 1), too few diamonds, empty text, then
        // blocked words.
        if (!CommonObject<FinalsControl>.Object.CanBarrage)
        {
            MessageDialog.Show(Message_523);
            return;
        }

        if (CommonObject<FinalsControl>.Object.BarrageState == 1)
        {
            MessageDialog.Show(Message_524);
            return;
        }
        
        // The price is parsed from the same strings shown in the amount labels, so the label and
        // the charge match. uint.Parse throws if such a string is not a plain number, and a kind
        // other than 1 to 3 leaves the price at 0.
        uint diamond = 0;
        switch (kind)
        {
            case 1:
                diamond = uint.Parse(R_String.Get(Message_865));
                break;
            case 2:
                diamond = uint.Parse(R_String.Get(Message_867));
                break;
            case 3:
                diamond = uint.Parse(R_String.Get(Message_869));
                break;
        }
        if (diamond > PlayerControl.CurrentControl.PlayerData.Diamond)
        {
            // The dialog's callback opens the store.
            MessageDialog.Show(Message_526, null, () => 
            {
                UIStation.Class<FinalsUI>().OpenStoreUI();//加载 store ui
            });
            return;
        }

        // The text is trimmed first, so input made only of spaces counts as empty, and the trimmed
        // text is what is checked and sent.
        string message = ic_Input.text.Trim();
        if (string.IsNullOrEmpty(message))
        {
            MessageDialog.Show(Message_528);
            return;
        }

        if (R_Lock.IsContains(message))
        {
            MessageDialog.Show(Message_525);
            return;
        }
        PlayerControl.CurrentControl.Send_Finals_Barrage(kind, message);
        // The input is cleared only after a send is handed off. Each rejected attempt above leaves
        // the text in place.
        ic_Input.text = string.Empty;
    }
    #endregion
}
