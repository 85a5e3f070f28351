/*
 * Holds references to the recharge window's buttons and labels, assigned in the Inspector; it has
 * no logic of its own, and other scripts use these fields.
 */
using UnityEngine;

public class RechargeValueScript : MonoBehaviour {
	/// button group
	public UIButton	Buy1;
	public UIButton	Buy2;
	public UIButton	Buy3;
	public UIButton	Buy4;
	public UIButton	Buy5;
	public UILabel 	BuyPriceTip;
	public UIButton	Buy6;
	public UIButton	Buy7;
	public UIButton	Onget;
	public UILabel 	Product7Name;
	public UILabel 	Product7Off;
	public UILabel 	Product7Dnum;
	public UILabel 	Product7Mnum;
	public UILabel 	Product7OriPrice;
	public UILabel 	Product7Price;
	public UIButton	Close;
	
	/// UI label Group
	public UILabel lbRechargeTitle;
	public UILabel lbProduct1Dec;
	public UILabel lbProduct2Dec;
	public UILabel lbProduct2Off;
	public UILabel lbProduct3Dec;
	public UILabel lbProduct3Off;
	public UILabel lbProduct4Dec;
	public UILabel lbProduct4Day;
	public UILabel lbProduct4Off;
	public UILabel lbProduct5Dec;
	public UILabel lbProduct5Day;
	public UILabel lbProduct5Off;
	public UILabel lbProduct6Dec;
	public UILabel lbProduct6Day;
	public UILabel lbProduct6Off;
	public UILabel lbProduct7Limt;
	public UILabel lbProduct7Vip;
	public UILabel lbProduct7M;
	public UILabel lbProduct7D;
	public UILabel lbProductOnget;
}
