/*
 * Holds references only: a bag sprite, the enemy name label and six effect Animators.
 */
using UnityEngine;
using System.Collections;

public class AiEffectScript : MonoBehaviour {

	public UISprite Bag;

	public UILabel EnemyName;

	public Animator CurelEffector;

	public Animator SpeedEffector;

	public Animator StopEffector;

	public Animator FrozenEffector;

	public Animator InvincibleEffector;

	public Animator MarkedEffector;
}
