/*
 * Wraps Prime31 Google Play billing for the shop. Init builds a product list from the R_ShopItem
 * table, subscribes to billing callbacks and initializes billing. After that, the supported
 * callback queries inventory, and a successful query allows purchases. A successful purchase is
 * posted with a hash to the payment URL from a coroutine, and its numeric reply decides whether
 * the product is consumed and whether SuccessEvent or FailEvent fires. The static m_IsBuy flag
 * serializes purchases across these steps, and ErrMsg carries the failure text.
 */
using System.Collections.Generic;
using System;
using Prime31;
using System.Collections;
using System.Text;


public class IAP
{
	/// <summary>
	/// Set once by Init or TestInit; both return at once if it already exists.
	/// </summary>
	public static IAP m_Self;
	/// <summary>
	/// Purchase gate: true after a successful inventory query, false while a purchase is in flight,
	/// and true again after a purchase failure or once PostToServer's request completes.
	/// </summary>
	public static bool m_IsBuy;

	public List<IAPData> m_IAPDataList;

	public static string m_Key =  "YOUR_GOOGLE_PLAY_LICENSE_KEY";
    public static string m_MoneyUrl = "http://payments.example/GoogleAddPoint.aspx";
	public static string m_ServerKey = "YOUR_SERVER_KEY";

	public static event Action SuccessEvent;

	public static event Action FailEvent;

	/// <summary>
	/// Builds only the singleton and product list, without callbacks or billing init, so m_IsBuy
	/// stays false and PurchaseProduct does nothing.
	/// </summary>
	public static void TestInit()
	{
		if (m_Self != null)
		{
			return;
		}
		m_Self = new IAP();
		m_IsBuy = false;
		m_Self.SetIAPData();
	}

	public static void Init()
	{
		if (m_Self != null)
		{
			return;
		}
		m_Self = new IAP();
		m_IsBuy = false;
		if (AppSettings.TestMoneyFlag)
		{
			m_MoneyUrl = "http://payments-test.example/GoogleAddPoint.aspx";
		}
		m_Self.SetIAPData();
		m_Self.AddEvent();
		m_Self.InitIAP();
	}

	/// <summary>
	/// 設定商品
	/// </summary>
	public void SetIAPData()
	{
		m_IAPDataList = new List<IAPData>();
		// Every row starts open, and this class never sets m_IsOpen to false.
		for (int i = 0; i < TableData.GetList<R_ShopItem>().Count; i++)
		{
			IAPData value = new IAPData();
			value.m_ItemData = TableData.GetList<R_ShopItem>()[i];
			value.m_IsOpen = true;
            m_IAPDataList.Add(value);
		}
	}

	/// <summary>
	/// 增加事件綁定
	/// </summary>
	public void AddEvent()
	{
		//判斷Google是否有支援購買應用程式商品
		GoogleIABManager.billingSupportedEvent += new System.Action(IAPSupportEvent);
		GoogleIABManager.billingNotSupportedEvent += new System.Action<string>(IAPNotSupportEvent);
		//取得應用程式商品
		GoogleIABManager.queryInventorySucceededEvent += new System.Action<List<Prime31.GooglePurchase>, List<Prime31.GoogleSkuInfo>>(GetProductSuccessEvent);
		GoogleIABManager.queryInventoryFailedEvent += new System.Action<string>(GetProductFailEvent);
		//購買應用程式商品
		GoogleIABManager.purchaseSucceededEvent += new System.Action<GooglePurchase>(PurchaseProductSuccessEvent);
		GoogleIABManager.purchaseFailedEvent += new System.Action<string, int>(PurchaseProductFailEvent);
		//消耗應用程式商品
		GoogleIABManager.consumePurchaseSucceededEvent += new System.Action<GooglePurchase>(ConsumeProductSuccessEvent);
		GoogleIABManager.consumePurchaseFailedEvent += new System.Action<string>(ConsumeProductFailEvent);
	}

	/// <summary>
	/// 初始化(呼叫一次即可)
	/// </summary>
	public void InitIAP()
	{
		GoogleIAB.init(m_Key);
	}

	/// <summary>
	/// 取得商品
	/// </summary>
	public void GetProductList()
	{
		string[] aryItem = new string[m_IAPDataList.Count];
		for (int i = 0; i < m_IAPDataList.Count; i++)
		{
			aryItem[i] = m_IAPDataList[i].m_ItemData.ItemID;
		}
		GoogleIAB.queryInventory(aryItem);
	}

	/// <summary>
	/// 購買商品
	/// </summary>
	/// <param name="iProductID"></param>
	public void PurchaseProduct(string iProductID)
	{
		// When the gate is closed the call is ignored; clearing it first blocks a second purchase
		// until a failure or a server reply reopens it.
		if (m_IsBuy)
		{
			m_IsBuy = false;
			//消耗掉舊的商品
			GoogleIAB.consumeProduct(iProductID);
			//購買商品
			GoogleIAB.purchaseProduct(iProductID);
		}
	}

	/// <summary>
	/// 可以使用商店功能
	/// </summary>
	public void IAPSupportEvent()
	{
		GetProductList();
	}

