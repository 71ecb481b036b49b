// Stand-in for the in-app billing plug-in. It answers unpaid: a purchase or a restore is written
// to the log and completes nothing. A completed purchase would go to the action registered for
// its product id, as the plug-in's settings in a scene give them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SmartIAP
{
    static SmartIAP instance;
    readonly Dictionary<string, Action> products = new Dictionary<string, Action>();
    readonly List<string> owned = new List<string>();
    bool paid;

    public static SmartIAP Instance() { return instance ?? (instance = new SmartIAP()); }

    /// <summary>The action that completes a purchase of the product.</summary>
    public void RegisterProduct(string productId, Action onPurchased) { products[productId] = onPurchased; }

    public void Purchase(string productId)
    {
        if (!paid)
        {
            Debug.Log("SmartIAP.Purchase(" + productId + "): not paid");
            return;
        }
        Debug.Log("SmartIAP.Purchase(" + productId + "): completed");
        if (!owned.Contains(productId)) owned.Add(productId);
        products[productId]();
    }

    public void RestoreCompletedTransactions()
    {
        Debug.Log("SmartIAP.RestoreCompletedTransactions: " + (paid ? owned.Count : 0) + " restored");
        if (paid) foreach (string id in owned) products[id]();
    }
}
