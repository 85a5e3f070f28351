/*
 * Inspector references for a reward window: grid, close button, labels, row prefab.
 */
using UnityEngine;

public class RewardValueScript : MonoBehaviour {
	public	UIGrid	Grid;
	public	UIButton	Close;
	public  UILabel Titel;
	public  UILabel rewardOk;
	public	GameObject	PrefabItem;
}
