/*
 * Two serializable store item records: VirtualItem has an integer price and an amount to give, and
 * CurrencyItem has a string price; each holds an icon and a button.
 */
using UnityEngine;
using UnityEngine.UI;


//Homemade Billing
[System.Serializable]
public class VirtualItem
{
	public string Name;
	public string ItemKey;
	public int Price;
	public int AmountToGive;
	public Sprite Icon;
	public Button ItemButton;
}

//UnityIAP Billing
[System.Serializable]
public class CurrencyItem
{
	public string Name;
	public string ItemKey;
	public string Price;
	public Sprite Icon;
	public Button ItemButton;

}
