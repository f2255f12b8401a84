/*
 * Serializable description of one store product: its name, description, store-specific bundle ID
 * and product type.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

[Serializable]
public class PurchaseData
{
    [Header("Data about purchase")]
    public string Name;
    public string Description;
    public string Bundle;
    public ProductType TypePurchase = ProductType.NonConsumable;
}
