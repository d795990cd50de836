// Stands in for the maker's platform SDK (LCD.Bank): a gem bundle of the store's catalogue
// (sku, real-money price, gems given) and its purchase. There is no billing here: a purchase
// answers unpaid (a System error).
using System;
using UnityEngine;

namespace LCD.Bank
{
    public class VirtualCurrencyBundle
    {
        public readonly string sku;
        /// <summary>Price in the store's currency (here USD).</summary>
        public readonly double price;
        public readonly double usdPrice;
        /// <summary>Gems that the bundle gives.</summary>
        public readonly int value;
        public readonly string displayPrice;

        public VirtualCurrencyBundle(string sku, double usdPrice, int value)
        {
            this.sku = sku;
            this.price = usdPrice;
            this.usdPrice = usdPrice;
            this.value = value;
            this.displayPrice = "$" + usdPrice.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Answers at once with no wallet and the error (the purchase is not paid).</summary>
        public void Purchase(Action<Wallet, LCDError> callback)
        {
            LCDError error = LCDBank.Buy(this);
            Debug.Log("LCD.Bank: purchase of " + sku + " failed: " + error);
            if (callback != null)
            {
                callback(null, error);
            }
        }
    }
}
