/*
 * Shows up to three FAQ tabs. Each time the form is shown, ShowPages asks FAQ for the three page
 * categories and labels or hides the tabs. It also binds each scroll view to an object pool named
 * after its category and shows the page FAQ marks as current. Turning a tab on writes its category
 * to FAQ.Category and re-reads the current index from FAQ, so FAQ holds the selection.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using MarchingBytes;

public class DescriptionUI : UIController
{
	public DescriptionView view;

	private FAQ _faq;
	private byte[] _categories;
	private int _categoryIndex;
	private ToggleSwitch[] _toggles = new ToggleSwitch[3];
	private EasyObjectPool[] _scrollPools = new EasyObjectPool[3];
	private LoopVerticalScrollRect[] _scrollRects = new LoopVerticalScrollRect[3];

	protected override void Create()
	{
		_faq = CommonObject<FAQ>.Object;

		view = this.PrefabObject.GetComponent<DescriptionView>();
		view.ic_Close.onClick.AddListener(() =>
		{
			UIStation.Class<DescriptionUI>().Hide();
		});

		// 2. 配置 Toggle
		_toggles[0] = view.ic_Page_01_Switch;
		_toggles[1] = view.ic_Page_02_Switch;
		_toggles[2] = view.ic_Page_03_Switch;

		_toggles[0].toggle.onValueChanged.AddListener((bool isOn) =>
		{
			ToggleCommand(0, isOn);
		});
		_toggles[1].toggle.onValueChanged.AddListener((bool isOn) =>
		{
			ToggleCommand(1, isOn);
		});
		_toggles[2].toggle.onValueChanged.AddListener((bool isOn) =>
		{
			ToggleCommand(2, isOn);
		});

		// 每次開啟都依 FAQ 目前的類別配置
		EventHandler.OnShowForm = ShowPages;
	}

	private void ShowPages()
	{
		// 1. 配置取得內容類別 byte 資料
		int defaultIndex;
		_faq.GetPageCategories(out _categories, out defaultIndex);

		string label;
		for (int i = 0; i < _categories.Length; i++)
		{
			// A tab is hidden when its category is 0 or has no entries. Categories index
			// Descriptions modulo 100, so 103 reads Descriptions[3], and the first entry's
			// CategoryName labels the tab.
			if (_categories[i] == 0 ||
				R_FAQ.Descriptions[_categories[i] % 100].Length == 0)
			{
				_toggles[i].gameObject.SetActive(false);
			}
			else
			{
				_toggles[i].gameObject.SetActive(true);
				label = R_FAQ.Descriptions[_categories[i] % 100][0].CategoryName;
				_toggles[i].labelOff.text = label;
				_toggles[i].labelOn.text = label;
			}
		}

		// 3. 配置說明文字內容
		InitContent();
		ToggleContent();

		// 4. 設定Toggle反應的UI畫面
		SetPageStates(_categoryIndex);

	}

	private void InitContent()
	{
		// 設定原始Object
		view.ic_Pool.gameObject.SetActive(false);
		view.ic_Pool.poolInfo[0].prefab.SetActive(false);

		// 設定ScrollView & Object Pool
		_scrollPools[0] = view.ic_Pool_01;
		_scrollPools[1] = view.ic_Pool_02;
		_scrollPools[2] = view.ic_Pool_03;

		_scrollRects[0] = view.ic_Scroll_01;
		_scrollRects[1] = view.ic_Scroll_02;
		_scrollRects[2] = view.ic_Scroll_03;

		string value;

		for (int i = 0; i < _scrollPools.Length; i++)
		{
			// The pool and the scroll view get the same name, the category's decimal text, which
			// DescriptionViewItem later parses back to find its entries.
			value = _categories[i].ToString();
			_scrollPools[i].poolInfo[0].poolName = value;
			_scrollRects[i].prefabPoolName = value;
			_scrollPools[i].gameObject.SetActive(false);

			_scrollRects[i].totalCount = R_FAQ.Descriptions[_categories[i] % 100].Length;
		}
	}

	private void ToggleCommand(byte index, bool isOn)
	{
		// Off events are ignored; only the toggle being turned on changes the category.
		if (isOn)
		{
			_faq.Category = _categories[index];
			ToggleContent();
		}
	}

	private void ToggleContent()
	{
		_faq.GetPageCategories(out _categories, out _categoryIndex);

		for (int i = 0; i < _scrollPools.Length; i++)
		{
			_scrollPools[i].gameObject.SetActive(i == _categoryIndex);
			_scrollRects[i].gameObject.SetActive(i == _categoryIndex);
		}

	}

	public void SetPageStates(int categoryIndex)
	{
		// Setting isOn fires onValueChanged, so the selected toggle runs ToggleCommand and writes
		// its category back to FAQ.
		for (int i = 0; i < _toggles.Length; i++)
		{
			_toggles[i].toggle.isOn = i == categoryIndex;
		}
	}

	protected override void OnBackPressed()
	{
		if (view && view.ic_Close)
		{
			view.ic_Close.onClick.Invoke();
		}
		else
		{
			base.OnBackPressed();
		}
	}
}
