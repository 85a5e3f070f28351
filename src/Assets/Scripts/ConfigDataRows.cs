// ConfigData rows: one class per table, the fields that ConfigData (GameData.cs) parses into them.

public class Monster {
    /// <summary>
    /// Like every row class here, it holds plain public fields with no logic, so anything not set
    /// stays 0, 0f or null.
    /// </summary>
    public int ID;
    public string Name;
    public string Description;
    public int Icon;
    public int Hp;
    public float MoveSpeed;
    public int AI;
    public string prefab;
    public int props;
    public int rewardProps;
    public int type;
    public float Activatetime;
    public float ActivateRange;
    public float DeathRange;
    public float Scal;
    /// <summary>
    /// EnemyAIScript.EnemyCamp returns this value from its monster.
    /// </summary>
    public int Camp;
    public int Shoot;
    public int ShootTimeMin;
    public int ShootTimeMax;
    public int ShootRange;
}

public class Soil {
    public int ID;
    public string Description;
    public string Icon1;
    public string Icon2;
    public string Icon3;
    public string Icon4;
    public string Icon5;
    public string Icon6;
    public string Icon7;
    public float Slow;
    public int Lv;
    public int Hp;
    public int Type;
}

public class BackpackCapacity {
    public int Lv;
    public int PropCapacity;
    public int OreCapacity;
    public int UpgradeType;
    public int UpgradeCost;
}

public class DugUpgrade {
    public int Lv;
    public float Speed;
    public int Hard;
    public int UpgradeType;
    public int UpgradeCost;
    public int hurt;
}

public class FlyUpgrade {
    public int Lv;
    public float TopSpeed;
    public float Acceleration;
    public int UpgradeType;
    public int UpgradeCost;
}

public class DefendUpgrade {
    public int Lv;
    public float MaxHp;
    public int UpgradeType;
    public int UpgradeCost;
}

public class OxygenUpgrade {
    public int Lv;
    public int MaxO2;
    public int CostM;
    public int UpgradeType;
    public int UpgradeCost;
}

public class Props {
    /// <summary>
    /// Rows are looked up by this ID in ConfigData.props. RewardScript reads Name for the item
    /// label and Icon as its sprite name, and ChestScript drops any reward ID without a row.
    /// </summary>
    public int ID;
    public string Name;
    public string Description;
    public string Icon;
    public int Currency;
    public int Value;
    public int Type;
    public int SubType;
    public float Para1;
    public float Para2;
    public float Para3;
    public string Para4;
    public string Para5;
    public string Para6;
    public string Show;
    public int QuickBuyNum;
    public int Value1;
    public float DeathRange;
    public int Limitnum;
    public string Limitdescribe;
}

public class ShoeUpgrade {
    public int Lv;
    public float MoveSpeed;
    public float FallHurt;
    public int UpgradeType;
    public int UpgradeCost;
}

public class Store {
    public int Position;
    public int ID;
}

public class Level {
    public int ID;
    public string name;
    public string brief;
    public int width;
    public int height;
    public int nextlevel;
}

public class Grow {
    public int Position;
    public string Name;
    public string Description;
    public string IconSmall;
    public string IconBig;
    public int UnlockTask;
}

public class NPC {
    public int ID;
    public string Name;
    public string DialogueIcon;
    public int OpenTask;
}

public class Task {
    public int ID;
    public int AccessDialogueBegin;
    public int AccessDialogueEnd;
    public int Access;
    public int DeliveryDialogueBegin;
    public int DeliveryDialogueEnd;
    public int Delivery;
    public int Chapter;
    public int Type;
    public int Para;
    public int ParaNum;
    public int Reward;
    public int RewardNum;
    public string DescriptionBefore;
    public string Description;
    public string DescriptionAfter;
    public int ChangeChapter;
    public int NextTask;
    public int Target;
    public string TargetXY;
    public int Backtoground;
    public int LevelID;
    public string BornXY;
    public int Unlocknum;
    public int DialogueB;
    public int DialogueE;
    public string Mapcenter;
    public int Subtype;
    public string Map;
}

