// Stand-in for Prime31's Google Play billing plug-in. It lists the products it is asked for and answers
// every purchase unpaid (as a cancelled purchase); only a test's own call to PayNextPurchase makes the
// next purchase go through, or to PayEarlierPurchase leaves one paid and not yet consumed, as a purchase that
// an earlier session did not finish. The store page is only noted.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prime31
{
    public class GooglePurchase
    {
        public string packageName;
        public string orderId;
        public string productId;
        public string developerPayload;
        public string type;
        public long purchaseTime;
        public int purchaseState;
        public string purchaseToken;
        public string signature;
        public string originalJson;
    }

    public class GoogleSkuInfo
    {
        public string title;
        public string price;
        public string type;
        public string description;
        public string productId;
        public string priceCurrencyCode;
    }

    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
        internal static void QueryInventory(List<GooglePurchase> p, List<GoogleSkuInfo> s) { queryInventorySucceededEvent?.Invoke(p, s); }
        internal static void PurchaseSucceeded(GooglePurchase p) { purchaseSucceededEvent?.Invoke(p); }
        internal static void PurchaseFailed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }
        internal static void ConsumeSucceeded(GooglePurchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
        internal static void ConsumeFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
    }

    public static class GoogleIAB
    {
        private static readonly List<GooglePurchase> owned = new List<GooglePurchase>();
        private static bool payNext;
        private static int orders;

        /// <summary>For a test's own use only: the next purchase is paid.</summary>
        public static void PayNextPurchase()
        {
            payNext = true;
        }

        /// <summary>For a test's own use only: a paid purchase that the store remembers from an earlier session.</summary>
        public static void PayEarlierPurchase(string sku)
        {
            owned.Add(NewPurchase(sku));
        }

        public static readonly List<string> Requests = new List<string>();

        public static void enableLogging(bool shouldEnable) { }

        public static void init(string publicKey)
        {
            GoogleIABManager.BillingSupported();
        }

        public static void queryInventory(string[] skus)
        {
            List<GoogleSkuInfo> infos = skus.Select(s => new GoogleSkuInfo
            {
                productId = s, title = s + " (Little Bandits)", description = s, price = "$0.99", priceCurrencyCode = "USD", type = "inapp"
            }).ToList();
            GoogleIABManager.QueryInventory(new List<GooglePurchase>(owned), infos);
        }

        public static void purchaseProduct(string sku)
        {
            Requests.Add(sku);
            if (!payNext)
            {
                GoogleIABManager.PurchaseFailed("User canceled. (response: -1005:User cancelled)", -1005);
                return;
            }
            payNext = false;
            GooglePurchase purchase = NewPurchase(sku);
            owned.Add(purchase);
            GoogleIABManager.PurchaseSucceeded(purchase);
        }

        private static GooglePurchase NewPurchase(string sku)
        {
            orders++;
            string json = "{\"orderId\":\"GPA." + orders + "\",\"productId\":\"" + sku + "\",\"purchaseState\":0,\"purchaseToken\":\"token" + orders + "\"}";
            return new GooglePurchase
            {
                orderId = "GPA." + orders, productId = sku, purchaseState = 0, purchaseToken = "token" + orders, originalJson = json,
                signature = Convert.ToBase64String(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(json)))
            };
        }

        public static void consumeProduct(string sku)
        {
            GooglePurchase purchase = owned.FirstOrDefault(p => p.productId == sku);
            if (purchase == null)
            {
                GoogleIABManager.ConsumeFailed("Item not owned: " + sku);
                return;
            }
            owned.Remove(purchase);
            GoogleIABManager.ConsumeSucceeded(purchase);
        }
    }

    public static class EtceteraAndroid
    {
        public static int ReviewPagesOpened { get; private set; }

        public static void openReviewPageInPlayStore(bool openWebPage)
        {
            ReviewPagesOpened++;
        }
    }
}
