// Stand-in for Prime31's Android plug-ins: GoogleIAB, Google Play billing, and AdMobAndroid, the
// AdMob banner and interstitial ads. Billing answers unpaid: nothing is granted. Its answers are
// raised as C# events for the game to subscribe to, on the frame after the call, as the store's
// answers come.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
    public static class GoogleIAB
    {
        /// <summary>Billing is set up; carries 1.</summary>
        public static event Action<int> BillingSupportedEvent;
        public static event Action BillingNotSupportedEvent;
        /// <summary>Carries the ids of the products paid for and not yet consumed.</summary>
        public static event Action<ArrayList> QueryInventorySucceededEvent;
        public static event Action QueryInventoryFailedEvent;
        public static event Action<string> PurchaseSucceededEvent;

        /// <summary>The store's answer to a purchase: not paid.</summary>
        public static Func<string, bool> Pay = product => false;
        public static readonly List<string> Consumed = new List<string>();
        static readonly List<string> owned = new List<string>();
        static bool ready;

        /// <summary>Billing needs the game's key; without one it is not supported.</summary>
        public static void init(string publicKey)
        {
            ready = !string.IsNullOrEmpty(publicKey);
            PlayerLoop.Log(ready ? "billing ready" : "billing not supported");
            if (ready) raise(BillingSupportedEvent, 1);
            else raise(BillingNotSupportedEvent);
        }

        public static void queryInventory(string[] skus)
        {
            if (ready) raise(QueryInventorySucceededEvent, new ArrayList(owned.Where(skus.Contains).ToList()));
            else raise(QueryInventoryFailedEvent);
        }

        public static void purchaseProduct(string sku)
        {
            if (!ready || !Pay(sku))
            {
                PlayerLoop.Log($"purchase {sku} refused: not paid");
                return;
            }
            owned.Add(sku);
            PlayerLoop.Log($"purchase {sku} paid");
            raise(PurchaseSucceededEvent, sku);
        }

        public static void consumeProduct(string sku)
        {
            owned.Remove(sku);
            Consumed.Add(sku);
            PlayerLoop.Log("consume " + sku);
        }

        /// <summary>Answers every subscriber, as a C# event does.</summary>
        static void raise(Delegate handlers, params object[] args) => PlayerLoop.answer_later(() => handlers?.DynamicInvoke(args));
    }

    public static class AdMobAndroid
    {
        static bool interstitial_ready;

        public static void requestInterstitial(string interstitialUnitId)
        {
            interstitial_ready = true;
            PlayerLoop.Log("interstitial loaded");
        }

        public static bool isInterstitialReady() => interstitial_ready;

        public static void displayInterstitial()
        {
            interstitial_ready = false;
            PlayerLoop.Log("interstitial shown");
        }

        public static void destroyBanner() => PlayerLoop.Log("banner destroyed");

        public static void refreshAd() => PlayerLoop.Log("banner refreshed");
    }
}
