/*
 * Holds one UISprite field that other scripts can reach through this component.
 */
using UnityEngine;

public class BossBlood : MonoBehaviour
{
    public UISprite blood = null;
}
