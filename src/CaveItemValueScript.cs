/*
 * Holds the NGUI widgets for one cave entry. NGUI's OnClick message passes this GameObject to
 * CaveScript.Instance.OnCaveItemSelect.
 */
using UnityEngine;

public class CaveItemValueScript : MonoBehaviour
{
    public UILabel CaveName = null;
    public UISprite Item1 = null;
    public UISprite Item2 = null;
    public UISprite Item3 = null;
    public UISprite Equip1 = null;
    public GameObject SelectSp = null;
    public UILabel lbCaveGain = null;
    public UILabel lbCaveUse = null;

    public int ID = 0;

    private void OnClick()
    {
        CaveScript.Instance.OnCaveItemSelect(this.gameObject);
    }
}
