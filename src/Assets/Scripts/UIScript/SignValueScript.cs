using UnityEngine;

/// <summary>
/// Widget references for the sign-in panel, filled in by other scripts; this class has no logic.
/// </summary>
public class SignValueScript : MonoBehaviour
{
    public UILabel      Gold;           //金币
    public UILabel      Daimond;        //钻石
    public GameObject   Resource;
    public GameObject   PrefabItem;     //奖励图标
    public UIGrid       Grid;
    public UIButton     Close;          //关闭按钮

    public UILabel      ConterTitle;    //touxiang
    public UILabel      PlayerTitle;    //子爵>当前等级
    public UILabel      PlayerLv;       //几级
    public UILabel      SignRewords;    //可签到下属奖励
    public UISlider     LvSlider;       //经验条
    public UILabel      LvSliderNum;    //经验条里面的数量。
    public UIButton     BtnSign;        //签到按钮
    public UILabel      SignTimer;      //当前时间可签到效果倒计时。

    /// <summary>
    /// CanEnter and NeedUnLock are alternative groups: enter the dungeon, or unlock it by level or
    /// with diamonds.
    /// </summary>
    public GameObject   CanEnter;       //可进入
    public UITexture    EnterImg;       //进入副本（图）
    public UIButton     BtnEnter;       //点击进入副本

    public GameObject   NeedUnLock;     //玩家等级未解锁
    public UILabel      UnLockLvNum;    //多少级解锁的。
    public UILabel      UnLockCost;     //解锁消耗钻石数量
    public UIButton     BtnUnLock;      //点击解锁按钮

    public UILabel lbDekaronTitle;  //标题
    public UILabel lbDearonEnter;   //进入按钮
    public UILabel lbSignReward;    //签到奖励
    public UILabel lbDekaronLvMax; //关卡等级上限
    public UILabel lbDekaronOr; //或
    public UILabel lbDekaronCost;   //等级不足
    public UILabel lbDekaronUnlock; //点击解锁
    public UILabel lbDekaronBtnUnlock; //解锁
    
}
