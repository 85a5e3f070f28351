/*
 * Holds references to the guide panel's picture, close button and close label.
 */
using UnityEngine;

public class GuideValueScript : MonoBehaviour {
    public GameObject MainGuide;
    public UIButton WordClose;
    public UILabel lbClose;
}
