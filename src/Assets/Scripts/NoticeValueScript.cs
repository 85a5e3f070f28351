/*
 * Holds the close button that NoticeScript subscribes to.
 */
using UnityEngine;
public class NoticeValueScript : MonoBehaviour 
{
	public UIButton closeButton;
}
