/*
 * Holds the widgets of one achievement list item plus its trophy ID. A click reaches
 * TrophyScript.OnItemClick only while Bg2 is shown, and Bg2 is shown once the tier's threshold is
 * reached.
 */
using UnityEngine;

public class TrophyItemValueScript : MonoBehaviour {
	public int ID;
	public UITexture Bg;
	public UITexture Bg2;
	public UISprite star1;
	public UISprite star2;
	public UISprite star3;
	public UISprite star4;
	public UISprite star5;
	public UILabel Title;
	public UILabel Dec;
	public GameObject Rewards;
	public UILabel RewardsValue;
	public UILabel Finish;

	void OnClick()
	{
		if(Bg2.gameObject.activeInHierarchy)
		{
			TrophyScript.Instance.OnItemClick(gameObject);
		}
	}



}
