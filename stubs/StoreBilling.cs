// Stand-in for the app store's billing service (Google Play / Amazon Appstore in-app purchasing).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class StoreBilling
{
    static readonly List<string> s_paidProducts = new List<string>();

    public static void MakeProductPaid(string productId)
    {
        if (!s_paidProducts.Contains(productId)) s_paidProducts.Add(productId);
    }

    public static void Reset()
    {
        s_paidProducts.Clear();
    }

    public static void checkBillingSupported(string store, GameObject listener)
    {
        listener.SendMessage("OnBillingSupported", true);
    }

    public static void purchaseProduct(string store, string productId, GameObject listener)
    {
        if (s_paidProducts.Contains(productId))
        {
            Console.WriteLine("store (" + store + "): " + productId + " paid");
            listener.SendMessage("OnPurchaseSucceeded", productId);
        }
        else
        {
            Console.WriteLine("store (" + store + "): " + productId + " not paid");
            listener.SendMessage("OnPurchaseFailed", productId);
        }
    }

    public static void restoreTransactions(string store, GameObject listener)
    {
        if (s_paidProducts.Count == 0) Console.WriteLine("store (" + store + "): nothing to restore");
        foreach (string productId in s_paidProducts.ToArray())
        {
            Console.WriteLine("store (" + store + "): " + productId + " restored");
            listener.SendMessage("OnPurchaseRestored", productId);
        }
    }
}
