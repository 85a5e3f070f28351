/*
 * Passes a click on this entry and its GameObject to the GrowScript singleton: OnGrowItemSelect
 * when IsUpgrade() is true, otherwise OnAdvItemSelect.
 */
using UnityEngine;

public class GrowItemScript  : MonoBehaviour
{
    public UISprite Icon;
    public UISlider SliderLeft;
    public UISprite Selected;
    public UISprite BarColor;
    public UILabel SliderValue;
    public int ID;

    void OnClick()
    {
        if (GrowScript.Instance.IsUpgrade())
        {
            GrowScript.Instance.OnGrowItemSelect(this.gameObject);
        }
        else
        {
            GrowScript.Instance.OnAdvItemSelect(this.gameObject);
        }
    }
}
