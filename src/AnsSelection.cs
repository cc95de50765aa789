/*
 * One answer cell in the question list. ScrollCellIndex binds it to a SelectionItem from QAManager
 * and registers it with DoMissionAsk. A tap records the choice in QAManager and marks the cell,
 * and after a short delay the marks are cleared and DoMissionAsk moves to the next question.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AnsSelection : MonoBehaviour
{
    public DoMissionAsk MainAsk;
    public Button SelBtn;
    public Text SelTxt;
    public Image BtnColor;
    
    int Index;
    SelectionItem Data;

    bool SelectionSelected;

    void Awake()
    {
        SelBtn.onClick.AddListener(() => Selected());
    }
    /// <summary>
    /// Resets the cell for reuse at list index idx. In category 1 the item with idx 1 is registered
    /// as the correct answer, and items of other categories join DoMissionAsk's list of choices.
    /// </summary>
    public void ScrollCellIndex(int idx)
    {
        Index = idx;
        Data = QAManager.Instance.GetSelItem[idx];

        SelectionSelected = false;

        BtnColor.enabled = true;
        SelTxt.enabled = true;
        SelTxt.text = Data.Sel;
        BtnColor.color = Color.white;
        if (Data.Cate == 1)
        {
            if (Data.idx == 1)
            {
                MainAsk.CorrObj = this;
            }
        }
        else
        {
            MainAsk.AddAskSelection(this);
        }
    }
    public void HideSelection()
    {
        BtnColor.enabled = false;
        SelTxt.enabled = false;
    }
    void Selected()
    {
        // Only the first tap counts until the cell is bound again.
        if (SelectionSelected)
        {
            return;
        }

        SelectionSelected = true;
        QAManager.Instance.SetResList(Data);

        // Category 2 is not graded: the other choices are hidden and the pick stays marked for 1
        // s. Other categories show right or wrong for 1.5 s.
        if (Data.Cate == 2)
        {
            MainAsk.Ask_Process(this);
            BtnColor.color = new Color(0.6196f, 1f, 0.8156f);
            StartCoroutine(Process_Ask());
        }
        else
        {
            MainAsk.Answer_Process(Data.idx == 1);
            BtnColor.color = Data.idx == 1 ? new Color(0.6196f, 1f, 0.8156f) : new Color(1f, 0.4470f, 0.5294f);
            StartCoroutine(Process_Answer());
        }
    }
    public void ShowResult()
    {
        BtnColor.color = new Color(0.6196f, 1f, 0.8156f);
    }

    IEnumerator Process_Answer()
    {
        yield return new WaitForSeconds(1.5f);
        BtnColor.color = Color.white;
        MainAsk.ReSetLight();
        MainAsk.NextQuestion();
    }
    IEnumerator Process_Ask()
    {
        yield return new WaitForSeconds(1f);
        BtnColor.color = Color.white;
        MainAsk.ClearAskSelection();
        MainAsk.NextQuestion();
    }
}
