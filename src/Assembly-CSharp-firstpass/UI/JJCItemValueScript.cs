/*
 * Holds the widgets of one level entry in the list. JJCScript fills them from a Cup record and
 * compares MyLv with the current level to decide whether CurrentBg shows.
 */
using UnityEngine;

public class JJCItemValueScript : MonoBehaviour {
    
    public int         MyLv;
    public UISprite    LeftTag;
    public UISprite    RightTag;
    public UILabel      RightTagTxt;
    public UILabel     TitleName;
    public UILabel     Dec;
    public UISprite    RewardTag;
    public UILabel     LevelUpDec;
    public UITexture    CurrentBg; 
    public UILabel      winRewardsDec;
}
