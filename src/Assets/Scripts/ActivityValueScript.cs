/*
 * Holds the activity panel's close button and title label for ActivityScript.
 */
using UnityEngine;

public class ActivityValueScript : MonoBehaviour
{
    public UIButton Close;      // 关闭按钮
    public UILabel lbTitle;     // 标题
}
