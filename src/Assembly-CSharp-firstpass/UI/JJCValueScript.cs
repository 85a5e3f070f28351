/*
 * Holds the inspector-set widgets of the ranked-mode panel. JJCScript reads this from UIPanel in
 * Awake, hooks the four click targets, and writes the labels, slider, icons and level list through
 * these fields.
 */
using UnityEngine;
public class JJCValueScript : MonoBehaviour 
{ 
    public GameObject resource;
    public UILabel  Gold;
    public UILabel Daimond;
    public UIButton Enter;
    public UIButton Guid;
    public UIButton Close;
    public GameObject Finger;
    public UILabel  Jf;

    public UISprite CurTag ;
    public UILabel CurTilte;
    public UISprite NextTag;
    public UILabel NextTilte;

    public UISlider slider;
    public UILabel sliderTxt;

    public UILabel Dec;
    public UISprite CostTag;
    public UILabel enterCost;

    /// <summary>
    /// On the first refresh it receives one PrefabItem copy per shown Cup.
    /// </summary>
    public UIGrid Grid;
    public GameObject PrefabItem;

    public UILabel lbJjcTitle;
    public UILabel lbJjcRank;
    public UILabel lbJjcFight;
    public UILabel lbJjcMmr;
    public UILabel lbJjcGuit;

}
