// Stand-in for Prime31 Google IAB (Android billing): billing is there but nothing gets paid; a purchase fails as cancelled unless a test sets one
using System;
using System.Collections.Generic;

namespace Prime31
{
    public class GoogleIAB
    {
        // IabHelper 的「使用者取消」回應碼
        const int USER_CANCELLED = -1005;

        static GooglePurchase s_TestPurchase;
        static readonly Dictionary<string, GooglePurchase> s_Owned = new Dictionary<string, GooglePurchase>();

        // 只給測試用：下一次 purchaseProduct 以這筆購買成功
        public static void SetPurchaseForTest(GooglePurchase purchase)
        {
            s_TestPurchase = purchase;
        }

        public static void init(string publicKey)
        {
            GoogleIABManager.BillingSupported();
        }

        public static void queryInventory(string[] skus)
        {
            GoogleSkuInfo[] skuInfos = Array.ConvertAll(skus, sku => new GoogleSkuInfo { productId = sku });
            GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(s_Owned.Values), new List<GoogleSkuInfo>(skuInfos));
        }

        public static void purchaseProduct(string sku)
        {
            GooglePurchase purchase = s_TestPurchase;
            s_TestPurchase = null;
            if (purchase == null)
            {
                GoogleIABManager.PurchaseFailed("User canceled.", USER_CANCELLED);
                return;
            }
            s_Owned[purchase.productId] = purchase;
            GoogleIABManager.PurchaseSucceeded(purchase);
        }

        public static void consumeProduct(string sku)
        {
            GooglePurchase purchase;
            if (!s_Owned.TryGetValue(sku, out purchase))
            {
                GoogleIABManager.ConsumePurchaseFailed("Item not owned: " + sku);
                return;
            }
            s_Owned.Remove(sku);
            GoogleIABManager.ConsumePurchaseSucceeded(purchase);
        }
    }
}
