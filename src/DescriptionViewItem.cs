/*
 * Fills one FAQ list cell for an entry index. Entries with a content label show a toggle that
 * expands their text, starting collapsed, while the others show their text directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DescriptionViewItem : MonoBehaviour
{
	public Text ic_Label;
	public Toggle ic_LabelToggle;
	public GameObject ic_Context_Paragraph;
	public Text ic_Context;

	private string prefabPoolName;
	private R_FAQ[] _datalist;
	private R_FAQ _data;
	private int _idx;
	private int _category;

	private FAQ _faq;

	private void ScrollCellIndex(int idx)
	{
		_idx = idx;
		this.gameObject.name = "Cell " + idx.ToString();

		// On first use, the cell finds its entry list by parsing the parent scroll view's
		// prefabPoolName as a byte, so "103" selects Descriptions[3]. Convert.ToByte throws for
		// text that is not a number from 0 to 255.
		if (_datalist == null)
		{
			_faq = CommonObject<FAQ>.Object;
			var group = this.ic_LabelToggle.GetComponentInParent<ToggleGroup>();
			prefabPoolName = this.transform.GetComponentInParent<LoopVerticalScrollRect>().prefabPoolName;

			var categoryInt = Convert.ToByte(prefabPoolName);
			_category = categoryInt;
			_datalist = R_FAQ.Descriptions[categoryInt % 100];

			// Removing before adding keeps a single listener on the toggle.
			this.ic_LabelToggle.onValueChanged.RemoveListener(ExecuteCommand);
			this.ic_LabelToggle.onValueChanged.AddListener(ExecuteCommand);
			this.ic_LabelToggle.group = group;
		}

		_data = _datalist[idx];
		var hasNoContentLabel = !_data.HasContentLabel;

		ic_LabelToggle.gameObject.SetActive(_data.HasContentLabel);
		ic_Label.text = _data.ContentLabel;
		ic_Context.text = _data.Content;
		ic_Context_Paragraph.SetActive(hasNoContentLabel);
	}

	private void ExecuteCommand(bool isOn)
	{
		this.ic_Context_Paragraph.SetActive(isOn);
	}
}
