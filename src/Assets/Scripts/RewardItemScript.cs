/*
 * Inspector references for one reward row: tag sprite, name and count labels.
 */
using UnityEngine;

public class RewardItemScript : MonoBehaviour {
	public	UISprite 	Tag;
	public	UILabel 	Name;
	public	UILabel 	Num;
}