public class Dialogue {
    public int ID;
    public int Figure;
    public string Dialogues;
}

public class Drop {
    public int ID;
    public int item1;
    public int weight1;
    public int item2;
    public int weight2;
    public int item3;
    public int weight3;
    public int item4;
    public int weight4;
    public int item5;
    public int weight5;
    public int item6;
    public int weight6;
    public int item7;
    public int weight7;
    public int item8;
    public int weight8;
    public int item9;
    public int weight9;
    public int item10;
    public int weight10;
    public int total;
}

public class Trophy {
    public int ID;
    public string Name;
    public string Description;
    public int rank1;
    public int rank2;
    public int rank3;
    public int rank4;
    public int rank5;
    public int num1;
    public int num2;
    public int num3;
    public int num4;
    public int num5;
    public int Enable;
}

public class Tips {
    public int ID;
    public string Description;
}

public class QuickBuy {
    public int ID;
    public float Para;
    public int Weight;
    public int Item1;
    public int Item2;
    public int Item3;
    public int Item4;
}

public class EndLessRank {
    public int ID;
    public string Name;
    public int Rank;
    public int Reward;
    public int Num;
    public int WorldRank;
}

public class SignLv {
    public int Lv;
    public int Time;
    public int Reward;
    public int Num;
}

public class Dekaron {
    public int ID;
    public string Name;
    public int UnlockLv;
    public int Cost;
    public int LevelOpen;
    public int LevelNum;
    public string Title1;
    public int TitleNum1;
    public string Title2;
    public int TitleNum2;
    public string Title3;
    public int TitleNum3;
    public string Title4;
    public int TitleNum4;
    public string Title5;
    public int TitleNum5;
    public int TaskBegin;
    public string Introduce;
}

public class Chest {
    /// <summary>
    /// ChestScript.FindChest compares this ID with the running chest count and picks the largest ID
    /// not above it, so IDs need not be consecutive.
    /// </summary>
    public int ID;
    /// <summary>
    /// Props ID of the first reward. A value of 0, a negative ID or an ID absent from
    /// ConfigData.props gives nothing.
    /// </summary>
    public int reward1;
    /// <summary>
    /// Both bounds are inclusive because ChestScript passes mun1max + 1 as Random.Range's exclusive
    /// top. For example, 2 and 4 yield 2, 3 or 4. A drawn count of 0 or below gives nothing.
    /// </summary>
    public int num1min;
    public int mun1max;
    public int cost;
    /// <summary>
    /// Second reward, drawn the same way from num2min to mun2max. When it has the same ID as
    /// reward1, the two counts are summed into one entry.
    /// </summary>
    public int reward2;
    public int num2min;
    public int mun2max;
}

public class Cup {
    public int ID;
    public string Name;
    public int Upgradenum;
    public int Fallnum;
    public int Getmin;
    public int Getmax;
    public int Lossmin;
    public int Lossmax;
    public int Reward;
    public int Maxnum;
    public int Minnum;
    public int RewardloseMax;
    public int RewardloseMin;
    public int Cost;
    public int Costnum;
    public int Aireactionmin;
    public int Aireactionmax;
    public float Aispeedmin;
    public float Aispeedmax;
    public int Aihpmin;
    public int Aihpmax;
    public int Playerbasehp;
    public int Monsterbasehp;
    public int Aiskill;
    public int Aicdmin;
    public int Aicdmax;
    public int Taskmin;
    public int Taskmax;
    public int Interval;
    public int PropWeight1;
    public int PropWeight2;
    public int PropWeight3;
    public int PropWeight4;
    public int PropWeight5;
    public int Totalweight;
    public string Icon;
    public string Unlock;
    public string Difficult;
    public string Dificon;
    public int Unlockprop;
    public float Attackchance;
    public int Show;
    public float Amuseinterval;
}

public class EndlessProduce {
    public int Depth;
    public int GoldMin;
    public int GoldMax;
    public int DiamondsMin;
    public int DiamondsMax;
}

