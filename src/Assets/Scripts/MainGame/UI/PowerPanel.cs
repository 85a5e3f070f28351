using UnityEngine;

/// <summary>
/// 体力面板：显示存在 PlayerPrefs "power" 里的体力
/// </summary>
public class PowerPanel : MonoBehaviour
{
    public UILabel lbPower;     // 体力数值

    public void Init()
    {
        // With no saved "power", the panel shows 0.
        lbPower.text = PlayerPrefs.GetInt("power", 0).ToString();
    }
}
