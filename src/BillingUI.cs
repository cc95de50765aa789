/*
 * Binds a prefab's objects to named protected fields so that code holding this class can reach
 * them. The only logic is Attach, which copies entries of a GameObject array into the fields by
 * fixed position. Going by the existing labels, the fields cover an amount summary, a buy button,
 * and a product entry with a quantity dropdown and plus/minus buttons. They also cover a coupon
 * input block, three toggle buttons, totals, a gift line, a marquee and a pooled product list.
 * Nothing is checked, so each field is only as right as the array handed to Attach.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 檢查物件.
/// </summary>
public class BillingUI : IUIPrefab
{
	/// <summary>
	/// Every one of these fields stays null until Attach runs, and nothing else in this class
	/// assigns them. Because they are protected, derived types can read them directly.
	/// </summary>
	protected GameObject Underlay        ;// 底層淡入(檢查用)
	protected GameObject Particle1       ;// 光效1(檢查用)
	protected GameObject Particle2       ;// 光效2(檢查用)
	
	protected GameObject BackBtn         ;// 關閉按鈕(檢查用)

	protected GameObject TotalObj        ;// 金額容器(檢查用)
	protected GameObject TotalLab1       ;// 項目日期(檢查用)
	protected GameObject TotalLab2       ;// 項目單號(檢查用)
	protected GameObject TotalLab3       ;// 項目金額(檢查用)
	
	protected GameObject Button_blackA2  ;// 加號按鈕(檢查用)
	protected GameObject BuyButton       ;// 立即購買按鈕
	protected GameObject Text            ;// 顯示在按鈕上的文字(檢查用)
	
	protected GameObject product         ;// 產品項目(檢查用)
	protected GameObject productObj      ;// 產品容器(檢查用)
	protected GameObject title           ;// 標題(檢查用)
	protected GameObject ProductNameLab  ;// 產品名稱(檢查用)
	protected GameObject CountDropDown   ;// 數量(檢查用)
	protected GameObject Arrow           ;// 箭頭(檢查用)
	protected GameObject DropDownLab     ;// 選項文字(檢查用)
	protected GameObject Template        ;// UI端表示(檢查用)
	protected GameObject Viewport        ;// Viewport(檢查用)
	protected GameObject Content         ;// 內容物(檢查用)
	protected GameObject Item            ;// 項目1,2,3,...(檢查用)
	protected GameObject Item_Background ;// 項目底色(檢查用)
	protected GameObject Item_Label      ;// 項目文字(檢查用)
	protected GameObject Scrollbar       ;// 滾動條(檢查用)
	protected GameObject Sliding_Area    ;// 滾動背景(檢查用)
	protected GameObject Handle          ;// 滾動條(檢查用)

	/// <summary>
	/// G01, B01 and the later B0x fields are parent containers per their labels, but Attach fills
	/// them like any other field. Their children, such as ReduceBtn and BtnReduce, arrive as
	/// separate array entries rather than being looked up under the parent.
	/// </summary>
	protected GameObject G01             ;// 父(檢查用)
	protected GameObject ReduceBtn       ;// 減按鈕(檢查用)
	protected GameObject BtnReduce       ;// 按鈕(檢查用)

	protected GameObject B01             ;// 父(檢查用)
	protected GameObject AddBtn          ;// 加按鈕(檢查用)
	protected GameObject BtnAdd          ;// 按鈕(檢查用)

	protected GameObject DiscountNum     ;// 優惠(檢查用)
	protected GameObject ICON            ;// ICON(檢查用)
	protected GameObject DiscountLab     ;// 優惠文字(檢查用)
	protected GameObject PriceLab        ;// 金額(檢查用)
	protected GameObject ProductNoLab    ;// 單號(檢查用)
	protected GameObject SpecLab         ;// 規格(檢查用)
	protected GameObject countTItle      ;// 購買數量文字(檢查用)
	protected GameObject discountTitle   ;// 優惠項目(檢查用)
	
	protected GameObject Billobj         ;// 折價券區塊
	protected GameObject UseCuponInput   ;// 使用折價券
	protected GameObject CuponTitle      ;// 標題文字
	protected GameObject Input           ;// 麓
	protected GameObject CuponEnter      ;// INPUT
	protected GameObject CuponHolder     ;// INPUT
	protected GameObject Button_blue     ;// TITLE
	protected GameObject ReceiveBtn      ;// 輸入
	
	protected GameObject G02             ;// 載入訊息文子(檢查用)
	protected GameObject NoteText        ;// 載入訊息文子(檢查用)

	protected GameObject ToggleGroup     ;// 取值文字(檢查用)
	protected GameObject Button_A        ;// A(檢查用)
	protected GameObject BtnA            ;// 按鈕(檢查用)
	protected GameObject white           ;// 表示點擊中(檢查用)
	
	protected GameObject Button_B        ;// B(檢查用)
	protected GameObject BtnB            ;// 按鈕(檢查用)
	
	protected GameObject Button_C        ;// C(檢查用)
	protected GameObject BtnC            ;// 按鈕(檢查用)

	protected GameObject SimpleNote      ;// 載入訊息連結(檢查用)
	
	protected GameObject SumObj          ;// 總計(檢查用)
	protected GameObject MoneyTitle      ;// 菜肴文字(檢查用)
	protected GameObject MoneyLab        ;// 金額文字(檢查用)
	protected GameObject CuponLab        ;// 優惠文字(檢查用)
	
	protected GameObject B02             ;// 父(檢查用)
	protected GameObject B03             ;// 父(檢查用)
	protected GameObject B04             ;// 父(檢查用)
	protected GameObject TotalTitle      ;// 合計文字(檢查用)
	protected GameObject TotalLab        ;// 總計文字(檢查用)
	
	protected GameObject GiftLab         ;// 禮物文字(檢查用)
	protected GameObject GiftTitle       ;// 禮物(檢查用)
	
	protected GameObject Marquee         ;// 跑馬燈(檢查用)
	
	protected GameObject VerticalScroll  ;// 產品清單(檢查用)
	protected GameObject EasyObjectPool  ;// 產品開發清單(檢查用)
	//----------------------------
	void IUIPrefab.Attach( GameObject[] go )
	{
		// Attach is an explicit interface implementation, so it can only be called through an
		// IUIPrefab reference. Each field takes a hard-coded position in go, so the array must
		// list the prefab's objects in exactly this order. It must also hold at least 90 entries,
		// since the highest position read is 89; a shorter array throws IndexOutOfRangeException
		// partway through and leaves the later fields unset. Position 0 is not read.
		Underlay                    = go[1];
		Particle1                   = go[2];
		Particle2                   = go[3];
		BackBtn                     = go[4];
		TotalObj                    = go[5];
		TotalLab1                   = go[6];
		TotalLab2                   = go[7];
		TotalLab3                   = go[8];
		Button_blackA2              = go[9];
		BuyButton                   = go[10];
		Text                        = go[11];
		product                     = go[12];
		productObj                  = go[13];
		title                       = go[14];
		ProductNameLab              = go[15];
		CountDropDown               = go[16];
		Arrow                       = go[17];
		DropDownLab                 = go[18];
		Template                    = go[19];
		Viewport                    = go[20];
		Content                     = go[21];
		Item                        = go[22];
		Item_Background             = go[23];
		Item_Label                  = go[24];
		Scrollbar                   = go[25];
		Sliding_Area                = go[26];
		Handle                      = go[27];
		G01                         = go[28];
		ReduceBtn                   = go[29];
		BtnReduce                   = go[30];
		B01                         = go[31];
		AddBtn                      = go[32];
		BtnAdd                      = go[33];
		
		// The positions jump here from 33 to 37, and further down several positions are passed
		// over. Inserting or removing one object in the source array therefore shifts every later
		// assignment onto a different object.
		DiscountNum                 = go[37];
		ICON                        = go[38];
		DiscountLab                 = go[39];
		PriceLab                    = go[40];
		ProductNoLab                = go[41];
		SpecLab                     = go[42];
		countTItle                  = go[43];
		discountTitle               = go[44];

		// From the coupon block on, the gaps between positions grow (53 to 55 to 57). Check the
		// array layout itself before editing any index here.
		Billobj                     = go[46];
		UseCuponInput               = go[47];
		CuponTitle                  = go[48];
		Input                       = go[49];
		CuponEnter                  = go[50];
		CuponHolder                 = go[51];
		Button_blue                 = go[52];
		ReceiveBtn                  = go[53];
		G02                         = go[55];
		NoteText                    = go[57];
		ToggleGroup                 = go[58];
		Button_A                    = go[59];
		BtnA                        = go[60];
		white                       = go[61];
		Button_B                    = go[63];
		BtnB                        = go[64];
		Button_C                    = go[67];
		BtnC                        = go[68];
		SimpleNote                  = go[71];
		SumObj                      = go[72];
		MoneyTitle                  = go[73];
		MoneyLab                    = go[74];
		CuponLab                    = go[76];
		B02                         = go[78];
		B03                         = go[79];
		B04                         = go[80];
		TotalTitle                  = go[82];
		TotalLab                    = go[83];
		GiftLab                     = go[84];
		GiftTitle                   = go[85];
		Marquee			            = go[86];
		VerticalScroll              = go[87];
		EasyObjectPool              = go[89];
	}
}
