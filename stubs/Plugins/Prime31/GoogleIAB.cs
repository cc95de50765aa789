// Stand-in for Prime31 Google IAB (Android billing): billing is there but nothing gets paid; every purchase fails as cancelled and nothing is owned
using System;
using System.Collections.Generic;

namespace Prime31
{
    public class GoogleIAB
    {
        // IabHelper 的「使用者取消」回應碼
        const int USER_CANCELLED = -1005;

        public static void init(string publicKey)
        {
            GoogleIABManager.BillingSupported();
        }

        public static void queryInventory(string[] skus)
        {
            GoogleSkuInfo[] skuInfos = Array.ConvertAll(skus, sku => new GoogleSkuInfo { productId = sku });
            GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>(skuInfos));
        }

        public static void purchaseProduct(string sku)
        {
            GoogleIABManager.PurchaseFailed("User canceled.", USER_CANCELLED);
        }

        public static void consumeProduct(string sku)
        {
            GoogleIABManager.ConsumePurchaseFailed("Item not owned: " + sku);
        }
    }
}
