/*
 * References to the achievement panel's widgets, read by TrophyScript through its cached
 * component.
 */
using UnityEngine;

public class TrophyValueScript : MonoBehaviour {
	public GameObject Resource;
	public GameObject finger;
	public UIButton close;
	public UIGrid Grid;
	public GameObject PrefabItem; 
	public UILabel MoneyNum;
	public UILabel DiamondNum;
	public UILabel lbTitle;
	public UILabel lbClose;
}
