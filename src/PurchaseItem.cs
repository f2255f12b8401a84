/*
 * Adds button and label references to a product description and shows its price, or the no-price
 * object when no price is known.
 */
using System;
using UnityEngine;

[Serializable]
public class PurchaseItem : PurchaseData
{
    [Header("UIControls")]
    public UIButton BuyBtn;
    public UILabel PriceLabel;
    public GameObject NoPrice;
    public GameObject CheckMark;

    public void EditPrice(string price)
    {
        // An empty price, which is what the store returns before it is ready, shows the no-price
        // object instead.
        if(PriceLabel != null && price != String.Empty)
        {
            PriceLabel.text = price;
            EnableNoPrice(false);
        }
        else
        {
            EnableNoPrice(true);
        }
    }

    void EnableNoPrice(bool enable)
    {
        if(NoPrice != null)
        {
            NoPrice.SetActive(enable);
        }
    }
}
