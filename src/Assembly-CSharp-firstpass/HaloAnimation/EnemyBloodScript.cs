/*
 * Holds a UISlider and a UILabel set in the inspector; it has no behaviour of its own.
 */
using UnityEngine;
public class EnemyBloodScript : MonoBehaviour
{
    public UISlider enemySlider;
    public UILabel baseBlood;
}
