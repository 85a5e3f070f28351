/*
 * Holds the popup's widget references, set in the inspector, for PopMsgScript to fill and toggle.
 * The three containers hold the shop, shortage and enter-prompt views, and the lb labels carry the
 * button and caption text.
 */
using UnityEngine;

public class PopValueScript : MonoBehaviour {
	
	public UIButton BtnOk;
	public UIButton Close;
	public UILabel Title;
	
	public GameObject ShopContainer;
	public GameObject LessResContainer;
	public GameObject EnterGuidContainer;
	
	public UISprite Icon;
	public UILabel Name;
	public UILabel BuyLimit;
	public UIButton Max;
	public UIButton Add;
	public UIButton Sub;
	public UILabel BuyNum;
	public UILabel TotalCost;
	public UISprite CostType;
	public UILabel Msg;
	
	public UIButton BtnEnter;
	public UIButton BtnShop;
	public UILabel lbGuidMsg;


	
	public UILabel lbMax;
	public UILabel lbOk;
	public UILabel lbCancel;
	public UILabel lbCost;
	public UILabel lbWarnTitle;
	public UILabel lbenter;
	public UILabel lbshop;

}