public class Teach {
    public int ID;
    public int Role;
    public int Type;
    public int Para1;
    public int Para2;
    public int Canmove;
    public float Pause1;
    public float Pause2;
    public int DialogueB1;
    public int DialogueB2;
    public int DialogueE1;
    public int DialogueE2;
}

public class Reward {
    public int ID;
    public string Name;
    public int BaseHp;
    public int BossHp;
    public int Taskmin;
    public int Taskmax;
    public float Weight;
}

public class Randmap {
    public int ID;
    public int type;
    public int empyt;
    public int prohibit;
    public int para1;
    public int para2;
    public int para3;
    public int para4;
    public int para5;
    public int para6;
    public int para7;
    public int para8;
    public int para9;
    public int para10;
    public int para11;
    public int para12;
    public int para13;
    public int para14;
    public int para15;
    public int para16;
    public int para17;
    public int para18;
    public int para19;
    public int para20;
    public int para21;
    public int para22;
    public int para23;
    public int para24;
    public int para25;
    public int para26;
    public int para27;
    public int para28;
    public int para29;
    public int para30;
    public int Total;
}

public class Randitem {
    public int ID;
    public string Name;
    public int min;
    public int max;
    public int weight1;
    public int weight2;
    public int weight3;
    public int weight4;
    public int weight5;
    public int weight6;
    public int weight7;
    public int weight8;
    public int weight9;
    public int weight10;
    public int weight11;
    public int weight12;
    public int weight13;
    public int weight14;
    public int weight15;
    public int weight16;
    public int weight17;
    public int weight18;
    public int weight19;
    public int weight20;
    public int weight21;
    public int weight22;
    public int weight23;
    public int weight24;
    public int weight25;
    public int weight26;
    public int weight27;
    public int weight28;
    public int weight29;
    public int weight30;
    public int Total;
    public int para1;
    public int para2;
    public int para3;
    public int para4;
    public int para5;
    public int para6;
    public int para7;
    public int para8;
    public int para9;
    public int para10;
    public int para11;
    public int para12;
    public int para13;
    public int para14;
    public int para15;
    public int para16;
    public int para17;
    public int para18;
    public int para19;
    public int para20;
    public int para21;
    public int para22;
    public int para23;
    public int para24;
    public int para25;
    public int para26;
    public int para27;
    public int para28;
    public int para29;
    public int para30;
}

public class Randscence {
    public int ID;
    public int min;
    public int max;
}

public class Advanced {
    public int ID;
    public int cost1;
    public int cost2;
    public int cost3;
    public int cost4;
    public int cost5;
    public int cost6;
    public int UnlockTask;
    public string Icon1;
    public string Icon2;
    public string Icon3;
    public string Icon4;
    public string Icon5;
    public string Icon6;
    public int Item1;
    public int Item2;
    public int Item3;
    public int Item4;
    public int Item5;
    public int Item6;
    public string Lv1;
    public string Lv2;
    public string Lv3;
    public string Lv4;
    public string Lv5;
    public string Lv6;
    public string detail1;
    public string detail2;
    public string detail3;
    public string detail4;
    public string detail5;
    public string detail6;
    public string leftdetail1;
    public string leftdetail2;
    public string leftdetail3;
    public string leftdetail4;
    public string leftdetail5;
    public string leftdetail6;
}

public class Preciousmode {
    public int ID;
    public string Name;
    public int reward1;
    public int reward2;
    public int reward3;
    public string equip1;
    public string equip2;
    public string equip3;
    public int map;
}

public class Advancedtype {
    public int ID;
    public string Name;
    public int type1;
    public int para1;
    public int type2;
    public int para2;
}

public class Chestdrops {
    public int ID;
    /// <summary>
    /// Props ID given once when this row is drawn. It is filtered like the Chest rewards.
    /// </summary>
    public int reward;
    /// <summary>
    /// A row's chance is its weight over the sum of positive weights, so weights 1 and 3 give 25%
    /// and 75%. A weight of 0 or below never drops, and with no positive weight no extra prop is
    /// given.
    /// </summary>
    public int weight;
}
