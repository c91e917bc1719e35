/*
 * Holds a price and its ISO currency code, both set only by the constructor. ToString picks a
 * symbol and format per currency for display labels.
 */
using UnityEngine;

public class PriceVO
{
    public PriceVO(string currencyISOcode, decimal price)
    {
        CurrencyISOCode = currencyISOcode;
        Price = price;
    }

    public string CurrencyISOCode { get; private set; }

    public decimal Price { get; private set; }

    public override string ToString()
    {
        if (CurrencyISOCode == "USD" || CurrencyISOCode == "CAD" || CurrencyISOCode == "AUD" || CurrencyISOCode == "MXN")
        {
            return "$" + Price.ToString("F");
        }
        
        if (CurrencyISOCode == "EUR")
        {
            return Price.ToString("F") + " €";
        }
        
        if (CurrencyISOCode == "GBP")
        {
            return "£" + Price.ToString("F");
        }
        
        if (CurrencyISOCode == "JPY")
        {
            return "¥" + Price.ToString();
        }
        
        if (CurrencyISOCode == "PLN")
        {
            return Price.ToString("F") + " zł";
        }
        
        // Other currencies show the code and up to two decimals without trailing zeros, such as
        // "HUF 1490" or "CHF 4.5". The "F" format above uses the culture's default decimals, and
        // JPY prints the decimal as stored.
        return CurrencyISOCode + " " + Price.ToString("0.##");
    }
}
