/*
 * Serializable record of a product id, a currency string and an integer value.
 */
using System;

[Serializable]
public class IAPConsumableObject {
    public string id;
    public string currency;
    public int value;
}
