/*
 * Holds one stage entry's widgets and stage ID; clicking the entry passes it to SignScript for
 * selection.
 */
using UnityEngine;

public class SignItemValueScript : MonoBehaviour {
	public UISlider slider;
	public UILabel  sliderNum;
	public UILabel  Title;
	public UITexture  Bg;
    public UITexture LockBg;
	public UISprite SelectSp;
	public int  ID;

	void OnClick()
	{
		SignScript.Instance.OnDekaronItemSelect(gameObject);
	}

}