	/// <summary>
	/// 不可以使用商店功能
	/// </summary>
	/// <param name="iErrorStr"></param>
	public void IAPNotSupportEvent(string iErrorStr)
	{ 
		
	}

	/// <summary>
	/// 取得商品成功
	/// </summary>
	public void GetProductSuccessEvent(List<GooglePurchase> iPurchaseList, List<GoogleSkuInfo> iSkuInfoList)
	{
		// Only this success opens the gate, so a failed query or unsupported billing leaves
		// purchases disabled.
		m_IsBuy = true;
		for (int i = 0; i < iSkuInfoList.Count; i++)
		{
			if (m_IAPDataList.Exists(Item => Item.m_ItemData.ItemID == iSkuInfoList[i].productId))
			{
				m_IAPDataList.Find(Item => Item.m_ItemData.ItemID == iSkuInfoList[i].productId).m_IsOpen = true;
			}
		}
	}

	/// <summary>
	/// 取得商品失敗
	/// </summary>
	/// <param name="iErrorStr"></param>
	public void GetProductFailEvent(string iErrorStr)
	{
	}

	/// <summary>
	/// 購買應用程式商品成功
	/// </summary>
	/// <param name="iPurchase"></param>
	public void PurchaseProductSuccessEvent(GooglePurchase iPurchase)
	{
		string UID;
		if (Login.Instance.LoginAccountType == Login.AccountType.Facebook)
		{
			UID = FacebookClient.UserId + "@fb";
		}
		else
		{
			UID = Login.Instance.AccountName;
		}
		string serverno = PlayerControl.CurrentControl.PlayerData.ServerNo.ToString();
		string flow = PlayerControl.CurrentControl.PlayerData.ServerFlow.ToString();
		string originalJson = iPurchase.originalJson;
		string signature = iPurchase.signature;
		// Fields are joined with no separator and the signature is unmodified; e.g. UID "abc",
		// serverno "3" and flow "12" give "abc312", followed by the signature and m_ServerKey.
		string hash = IAPMD5.ToMD5(Encoding.ASCII.GetBytes(UID + serverno + flow + signature + m_ServerKey));
		// The posted signature has '+' replaced by '_' before escaping, unlike the one that was
		// hashed, and the hash is sent in lower case.
		App.Behaviour.StartCoroutine(
				PostToServer(m_MoneyUrl, "uid=" + Uri.EscapeDataString(UID) + "&serverno=" + Uri.EscapeDataString(serverno) +
			"&flow=" + Uri.EscapeDataString(flow) +
			"&signature=" + Uri.EscapeDataString(signature.Replace("+", "_")) +
			"&message=" + Uri.EscapeDataString(originalJson) +
			"&hash=" + Uri.EscapeDataString(hash.ToLower()), iPurchase));
	}

    /// <summary>
    /// Sends the body as ASCII and waits; on a network error no event fires, otherwise the reply is
    /// parsed as an integer state code.
    /// </summary>
    public static IEnumerator PostToServer(string iStrURL, string iStrParm,GooglePurchase iPurchase)
    {
        UnityEngine.WWW www = new UnityEngine.WWW(iStrURL, System.Text.Encoding.ASCII.GetBytes(iStrParm));
        yield return www;

        if (null == www.error)
        {

            int iState = Convert.ToInt32(www.text);
            switch (iState)
            {
                case 0://成功
					// Only codes 0 and 2 consume the product; other codes leave it unconsumed.
					GoogleIAB.consumeProduct(iPurchase.productId);
					SuccessEvent ();
                    break;
                case 1://1: 購買資料有誤
					// ErrMsg is set before FailEvent so handlers can read it.
					ErrMsg = "1: 購買資料有誤";
					FailEvent ();
                    break;
                case 2://2: 此訂單已存在     網頁回傳訂單已存在
					GoogleIAB.consumeProduct(iPurchase.productId);
					ErrMsg = "2: 此訂單已存在";
					FailEvent ();
                    break;
                case 3://3: 伺服器維護中
					ErrMsg = "3: 伺服器維護中";
					FailEvent ();
                    break;
                case 4://4: 儲值失敗
					ErrMsg = "4: 儲值失敗";
					FailEvent ();
                    break;
                default:
                    {
						ErrMsg = "錯誤" + iState;
						FailEvent ();
                    }
                    break;
            }
        }

		// Runs after every completed request, error or not, reopening PurchaseProduct.
		m_IsBuy = true;
    }

	public static string ErrMsg;

	/// <summary>
	/// 購買應用程式商品失敗
	/// </summary>
	/// <param name="iErrorStr"></param>
	/// <param name="iResponce"></param>
	public void PurchaseProductFailEvent(string iErrorStr, int iResponce)
	{
		// Reopens the gate so the player can retry; no FailEvent fires here.
		m_IsBuy = true;
    }

	/// <summary>
	/// 消耗應用程式商品成功
	/// </summary>
	/// <param name="iPurchase"></param>
	public void ConsumeProductSuccessEvent(GooglePurchase iPurchase)
	{

	}

	/// <summary>
	/// 消耗應用程式商品失敗
	/// </summary>
	/// <param name="iErrorStr"></param>
	public void ConsumeProductFailEvent(string iErrorStr)
	{
	}
}
