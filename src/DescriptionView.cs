/*
 * Holds the FAQ form's references: the close button, three tab toggles, a template pool and scroll
 * view that DescriptionUI hides, and three pool and scroll pairs matched to the tabs by index.
 */
using MarchingBytes;
using UnityEngine;
using UnityEngine.UI;

public class DescriptionView : MonoBehaviour
{
	[Header("上方列")]
	public Button ic_Close;

	[Header("分頁按鈕")]
	public ToggleSwitch ic_Page_01_Switch;
	public ToggleSwitch ic_Page_02_Switch;
	public ToggleSwitch ic_Page_03_Switch;

	[Header("分頁內容")]
	public EasyObjectPool ic_Pool;
	public LoopVerticalScrollRect ic_Scroll;

	[Header("分頁內容 01")]
	public EasyObjectPool ic_Pool_01;
	public LoopVerticalScrollRect ic_Scroll_01;

	[Header("分頁內容 02")]
	public EasyObjectPool ic_Pool_02;
	public LoopVerticalScrollRect ic_Scroll_02;

	[Header("分頁內容 03")]
	public EasyObjectPool ic_Pool_03;
	public LoopVerticalScrollRect ic_Scroll_03;
}
