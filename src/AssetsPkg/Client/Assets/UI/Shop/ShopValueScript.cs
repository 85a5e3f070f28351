/*
 * Holds the shop panel's widget references; ShopScript fills Grid from PrefabShopItem and drives
 * the VIP countdown labels.
 */
using UnityEngine;

public class ShopValueScript : MonoBehaviour {
    public GameObject PrefabShopItem;
    public UIGrid Grid;
    public UIButton Recharge;

    public UILabel VipTimer;
    public GameObject VipTimerGO;
    public UILabel lbTitle;
    public UILabel lbRecharge;
    public UILabel lbVipEx;
}
