/*
 * Holds the gift panel's share button, close button and share-button label.
 */
using UnityEngine;

public class GiftValueScript : MonoBehaviour {
    public UIButton BtnOk;          // 分享
    public UIButton BtnClose;       // 关闭
    public UILabel  lbBtnLook;      // 分享按钮文字
}
