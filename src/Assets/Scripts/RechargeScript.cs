/*
 * Drives the recharge panel. Awake registers the singleton, hides the panel, caches its
 * RechargeValueScript and fills the labels from LangScript. The close button and the seven buy
 * buttons are hooked on enable and unhooked on disable, and OnDestroy reuses that unhooking. A buy
 * click plays the click sound, maps the pressed button to a product string from "1" to "7" and
 * hands it to the Java activity. ShowPanel hides the Onget element before showing the panel.
 */
using UnityEngine;

/// <summary>
/// 商城（充值）面板。购买按钮只通过 Android 桥请求支付；这里没有计费服务（支付永远不会回来），
/// 不会扣钱，也不会发放任何东西。
/// </summary>
public class RechargeScript : MonoBehaviour {

	public static RechargeScript Instance;
	public GameObject UIRecharge;

	[HideInInspector]
	public RechargeValueScript m_value;

	void Awake()
	{
		Instance = this;
		UIRecharge.SetActive(false);
		m_value = UIRecharge.GetComponent<RechargeValueScript>();
		// Runs once, so the labels keep the text LangScript held at Awake. Products 4, 5 and 6
		// share the same description and day labels and differ only in their Off label.
		InitLbText();
	}

	private void InitLbText()
	{
		m_value.lbRechargeTitle.text = "商城";
		m_value.lbProduct1Dec.text = LangScript.LB_PD1_DEC;
		m_value.lbProduct2Dec.text = LangScript.LB_PD2_DEC;
		m_value.lbProduct2Off.text = LangScript.LB_PD2_OFF;
		m_value.lbProduct3Dec.text = LangScript.LB_PD3_DEC;
		m_value.lbProduct3Off.text = LangScript.LB_PD3_OFF;
		m_value.lbProduct4Dec.text = LangScript.LB_PD_VIP_DEC;
		m_value.lbProduct4Day.text = LangScript.LB_PD_VIP_DAY;
		m_value.lbProduct4Off.text = LangScript.LB_PD4_OFF;
		m_value.lbProduct5Dec.text = LangScript.LB_PD_VIP_DEC;
		m_value.lbProduct5Day.text = LangScript.LB_PD_VIP_DAY;
		m_value.lbProduct5Off.text = LangScript.LB_PD5_OFF;
		m_value.lbProduct6Dec.text = LangScript.LB_PD_VIP_DEC;
		m_value.lbProduct6Day.text = LangScript.LB_PD_VIP_DAY;
		m_value.lbProduct6Off.text = LangScript.LB_PD6_OFF;
		m_value.Product7Off.text = LangScript.LB_PD7_OFF;
		m_value.lbProduct7Limt.text = LangScript.LB_PD7_LIMIT;
		m_value.lbProduct7Vip.text = LangScript.LB_PD7_VIP;
		m_value.lbProduct7D.text = LangScript.LB_PD7_D;
		m_value.lbProduct7M.text = LangScript.LB_PD7_M;
	}

	void OnEnable()
	{
		UIEventListener.Get(m_value.Close.gameObject).onClick += OnClickClose;
		UIEventListener.Get(m_value.Buy1.gameObject).onClick += OnClickBuy;
		UIEventListener.Get(m_value.Buy2.gameObject).onClick += OnClickBuy;
		UIEventListener.Get(m_value.Buy3.gameObject).onClick += OnClickBuy;
		UIEventListener.Get(m_value.Buy4.gameObject).onClick += OnClickBuy;
		UIEventListener.Get(m_value.Buy5.gameObject).onClick += OnClickBuy;
		UIEventListener.Get(m_value.Buy6.gameObject).onClick += OnClickBuy;
		UIEventListener.Get(m_value.Buy7.gameObject).onClick += OnClickBuy;
	}

	void OnDisable()
	{
		UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
		UIEventListener.Get(m_value.Buy1.gameObject).onClick -= OnClickBuy;
		UIEventListener.Get(m_value.Buy2.gameObject).onClick -= OnClickBuy;
		UIEventListener.Get(m_value.Buy3.gameObject).onClick -= OnClickBuy;
		UIEventListener.Get(m_value.Buy4.gameObject).onClick -= OnClickBuy;
		UIEventListener.Get(m_value.Buy5.gameObject).onClick -= OnClickBuy;
		UIEventListener.Get(m_value.Buy6.gameObject).onClick -= OnClickBuy;
		UIEventListener.Get(m_value.Buy7.gameObject).onClick -= OnClickBuy;
	}

	void OnDestroy()
	{
		// Unity calls OnDisable before OnDestroy on an enabled component, so this second removal
		// finds nothing left to remove, which delegate subtraction allows.
		OnDisable();
	}

	void OnClickClose(GameObject go)
	{
		AudioManager.instance.PlayClick();
		HidePanel();
	}

	void OnClickBuy(GameObject go)
	{
		AudioManager.instance.PlayClick();
		// Stays empty if the clicked object is none of the seven buttons, and the empty string is
		// then passed to Pay as it is.
		string product = string.Empty;
		if (go == m_value.Buy1.gameObject) product = "1";
		else if (go == m_value.Buy2.gameObject) product = "2";
		else if (go == m_value.Buy3.gameObject) product = "3";
		else if (go == m_value.Buy4.gameObject) product = "4";
		else if (go == m_value.Buy5.gameObject) product = "5";
		else if (go == m_value.Buy6.gameObject) product = "6";
		else if (go == m_value.Buy7.gameObject) product = "7";

		// 只请求支付：没有计费服务，不发放任何东西
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			// currentActivity is the static field through which the Unity Android player class
			// exposes the running activity. Both Java handles are released when the using blocks
			// end.
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// Pay is looked up by name on the activity, so the Java side must define a Pay
				// method taking one string for this call to find it.
				jo.Call("Pay", product);
			}
		}
	}

	public void ShowPanel()
	{
		// 没有购买就没有可领取的东西
		m_value.Onget.gameObject.SetActive(false);
		UIRecharge.SetActive(true);
	}

	public void HidePanel()
	{
		UIRecharge.SetActive(false);
	}
}
