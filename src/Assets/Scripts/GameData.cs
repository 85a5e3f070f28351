/*
 * Loads the game's tab-separated configuration tables from text assets under LevelData in Unity's
 * Resources into public static dictionaries, one per table, each keyed by the first column of its
 * rows. GenerateConfig calls the 34 loaders one after another. Each loader reads one asset and
 * splits it into lines on '\n'. It skips the first line and any line shorter than its length
 * threshold, splits the rest on tabs, and assigns the columns in a fixed order through a running
 * index. No loader reads another table, so call order only decides which tables are filled when a
 * parse throws.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// All state is static, so the tables are shared by every caller while the class stays loaded, and
/// reading them needs no instance. Nothing in this class empties the dictionaries, so
/// GenerateConfig has to run once before any lookup, and a second call throws as soon as it meets a
/// key that is already loaded.
/// </summary>
public class ConfigData {
    /// <summary>
    /// Constant strings whose values are their own names; being const, they are compiled into each
    /// place that uses them.
    /// </summary>
    public const string levelID         = "levelID";
    public const string levelMap        = "levelMap";
    public const string levelMax        = "levelMax";
    /// <summary>
    /// Each dictionary is created empty by its static initializer, and in this class it gains rows
    /// only through GenerateConfig. Until then the indexer throws KeyNotFoundException for any key
    /// and TryGetValue returns false. This one is keyed by the ID column.
    /// </summary>
    public static Dictionary<int ,Monster>            monster           = new Dictionary<int,Monster>();
    public static Dictionary<int ,Soil>               soil              = new Dictionary<int,Soil>();
    /// <summary>
    /// This table and dugUpgrade, flyUpgrade, defendUpgrade, oxygenUpgrade, shoeUpgrade and signLv
    /// are keyed by their Lv column, so a lookup takes the level number itself, for example
    /// backpackCapacity[3] for level 3.
    /// </summary>
    public static Dictionary<int ,BackpackCapacity>   backpackCapacity  = new Dictionary<int,BackpackCapacity>();
    public static Dictionary<int ,DugUpgrade>         dugUpgrade        = new Dictionary<int,DugUpgrade>();
    public static Dictionary<int ,FlyUpgrade>         flyUpgrade        = new Dictionary<int,FlyUpgrade>();
    public static Dictionary<int ,DefendUpgrade>      defendUpgrade     = new Dictionary<int,DefendUpgrade>();
    public static Dictionary<int ,OxygenUpgrade>      oxygenUpgrade     = new Dictionary<int,OxygenUpgrade>();
    public static Dictionary<int ,Props>              props             = new Dictionary<int,Props>();
    public static Dictionary<int ,ShoeUpgrade>        shoeUpgrade       = new Dictionary<int,ShoeUpgrade>();
    /// <summary>
    /// Keyed by the Position column, not by the ID stored in each row, so the same ID may sit at
    /// several positions while each position appears once.
    /// </summary>
    public static Dictionary<int ,Store>              store             = new Dictionary<int,Store>();
    public static Dictionary<int ,Level>              level             = new Dictionary<int,Level>();
    /// <summary>
    /// Keyed by Position like store, so each row's Position must be unique within the Grow asset.
    /// </summary>
    public static Dictionary<int ,Grow>               grow              = new Dictionary<int,Grow>();
    public static Dictionary<int ,NPC>                NPC               = new Dictionary<int,NPC>();
    public static Dictionary<int ,Task>               Task              = new Dictionary<int,Task>();
    public static Dictionary<int ,Dialogue>           Dialogue          = new Dictionary<int,Dialogue>();
    /// <summary>
    /// Keyed by the Depth column read from each row, one entry per listed depth.
    /// </summary>
    public static Dictionary<int ,EndlessProduce>     endlessProduce    = new Dictionary<int,EndlessProduce>();
    public static Dictionary<int ,Drop>               drops             = new Dictionary<int,Drop>();
    public static Dictionary<int ,Trophy>             trophy            = new Dictionary<int,Trophy>();
    public static Dictionary<int ,Tips>               Tips              = new Dictionary<int,Tips>();
    public static Dictionary<int ,QuickBuy>           QuickBuy          = new Dictionary<int,QuickBuy>();
    public static Dictionary<int ,EndLessRank>        rank              = new Dictionary<int,EndLessRank>();
    public static Dictionary<int ,SignLv>             signLv            = new Dictionary<int,SignLv>();
    public static Dictionary<int ,Dekaron>            dekaron           = new Dictionary<int,Dekaron>();
    public static Dictionary<int ,Chest>              chest             = new Dictionary<int,Chest>();
    public static Dictionary<int ,Cup>                cup               = new Dictionary<int,Cup>();
    public static Dictionary<int ,Teach>              teach             = new Dictionary<int,Teach>();
    public static Dictionary<int ,Reward>             reward            = new Dictionary<int,Reward>();
    public static Dictionary<int ,Randmap>            randmap           = new Dictionary<int,Randmap>();
    public static Dictionary<int ,Randitem>           randitem          = new Dictionary<int,Randitem>();
    public static Dictionary<int ,Randscence>         randscence        = new Dictionary<int,Randscence>();
    public static Dictionary<int ,Advanced>           advanced          = new Dictionary<int,Advanced>();
    public static Dictionary<int ,Preciousmode>       preciousmode      = new Dictionary<int,Preciousmode>();
    public static Dictionary<int ,Advancedtype>       advancedtype      = new Dictionary<int,Advancedtype>();
    public static Dictionary<int ,Chestdrops>         chestdrops        = new Dictionary<int,Chestdrops>();
    /// <summary>
    /// Fills all 34 tables in the order listed. An exception from any loader propagates straight
    /// out: a missing asset, a short row, an unparsable number or a repeated key all do this. The
    /// tables before it stay loaded, the failing one is partly filled, and those after it stay
    /// empty.
    /// </summary>
    public static void GenerateConfig() {
        // Monster loads first, so a missing or malformed Monster asset leaves every table empty.
        GenerateMonster();
        GenerateSoil();
        GenerateBackpackCapacity();
        GenerateDugUpgrade();
        GenerateFlyUpgrade();
        GenerateDefendUpgrade();
        GenerateOxygenUpgrade();
        GenerateProps();
        GenerateShoeUpgrade();
        GenerateStore();
        GenerateLevel();
        GenerateGrow();
        GenerateNPC();
        GenerateTask();
        GenerateDialogue();
        GenerateEndlessProduce();
        GenerateDrop();
        GenerateTrophy();
        GenerateTips();
        GenerateQuickBuy();
        GenerateRank();
        GenerateSignLv();
        GenerateDekaron();
        GenerateChest();
        GenerateCup();
        GenerateTeach();
        GenerateReward();
        GenerateRandmap();
        GenerateRanditem();
        GenerateRandscence();
        GenerateAdvanced();
        GeneratePreciousmode();
        GenerateAdvancedtype();
        GenerateChestdrops();
    }
    /// <summary>
    /// Reads LevelData/Monster, one header line and then one row per entry of 20 tab-separated
    /// columns in the order assigned below, keyed by ID. Every other loader repeats this pattern
    /// and differs only in asset path, length threshold, columns and key.
    /// </summary>
    private static void GenerateMonster() {
        // Resources.Load returns null when no asset exists at this path, and 'as TextAsset' yields
        // null for an asset of another type; either way reading .text on the next line throws
        // NullReferenceException and GenerateConfig stops here.
        TextAsset levels_data = Resources.Load("LevelData/Monster") as TextAsset;
        // Splitting on '\n' alone leaves a trailing '\r' on each line of a file saved with CRLF
        // endings. int.Parse and float.Parse accept trailing white space, so a numeric last column
        // still parses, while a string loses it only where Trim is called. A file ending in '\n'
        // yields a final empty string.
        string[] Lines = levels_data.text.Split('\n');
        // Starting at 1 skips the header row whatever it contains; an asset holding only a header
        // leaves the table empty.
        for (int i = 1; i < Lines.Length ; i++) {
            // Lines shorter than two characters are skipped, which drops the empty string after a
            // final newline and the lone '\r' of a blank CRLF line. Any longer line is parsed, so
            // a line of two spaces reaches int.Parse and throws FormatException.
            if(Lines[i].Length >= 2) {
                // Split keeps empty fields, so two adjacent tabs give an empty string at that
                // column and the later columns keep their positions; an empty numeric cell throws
                // FormatException.
                string[] data = Lines[i].Split('\t');
                Monster _value;
                _value = new Monster();
                // Column cursor: each data[idx ++] reads the current column and moves to the next,
                // so the field order below must match the column order of the file. A row with too
                // few columns throws IndexOutOfRangeException at the first missing one, and extra
                // trailing columns are ignored.
                int idx = 0;
                // int.Parse throws FormatException on text that is not a whole number, such as
                // 3.5, and OverflowException for values outside the Int32 range.
                _value.ID = int.Parse(data[idx ++]);
                _value.Name = data[idx ++];
                _value.Description = data[idx ++];
                _value.Icon = int.Parse(data[idx ++]);
                _value.Hp = int.Parse(data[idx ++]);
                // InvariantCulture fixes '.' as the decimal separator, so a cell of 2.5 reads as
                // 2.5f even on a device whose locale writes 2,5. Without it the same file could
                // parse differently, or fail, depending on the device.
                _value.MoveSpeed = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.AI = int.Parse(data[idx ++]);
                // Name, Description and prefab are stored exactly as read, without Trim, so spaces
                // around them in the cell stay in the string.
                _value.prefab = data[idx ++];
                _value.props = int.Parse(data[idx ++]);
                _value.rewardProps = int.Parse(data[idx ++]);
                _value.type = int.Parse(data[idx ++]);
                // Activatetime, ActivateRange, DeathRange and Scal are the fractional columns of
                // this row; the remaining numbers must be whole.
                _value.Activatetime = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.ActivateRange = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.DeathRange = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.Scal = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.Camp = int.Parse(data[idx ++]);
                _value.Shoot = int.Parse(data[idx ++]);
                _value.ShootTimeMin = int.Parse(data[idx ++]);
                _value.ShootTimeMax = int.Parse(data[idx ++]);
                _value.ShootRange = int.Parse(data[idx ++]);
                // Dictionary.Add throws ArgumentException when this ID is already present, whether
                // from a repeated ID in the file or from an earlier GenerateConfig call.
                monster.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/Soil into soil by ID, 13 columns. The seven icon names are trimmed, while
    /// Description is kept as read.
    /// </summary>
    private static void GenerateSoil() {
        TextAsset levels_data = Resources.Load("LevelData/Soil") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                Soil _value;
                _value = new Soil();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.Description = data[idx ++];
                // Trim strips white space at both ends, including a '\r' or a space that slipped
                // into the cell.
                _value.Icon1 = data[idx ++].Trim();
                _value.Icon2 = data[idx ++].Trim();
                _value.Icon3 = data[idx ++].Trim();
                _value.Icon4 = data[idx ++].Trim();
                _value.Icon5 = data[idx ++].Trim();
                _value.Icon6 = data[idx ++].Trim();
                _value.Icon7 = data[idx ++].Trim();
                // Slow is the only fractional column; Lv, Hp and Type must be whole numbers.
                _value.Slow = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.Lv = int.Parse(data[idx ++]);
                _value.Hp = int.Parse(data[idx ++]);
                _value.Type = int.Parse(data[idx ++]);
                soil.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/BackpackCapacity, five integer columns per level. Example: the row
    /// 2\t30\t50\t1\t800 becomes Lv 2, PropCapacity 30, OreCapacity 50, UpgradeType 1 and
    /// UpgradeCost 800, stored at backpackCapacity[2].
    /// </summary>
    private static void GenerateBackpackCapacity() {
        TextAsset levels_data = Resources.Load("LevelData/BackpackCapacity") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                BackpackCapacity _value;
                _value = new BackpackCapacity();
                int idx = 0;
                _value.Lv = int.Parse(data[idx ++]);
                _value.PropCapacity = int.Parse(data[idx ++]);
                _value.OreCapacity = int.Parse(data[idx ++]);
                _value.UpgradeType = int.Parse(data[idx ++]);
                _value.UpgradeCost = int.Parse(data[idx ++]);
                // The key is Lv, so two rows for the same level throw here.
                backpackCapacity.Add(_value.Lv, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/DugUpgrade keyed by Lv; Speed is the only fractional column. Example:
    /// 3\t1.25\t4\t1\t600\t12 gives Lv 3, Speed 1.25f, Hard 4, UpgradeType 1, UpgradeCost 600 and
    /// hurt 12.
    /// </summary>
    private static void GenerateDugUpgrade() {
        TextAsset levels_data = Resources.Load("LevelData/DugUpgrade") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                DugUpgrade _value;
                _value = new DugUpgrade();
                int idx = 0;
                _value.Lv = int.Parse(data[idx ++]);
                _value.Speed = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.Hard = int.Parse(data[idx ++]);
                _value.UpgradeType = int.Parse(data[idx ++]);
                _value.UpgradeCost = int.Parse(data[idx ++]);
                _value.hurt = int.Parse(data[idx ++]);
                dugUpgrade.Add(_value.Lv, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/FlyUpgrade keyed by Lv, with TopSpeed and Acceleration parsed as invariant
    /// floats and the upgrade type and cost as integers.
    /// </summary>
    private static void GenerateFlyUpgrade() {
        TextAsset levels_data = Resources.Load("LevelData/FlyUpgrade") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                FlyUpgrade _value;
                _value = new FlyUpgrade();
                int idx = 0;
                _value.Lv = int.Parse(data[idx ++]);
                _value.TopSpeed = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.Acceleration = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.UpgradeType = int.Parse(data[idx ++]);
                _value.UpgradeCost = int.Parse(data[idx ++]);
                flyUpgrade.Add(_value.Lv, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/DefendUpgrade keyed by Lv. MaxHp is parsed as a float, so a cell such as
    /// 120.5 is accepted here, whereas the integer Hp columns of Monster and Soil would throw on
    /// it.
    /// </summary>
    private static void GenerateDefendUpgrade() {
        TextAsset levels_data = Resources.Load("LevelData/DefendUpgrade") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                DefendUpgrade _value;
                _value = new DefendUpgrade();
                int idx = 0;
                _value.Lv = int.Parse(data[idx ++]);
                _value.MaxHp = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.UpgradeType = int.Parse(data[idx ++]);
                _value.UpgradeCost = int.Parse(data[idx ++]);
                defendUpgrade.Add(_value.Lv, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/OxygenUpgrade keyed by Lv; all five columns, MaxO2 and CostM included, must
    /// be whole numbers.
    /// </summary>
    private static void GenerateOxygenUpgrade() {
        TextAsset levels_data = Resources.Load("LevelData/OxygenUpgrade") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                OxygenUpgrade _value;
                _value = new OxygenUpgrade();
                int idx = 0;
                _value.Lv = int.Parse(data[idx ++]);
                _value.MaxO2 = int.Parse(data[idx ++]);
                _value.CostM = int.Parse(data[idx ++]);
                _value.UpgradeType = int.Parse(data[idx ++]);
                _value.UpgradeCost = int.Parse(data[idx ++]);
                oxygenUpgrade.Add(_value.Lv, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/Props into props by ID, 20 columns. Name and Description are kept as read,
    /// while Icon, Para4 to Para6, Show and Limitdescribe are trimmed.
    /// </summary>
    private static void GenerateProps() {
        TextAsset levels_data = Resources.Load("LevelData/Props") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                Props _value;
                _value = new Props();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.Name = data[idx ++];
                _value.Description = data[idx ++];
                _value.Icon = data[idx ++].Trim();
                _value.Currency = int.Parse(data[idx ++]);
                _value.Value = int.Parse(data[idx ++]);
                _value.Type = int.Parse(data[idx ++]);
                _value.SubType = int.Parse(data[idx ++]);
                // Para1 to Para3 are floats but Para4 to Para6 are trimmed text, so the six Para
                // columns are not interchangeable: text placed in Para1 throws, and a number
                // placed in Para4 stays a string.
                _value.Para1 = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.Para2 = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.Para3 = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.Para4 = data[idx ++].Trim();
                _value.Para5 = data[idx ++].Trim();
                _value.Para6 = data[idx ++].Trim();
                _value.Show = data[idx ++].Trim();
                _value.QuickBuyNum = int.Parse(data[idx ++]);
                _value.Value1 = int.Parse(data[idx ++]);
                _value.DeathRange = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.Limitnum = int.Parse(data[idx ++]);
                _value.Limitdescribe = data[idx ++].Trim();
                props.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/ShoeUpgrade keyed by Lv; MoveSpeed and FallHurt are invariant floats.
    /// </summary>
    private static void GenerateShoeUpgrade() {
        TextAsset levels_data = Resources.Load("LevelData/ShoeUpgrade") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                ShoeUpgrade _value;
                _value = new ShoeUpgrade();
                int idx = 0;
                _value.Lv = int.Parse(data[idx ++]);
                _value.MoveSpeed = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.FallHurt = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.UpgradeType = int.Parse(data[idx ++]);
                _value.UpgradeCost = int.Parse(data[idx ++]);
                shoeUpgrade.Add(_value.Lv, _value);
            }
        }
    }
    private static void GenerateStore() {
        TextAsset levels_data = Resources.Load("LevelData/Store") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            // The threshold here is three characters, so the shortest accepted row is a one-digit
            // position, a tab and a one-digit ID. A line such as 5\t, of length 2, is skipped
            // here, though the two-character loaders would try to parse it.
            if(Lines[i].Length >= 3) {
                string[] data = Lines[i].Split('\t');
                Store _value;
                _value = new Store();
                int idx = 0;
                _value.Position = int.Parse(data[idx ++]);
                _value.ID = int.Parse(data[idx ++]);
                store.Add(_value.Position, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/Level into level by ID. name and brief stay as read, and width, height and
    /// nextlevel must be integers.
    /// </summary>
    private static void GenerateLevel() {
        TextAsset levels_data = Resources.Load("LevelData/Level") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                Level _value;
                _value = new Level();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.name = data[idx ++];
                _value.brief = data[idx ++];
                _value.width = int.Parse(data[idx ++]);
                _value.height = int.Parse(data[idx ++]);
                _value.nextlevel = int.Parse(data[idx ++]);
                level.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/Grow keyed by Position, with all four text columns trimmed and UnlockTask
    /// parsed as an integer.
    /// </summary>
    private static void GenerateGrow() {
        TextAsset levels_data = Resources.Load("LevelData/Grow") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                Grow _value;
                _value = new Grow();
                int idx = 0;
                _value.Position = int.Parse(data[idx ++]);
                _value.Name = data[idx ++].Trim();
                _value.Description = data[idx ++].Trim();
                _value.IconSmall = data[idx ++].Trim();
                _value.IconBig = data[idx ++].Trim();
                _value.UnlockTask = int.Parse(data[idx ++]);
                grow.Add(_value.Position, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/NPC into the NPC table by ID: the ID, a trimmed Name and DialogueIcon, and
    /// OpenTask.
    /// </summary>
    private static void GenerateNPC() {
        TextAsset levels_data = Resources.Load("LevelData/NPC") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                NPC _value;
                _value = new NPC();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.Name = data[idx ++].Trim();
                _value.DialogueIcon = data[idx ++].Trim();
                _value.OpenTask = int.Parse(data[idx ++]);
                // Inside this class NPC in an expression resolves to the static dictionary field,
                // while NPC in the declaration and the new above names the record type. Task,
                // Dialogue, Tips and QuickBuy rely on the same split between field and type.
                NPC.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/Task into Task by ID, 29 columns from ID through Map, mixing integers with
    /// the text columns DescriptionBefore, Description, DescriptionAfter, TargetXY, BornXY,
    /// Mapcenter and Map.
    /// </summary>
    private static void GenerateTask() {
        TextAsset levels_data = Resources.Load("LevelData/Task") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            // A complete row has 28 tabs and at least one digit in each integer cell, so it is far
            // longer than ten characters; this threshold only skips blank or near-blank lines.
            if(Lines[i].Length >= 10) {
                string[] data = Lines[i].Split('\t');
                Task _value;
                _value = new Task();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.AccessDialogueBegin = int.Parse(data[idx ++]);
                _value.AccessDialogueEnd = int.Parse(data[idx ++]);
                _value.Access = int.Parse(data[idx ++]);
                _value.DeliveryDialogueBegin = int.Parse(data[idx ++]);
                _value.DeliveryDialogueEnd = int.Parse(data[idx ++]);
                _value.Delivery = int.Parse(data[idx ++]);
                _value.Chapter = int.Parse(data[idx ++]);
                _value.Type = int.Parse(data[idx ++]);
                _value.Para = int.Parse(data[idx ++]);
                _value.ParaNum = int.Parse(data[idx ++]);
                _value.Reward = int.Parse(data[idx ++]);
                _value.RewardNum = int.Parse(data[idx ++]);
                _value.DescriptionBefore = data[idx ++].Trim();
                _value.Description = data[idx ++].Trim();
                _value.DescriptionAfter = data[idx ++].Trim();
                _value.ChangeChapter = int.Parse(data[idx ++]);
                _value.NextTask = int.Parse(data[idx ++]);
                _value.Target = int.Parse(data[idx ++]);
                // TargetXY is kept untrimmed while BornXY and Mapcenter are trimmed, so spaces in
                // this cell stay in the string.
                _value.TargetXY = data[idx ++];
                _value.Backtoground = int.Parse(data[idx ++]);
                _value.LevelID = int.Parse(data[idx ++]);
                _value.BornXY = data[idx ++].Trim();
                _value.Unlocknum = int.Parse(data[idx ++]);
                _value.DialogueB = int.Parse(data[idx ++]);
                _value.DialogueE = int.Parse(data[idx ++]);
                _value.Mapcenter = data[idx ++].Trim();
                _value.Subtype = int.Parse(data[idx ++]);
                _value.Map = data[idx ++].Trim();
                Task.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/Dialogue into Dialogue by ID: the ID, an integer Figure and the Dialogues
    /// text.
    /// </summary>
    private static void GenerateDialogue() {
        TextAsset levels_data = Resources.Load("LevelData/Dialogue") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                Dialogue _value;
                _value = new Dialogue();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.Figure = int.Parse(data[idx ++]);
                // Dialogues is the last column and is not trimmed, so with CRLF line endings it
                // keeps the trailing '\r' left by the '\n' split, and spaces around it stay too.
                _value.Dialogues = data[idx ++];
                Dialogue.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/drops into drops by ID: ten item and weight pairs followed by total, 22
    /// integer columns.
    /// </summary>
    private static void GenerateDrop() {
        TextAsset levels_data = Resources.Load("LevelData/drops") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                Drop _value;
                _value = new Drop();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.item1 = int.Parse(data[idx ++]);
                _value.weight1 = int.Parse(data[idx ++]);
                _value.item2 = int.Parse(data[idx ++]);
                _value.weight2 = int.Parse(data[idx ++]);
                _value.item3 = int.Parse(data[idx ++]);
                _value.weight3 = int.Parse(data[idx ++]);
                _value.item4 = int.Parse(data[idx ++]);
                _value.weight4 = int.Parse(data[idx ++]);
                _value.item5 = int.Parse(data[idx ++]);
                _value.weight5 = int.Parse(data[idx ++]);
                _value.item6 = int.Parse(data[idx ++]);
                _value.weight6 = int.Parse(data[idx ++]);
                _value.item7 = int.Parse(data[idx ++]);
                _value.weight7 = int.Parse(data[idx ++]);
                _value.item8 = int.Parse(data[idx ++]);
                _value.weight8 = int.Parse(data[idx ++]);
                _value.item9 = int.Parse(data[idx ++]);
                _value.weight9 = int.Parse(data[idx ++]);
                _value.item10 = int.Parse(data[idx ++]);
                _value.weight10 = int.Parse(data[idx ++]);
                // total comes from its own cell and is not summed from weight1 to weight10 here.
                // With weights 50, 30 and 20 and the rest 0, total is whatever the cell holds, so
                // agreement rests on the file alone.
                _value.total = int.Parse(data[idx ++]);
                drops.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/trophy into trophy by ID, 14 columns: untrimmed Name and Description, five
    /// rank columns, five num columns and Enable.
    /// </summary>
    private static void GenerateTrophy() {
        TextAsset levels_data = Resources.Load("LevelData/trophy") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                Trophy _value;
                _value = new Trophy();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.Name = data[idx ++];
                _value.Description = data[idx ++];
                _value.rank1 = int.Parse(data[idx ++]);
                _value.rank2 = int.Parse(data[idx ++]);
                _value.rank3 = int.Parse(data[idx ++]);
                _value.rank4 = int.Parse(data[idx ++]);
                _value.rank5 = int.Parse(data[idx ++]);
                _value.num1 = int.Parse(data[idx ++]);
                _value.num2 = int.Parse(data[idx ++]);
                _value.num3 = int.Parse(data[idx ++]);
                _value.num4 = int.Parse(data[idx ++]);
                _value.num5 = int.Parse(data[idx ++]);
                _value.Enable = int.Parse(data[idx ++]);
                trophy.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/Tips into Tips by ID, two columns: the ID and its text.
    /// </summary>
    private static void GenerateTips() {
        TextAsset levels_data = Resources.Load("LevelData/Tips") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                Tips _value;
                _value = new Tips();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                // Description is the last column and untrimmed, so a CRLF file leaves '\r' at its
                // end.
                _value.Description = data[idx ++];
                Tips.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/QuickBuy into QuickBuy by ID. Para is an invariant float, and Weight and
    /// Item1 to Item4 are integers.
    /// </summary>
    private static void GenerateQuickBuy() {
        TextAsset levels_data = Resources.Load("LevelData/QuickBuy") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                QuickBuy _value;
                _value = new QuickBuy();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.Para = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.Weight = int.Parse(data[idx ++]);
                _value.Item1 = int.Parse(data[idx ++]);
                _value.Item2 = int.Parse(data[idx ++]);
                _value.Item3 = int.Parse(data[idx ++]);
                _value.Item4 = int.Parse(data[idx ++]);
                QuickBuy.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads the asset LevelData/Rank into EndLessRank records held in the rank field by ID. The
    /// asset name, record type and field name all differ, so searching for one of them will not
    /// find the others.
    /// </summary>
    private static void GenerateRank() {
        TextAsset levels_data = Resources.Load("LevelData/Rank") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                EndLessRank _value;
                _value = new EndLessRank();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.Name = data[idx ++].Trim();
                _value.Rank = int.Parse(data[idx ++]);
                _value.Reward = int.Parse(data[idx ++]);
                _value.Num = int.Parse(data[idx ++]);
                _value.WorldRank = int.Parse(data[idx ++]);
                rank.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/SignLv keyed by Lv; Time, Reward and Num are integers.
    /// </summary>
    private static void GenerateSignLv() {
        TextAsset levels_data = Resources.Load("LevelData/SignLv") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                SignLv _value;
                _value = new SignLv();
                int idx = 0;
                _value.Lv = int.Parse(data[idx ++]);
                _value.Time = int.Parse(data[idx ++]);
                _value.Reward = int.Parse(data[idx ++]);
                _value.Num = int.Parse(data[idx ++]);
                signLv.Add(_value.Lv, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/Dekaron into dekaron by ID, 18 columns. Five alternating title and count
    /// pairs, Title1 and TitleNum1 through Title5 and TitleNum5, sit between LevelNum and
    /// TaskBegin. A text cell that lands in a TitleNum position makes int.Parse throw.
    /// </summary>
    private static void GenerateDekaron() {
        TextAsset levels_data = Resources.Load("LevelData/Dekaron") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                Dekaron _value;
                _value = new Dekaron();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.Name = data[idx ++].Trim();
                _value.UnlockLv = int.Parse(data[idx ++]);
                _value.Cost = int.Parse(data[idx ++]);
                _value.LevelOpen = int.Parse(data[idx ++]);
                _value.LevelNum = int.Parse(data[idx ++]);
                _value.Title1 = data[idx ++].Trim();
                _value.TitleNum1 = int.Parse(data[idx ++]);
                _value.Title2 = data[idx ++].Trim();
                _value.TitleNum2 = int.Parse(data[idx ++]);
                _value.Title3 = data[idx ++].Trim();
                _value.TitleNum3 = int.Parse(data[idx ++]);
                _value.Title4 = data[idx ++].Trim();
                _value.TitleNum4 = int.Parse(data[idx ++]);
                _value.Title5 = data[idx ++].Trim();
                _value.TitleNum5 = int.Parse(data[idx ++]);
                _value.TaskBegin = int.Parse(data[idx ++]);
                _value.Introduce = data[idx ++].Trim();
                dekaron.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/Chest into chest by ID, eight integer columns: reward1 with its minimum and
    /// maximum, then cost, then reward2 with its minimum and maximum. Field names such as mun1max
    /// are used as they stand.
    /// </summary>
    private static void GenerateChest() {
        TextAsset levels_data = Resources.Load("LevelData/Chest") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                Chest _value;
                _value = new Chest();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.reward1 = int.Parse(data[idx ++]);
                _value.num1min = int.Parse(data[idx ++]);
                _value.mun1max = int.Parse(data[idx ++]);
                _value.cost = int.Parse(data[idx ++]);
                _value.reward2 = int.Parse(data[idx ++]);
                _value.num2min = int.Parse(data[idx ++]);
                _value.mun2max = int.Parse(data[idx ++]);
                chest.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/Cup into cup by ID, 43 columns. They mix integers, invariant floats
    /// (Aispeedmin, Aispeedmax, Attackchance, Amuseinterval) and trimmed text (Icon, Unlock,
    /// Difficult, Dificon).
    /// </summary>
    private static void GenerateCup() {
        TextAsset levels_data = Resources.Load("LevelData/Cup") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                Cup _value;
                _value = new Cup();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.Name = data[idx ++].Trim();
                _value.Upgradenum = int.Parse(data[idx ++]);
                _value.Fallnum = int.Parse(data[idx ++]);
                _value.Getmin = int.Parse(data[idx ++]);
                _value.Getmax = int.Parse(data[idx ++]);
                _value.Lossmin = int.Parse(data[idx ++]);
                _value.Lossmax = int.Parse(data[idx ++]);
                _value.Reward = int.Parse(data[idx ++]);
                _value.Maxnum = int.Parse(data[idx ++]);
                _value.Minnum = int.Parse(data[idx ++]);
                _value.RewardloseMax = int.Parse(data[idx ++]);
                _value.RewardloseMin = int.Parse(data[idx ++]);
                _value.Cost = int.Parse(data[idx ++]);
                _value.Costnum = int.Parse(data[idx ++]);
                _value.Aireactionmin = int.Parse(data[idx ++]);
                _value.Aireactionmax = int.Parse(data[idx ++]);
                _value.Aispeedmin = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.Aispeedmax = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.Aihpmin = int.Parse(data[idx ++]);
                _value.Aihpmax = int.Parse(data[idx ++]);
                _value.Playerbasehp = int.Parse(data[idx ++]);
                _value.Monsterbasehp = int.Parse(data[idx ++]);
                _value.Aiskill = int.Parse(data[idx ++]);
                _value.Aicdmin = int.Parse(data[idx ++]);
                _value.Aicdmax = int.Parse(data[idx ++]);
                _value.Taskmin = int.Parse(data[idx ++]);
                _value.Taskmax = int.Parse(data[idx ++]);
                _value.Interval = int.Parse(data[idx ++]);
                _value.PropWeight1 = int.Parse(data[idx ++]);
                _value.PropWeight2 = int.Parse(data[idx ++]);
                _value.PropWeight3 = int.Parse(data[idx ++]);
                _value.PropWeight4 = int.Parse(data[idx ++]);
                _value.PropWeight5 = int.Parse(data[idx ++]);
                // Totalweight is read from its own cell, not summed from PropWeight1 to
                // PropWeight5.
                _value.Totalweight = int.Parse(data[idx ++]);
                _value.Icon = data[idx ++].Trim();
                _value.Unlock = data[idx ++].Trim();
                _value.Difficult = data[idx ++].Trim();
                _value.Dificon = data[idx ++].Trim();
                _value.Unlockprop = int.Parse(data[idx ++]);
                _value.Attackchance = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.Show = int.Parse(data[idx ++]);
                _value.Amuseinterval = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                cup.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/EndlessProduce keyed by Depth: integer gold and diamond minimum and maximum
    /// for each listed depth. GenerateConfig runs it right after GenerateDialogue, ahead of where
    /// it sits in this class.
    /// </summary>
    private static void GenerateEndlessProduce() {
        TextAsset levels_data = Resources.Load("LevelData/EndlessProduce") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                EndlessProduce _value;
                _value = new EndlessProduce();
                int idx = 0;
                _value.Depth = int.Parse(data[idx ++]);
                _value.GoldMin = int.Parse(data[idx ++]);
                _value.GoldMax = int.Parse(data[idx ++]);
                _value.DiamondsMin = int.Parse(data[idx ++]);
                _value.DiamondsMax = int.Parse(data[idx ++]);
                // Each depth is a key of its own, so a lookup for a depth that has no row finds
                // nothing rather than a neighbouring row.
                endlessProduce.Add(_value.Depth, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/Teach into teach by ID. Pause1 and Pause2 are invariant floats, and the
    /// other ten columns are integers.
    /// </summary>
    private static void GenerateTeach() {
        TextAsset levels_data = Resources.Load("LevelData/Teach") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                Teach _value;
                _value = new Teach();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.Role = int.Parse(data[idx ++]);
                _value.Type = int.Parse(data[idx ++]);
                _value.Para1 = int.Parse(data[idx ++]);
                _value.Para2 = int.Parse(data[idx ++]);
                _value.Canmove = int.Parse(data[idx ++]);
                _value.Pause1 = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.Pause2 = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                _value.DialogueB1 = int.Parse(data[idx ++]);
                _value.DialogueB2 = int.Parse(data[idx ++]);
                _value.DialogueE1 = int.Parse(data[idx ++]);
                _value.DialogueE2 = int.Parse(data[idx ++]);
                teach.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/Reward into reward by ID. Weight is a float, while BaseHp, BossHp, Taskmin
    /// and Taskmax are integers.
    /// </summary>
    private static void GenerateReward() {
        TextAsset levels_data = Resources.Load("LevelData/Reward") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                Reward _value;
                _value = new Reward();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.Name = data[idx ++].Trim();
                _value.BaseHp = int.Parse(data[idx ++]);
                _value.BossHp = int.Parse(data[idx ++]);
                _value.Taskmin = int.Parse(data[idx ++]);
                _value.Taskmax = int.Parse(data[idx ++]);
                _value.Weight = float.Parse(data[idx ++], CultureInfo.InvariantCulture);
                reward.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/randmap into randmap by ID, 35 integer columns: ID, type, empyt and
    /// prohibit, then para1 to para30 and Total.
    /// </summary>
    private static void GenerateRandmap() {
        TextAsset levels_data = Resources.Load("LevelData/randmap") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                Randmap _value;
                _value = new Randmap();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.type = int.Parse(data[idx ++]);
                _value.empyt = int.Parse(data[idx ++]);
                _value.prohibit = int.Parse(data[idx ++]);
                _value.para1 = int.Parse(data[idx ++]);
                _value.para2 = int.Parse(data[idx ++]);
                _value.para3 = int.Parse(data[idx ++]);
                _value.para4 = int.Parse(data[idx ++]);
                _value.para5 = int.Parse(data[idx ++]);
                _value.para6 = int.Parse(data[idx ++]);
                _value.para7 = int.Parse(data[idx ++]);
                _value.para8 = int.Parse(data[idx ++]);
                _value.para9 = int.Parse(data[idx ++]);
                _value.para10 = int.Parse(data[idx ++]);
                _value.para11 = int.Parse(data[idx ++]);
                _value.para12 = int.Parse(data[idx ++]);
                _value.para13 = int.Parse(data[idx ++]);
                _value.para14 = int.Parse(data[idx ++]);
                _value.para15 = int.Parse(data[idx ++]);
                _value.para16 = int.Parse(data[idx ++]);
                _value.para17 = int.Parse(data[idx ++]);
                _value.para18 = int.Parse(data[idx ++]);
                _value.para19 = int.Parse(data[idx ++]);
                _value.para20 = int.Parse(data[idx ++]);
                _value.para21 = int.Parse(data[idx ++]);
                _value.para22 = int.Parse(data[idx ++]);
                _value.para23 = int.Parse(data[idx ++]);
                _value.para24 = int.Parse(data[idx ++]);
                _value.para25 = int.Parse(data[idx ++]);
                _value.para26 = int.Parse(data[idx ++]);
                _value.para27 = int.Parse(data[idx ++]);
                _value.para28 = int.Parse(data[idx ++]);
                _value.para29 = int.Parse(data[idx ++]);
                _value.para30 = int.Parse(data[idx ++]);
                // Total is taken from the file, not computed from the para columns.
                _value.Total = int.Parse(data[idx ++]);
                randmap.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/randitem into randitem by ID, the longest row here at 65 columns: ID, Name,
    /// min, max, weight1 to weight30, Total, then para1 to para30.
    /// </summary>
    private static void GenerateRanditem() {
        TextAsset levels_data = Resources.Load("LevelData/randitem") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                Randitem _value;
                _value = new Randitem();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.Name = data[idx ++].Trim();
                _value.min = int.Parse(data[idx ++]);
                _value.max = int.Parse(data[idx ++]);
                _value.weight1 = int.Parse(data[idx ++]);
                _value.weight2 = int.Parse(data[idx ++]);
                _value.weight3 = int.Parse(data[idx ++]);
                _value.weight4 = int.Parse(data[idx ++]);
                _value.weight5 = int.Parse(data[idx ++]);
                _value.weight6 = int.Parse(data[idx ++]);
                _value.weight7 = int.Parse(data[idx ++]);
                _value.weight8 = int.Parse(data[idx ++]);
                _value.weight9 = int.Parse(data[idx ++]);
                _value.weight10 = int.Parse(data[idx ++]);
                _value.weight11 = int.Parse(data[idx ++]);
                _value.weight12 = int.Parse(data[idx ++]);
                _value.weight13 = int.Parse(data[idx ++]);
                _value.weight14 = int.Parse(data[idx ++]);
                _value.weight15 = int.Parse(data[idx ++]);
                _value.weight16 = int.Parse(data[idx ++]);
                _value.weight17 = int.Parse(data[idx ++]);
                _value.weight18 = int.Parse(data[idx ++]);
                _value.weight19 = int.Parse(data[idx ++]);
                _value.weight20 = int.Parse(data[idx ++]);
                _value.weight21 = int.Parse(data[idx ++]);
                _value.weight22 = int.Parse(data[idx ++]);
                _value.weight23 = int.Parse(data[idx ++]);
                _value.weight24 = int.Parse(data[idx ++]);
                _value.weight25 = int.Parse(data[idx ++]);
                _value.weight26 = int.Parse(data[idx ++]);
                _value.weight27 = int.Parse(data[idx ++]);
                _value.weight28 = int.Parse(data[idx ++]);
                _value.weight29 = int.Parse(data[idx ++]);
                _value.weight30 = int.Parse(data[idx ++]);
                // Total sits between the weight block and the para block. If a row lacks one
                // weight cell, weight30 reads the Total cell, Total reads the first para cell and
                // every para shifts one place left. The row then fails only at para30, with
                // IndexOutOfRangeException.
                _value.Total = int.Parse(data[idx ++]);
                _value.para1 = int.Parse(data[idx ++]);
                _value.para2 = int.Parse(data[idx ++]);
                _value.para3 = int.Parse(data[idx ++]);
                _value.para4 = int.Parse(data[idx ++]);
                _value.para5 = int.Parse(data[idx ++]);
                _value.para6 = int.Parse(data[idx ++]);
                _value.para7 = int.Parse(data[idx ++]);
                _value.para8 = int.Parse(data[idx ++]);
                _value.para9 = int.Parse(data[idx ++]);
                _value.para10 = int.Parse(data[idx ++]);
                _value.para11 = int.Parse(data[idx ++]);
                _value.para12 = int.Parse(data[idx ++]);
                _value.para13 = int.Parse(data[idx ++]);
                _value.para14 = int.Parse(data[idx ++]);
                _value.para15 = int.Parse(data[idx ++]);
                _value.para16 = int.Parse(data[idx ++]);
                _value.para17 = int.Parse(data[idx ++]);
                _value.para18 = int.Parse(data[idx ++]);
                _value.para19 = int.Parse(data[idx ++]);
                _value.para20 = int.Parse(data[idx ++]);
                _value.para21 = int.Parse(data[idx ++]);
                _value.para22 = int.Parse(data[idx ++]);
                _value.para23 = int.Parse(data[idx ++]);
                _value.para24 = int.Parse(data[idx ++]);
                _value.para25 = int.Parse(data[idx ++]);
                _value.para26 = int.Parse(data[idx ++]);
                _value.para27 = int.Parse(data[idx ++]);
                _value.para28 = int.Parse(data[idx ++]);
                _value.para29 = int.Parse(data[idx ++]);
                _value.para30 = int.Parse(data[idx ++]);
                randitem.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/randscence into randscence by ID, three integers: ID, min and max.
    /// </summary>
    private static void GenerateRandscence() {
        TextAsset levels_data = Resources.Load("LevelData/randscence") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                Randscence _value;
                _value = new Randscence();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.min = int.Parse(data[idx ++]);
                _value.max = int.Parse(data[idx ++]);
                randscence.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/advanced into advanced by ID, 38 columns. cost1 to cost6 come first, then
    /// UnlockTask, then six-column blocks of Icon, Item, Lv, detail and leftdetail. Only the cost,
    /// UnlockTask and Item cells are parsed as integers, and the rest are trimmed text.
    /// </summary>
    private static void GenerateAdvanced() {
        TextAsset levels_data = Resources.Load("LevelData/advanced") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                Advanced _value;
                _value = new Advanced();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.cost1 = int.Parse(data[idx ++]);
                _value.cost2 = int.Parse(data[idx ++]);
                _value.cost3 = int.Parse(data[idx ++]);
                _value.cost4 = int.Parse(data[idx ++]);
                _value.cost5 = int.Parse(data[idx ++]);
                _value.cost6 = int.Parse(data[idx ++]);
                _value.UnlockTask = int.Parse(data[idx ++]);
                _value.Icon1 = data[idx ++].Trim();
                _value.Icon2 = data[idx ++].Trim();
                _value.Icon3 = data[idx ++].Trim();
                _value.Icon4 = data[idx ++].Trim();
                _value.Icon5 = data[idx ++].Trim();
                _value.Icon6 = data[idx ++].Trim();
                _value.Item1 = int.Parse(data[idx ++]);
                _value.Item2 = int.Parse(data[idx ++]);
                _value.Item3 = int.Parse(data[idx ++]);
                _value.Item4 = int.Parse(data[idx ++]);
                _value.Item5 = int.Parse(data[idx ++]);
                _value.Item6 = int.Parse(data[idx ++]);
                _value.Lv1 = data[idx ++].Trim();
                _value.Lv2 = data[idx ++].Trim();
                _value.Lv3 = data[idx ++].Trim();
                _value.Lv4 = data[idx ++].Trim();
                _value.Lv5 = data[idx ++].Trim();
                _value.Lv6 = data[idx ++].Trim();
                _value.detail1 = data[idx ++].Trim();
                _value.detail2 = data[idx ++].Trim();
                _value.detail3 = data[idx ++].Trim();
                _value.detail4 = data[idx ++].Trim();
                _value.detail5 = data[idx ++].Trim();
                _value.detail6 = data[idx ++].Trim();
                _value.leftdetail1 = data[idx ++].Trim();
                _value.leftdetail2 = data[idx ++].Trim();
                _value.leftdetail3 = data[idx ++].Trim();
                _value.leftdetail4 = data[idx ++].Trim();
                _value.leftdetail5 = data[idx ++].Trim();
                _value.leftdetail6 = data[idx ++].Trim();
                advanced.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/preciousmode into preciousmode by ID: a trimmed Name, three integer rewards,
    /// three trimmed equip strings and an integer map.
    /// </summary>
    private static void GeneratePreciousmode() {
        TextAsset levels_data = Resources.Load("LevelData/preciousmode") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                Preciousmode _value;
                _value = new Preciousmode();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.Name = data[idx ++].Trim();
                _value.reward1 = int.Parse(data[idx ++]);
                _value.reward2 = int.Parse(data[idx ++]);
                _value.reward3 = int.Parse(data[idx ++]);
                _value.equip1 = data[idx ++].Trim();
                _value.equip2 = data[idx ++].Trim();
                _value.equip3 = data[idx ++].Trim();
                _value.map = int.Parse(data[idx ++]);
                preciousmode.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/advancedtype into advancedtype by ID: a trimmed Name and two integer pairs,
    /// type1 with para1 and type2 with para2.
    /// </summary>
    private static void GenerateAdvancedtype() {
        TextAsset levels_data = Resources.Load("LevelData/advancedtype") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                Advancedtype _value;
                _value = new Advancedtype();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.Name = data[idx ++].Trim();
                _value.type1 = int.Parse(data[idx ++]);
                _value.para1 = int.Parse(data[idx ++]);
                _value.type2 = int.Parse(data[idx ++]);
                _value.para2 = int.Parse(data[idx ++]);
                advancedtype.Add(_value.ID, _value);
            }
        }
    }
    /// <summary>
    /// Reads LevelData/chestdrops into chestdrops by ID: the ID, a reward and a weight.
    /// </summary>
    private static void GenerateChestdrops() {
        TextAsset levels_data = Resources.Load("LevelData/chestdrops") as TextAsset;
        string[] Lines = levels_data.text.Split('\n');
        for (int i = 1; i < Lines.Length ; i++) {
            if(Lines[i].Length >= 2) {
                string[] data = Lines[i].Split('\t');
                Chestdrops _value;
                _value = new Chestdrops();
                int idx = 0;
                _value.ID = int.Parse(data[idx ++]);
                _value.reward = int.Parse(data[idx ++]);
                _value.weight = int.Parse(data[idx ++]);
                // Each ID holds a single reward and weight, so a second row with the same ID
                // throws in Add instead of adding another entry.
                chestdrops.Add(_value.ID, _value);
            }
        }
    }
}
