// Stand-in for the in-app purchase plugin: it records each purchase request and answers unpaid, so no purchase
// ever completes and nothing is granted.
using System.Collections.Generic;
using UnityEngine;

public class IAPPlugin
{
    static IAPPlugin _instance;
    public static IAPPlugin instance => _instance ??= new IAPPlugin();

    public static readonly List<string> requests = new List<string>();

    public string[] skuListAndroid = new string[16];

    IAPPlugin()
    {
        for (int i = 0; i < skuListAndroid.Length; i++) skuListAndroid[i] = "com.example.sku" + i;
    }

    public static void BuyProduct(string productId)
    {
        requests.Add(productId);
        Debug.Log("IAP: purchase of " + productId + " not completed (unpaid)");
    }
}
