/*
 * Holds one shop entry's widgets and item ID, filled by ShopScript and read by its click handler.
 */
using UnityEngine;

public class ShopItemValueScript : MonoBehaviour {
	public UISprite Icon;
	public UILabel  Des;
	public UILabel  ItemName;
	public UILabel  Cost;
	public UISprite CostType;
	public GameObject IsFree;
	public UILabel LbFreeText;
	public int ID;
}
