/*
 * Holds the icon, count and price widgets of one ore cell, which BagScript fills in.
 */
using UnityEngine;

public class MineItemValueScript : MonoBehaviour {

    public UISprite Icon;
    public UILabel Num;
    public UILabel Price;
}
