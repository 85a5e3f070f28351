// The scene, as Unity's editor would have saved it: one object per scene script of the game,
// its serialized fields set (cross-script fields point at the scene's instance of that class,
// panels carry the Value script their script reads, widget fields get blank widgets named after
// the field, prefab fields and Resources prefab paths get prefab objects with what the code looks up).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// World is the UIRoot object. Screen is the UIPanel under the camera, and every screen path
	/// starts from it.
	/// </summary>
	public static Transform Screen, World;
	/// <summary>
	/// One component per type. Fill hands this instance to any field of that type.
	/// </summary>
	static readonly Dictionary<Type, Component> instances = new Dictionary<Type, Component>();

	// the scene scripts, each on its own object under the screen panel (or where named)
	static readonly Type[] uiScripts = {
		typeof(UIEvent), typeof(TaskScript), typeof(GrowScript), typeof(BagScript), typeof(JJCScript),
		typeof(GiftShowScript), typeof(GameOver), typeof(NoticeScript), typeof(GuideScript), typeof(TrophyScript),
		typeof(PauseScript), typeof(PopMsgScript), typeof(SignScript), typeof(ShopScript), typeof(QuickBuyScript),
		typeof(HeroHeart), typeof(BossBlood), typeof(ChapterLogShow), typeof(PowerPanel), typeof(RewardScript),
		typeof(RechargeScript), typeof(ActivityScript), typeof(CaveScript), typeof(ChestScript), typeof(AudioManager),
		typeof(AnalyseScript),
	};

	// Script.field -> the Value script its panel carries
	static readonly Dictionary<string, Type> panels = new Dictionary<string, Type> {
		{ "TaskScript.UITask", typeof(TaskValueScript) }, { "StoryScript.UIStory", typeof(StoryValueScript) },
		{ "GrowScript.UIGrow", typeof(GrowValueScript) }, { "BagScript.UIBag", typeof(BagValueScript) },
		{ "JJCScript.UIPanel", typeof(JJCValueScript) }, { "GiftShowScript.UIPanel", typeof(GiftValueScript) },
		{ "NoticeScript.NoticePanel", typeof(NoticeValueScript) }, { "GuideScript.UIGuide", typeof(GuideValueScript) },
		{ "TrophyScript.UITrophy", typeof(TrophyValueScript) }, { "PauseScript.UIPause", typeof(PauseValueScript) },
		{ "SignScript.UIsign", typeof(SignValueScript) }, { "ShopScript.UIShop", typeof(ShopValueScript) },
		{ "PopMsgScript.UIPop", typeof(PopValueScript) }, { "RewardScript.UIReward", typeof(RewardValueScript) },
		{ "RechargeScript.UIRecharge", typeof(RechargeValueScript) }, { "ActivityScript.UIActivity", typeof(ActivityValueScript) },
		{ "GameOver.dekaron", typeof(JJCAndDekaronTipsScript) }, { "CaveScript.UICave", typeof(CaveValueScript) }, { "BagValueScript.Quick1", typeof(BagItemValueScript) },
		{ "BagValueScript.Quick2", typeof(BagItemValueScript) }, { "BagValueScript.Quick3", typeof(BagItemValueScript) },
	};

	// Script.field -> the component its prefab carries
	static readonly Dictionary<string, Type> itemPrefabs = new Dictionary<string, Type> {
		{ "RewardValueScript.PrefabItem", typeof(RewardItemScript) }, { "JJCValueScript.PrefabItem", typeof(JJCItemValueScript) },
		{ "TrophyValueScript.PrefabItem", typeof(TrophyItemValueScript) }, { "SignValueScript.PrefabItem", typeof(SignItemValueScript) },
		{ "ShopValueScript.PrefabShopItem", typeof(ShopItemValueScript) }, { "GrowValueScript.PrefabGrowItem", typeof(GrowItemScript) },
		{ "CaveValueScript.PrefabItem", typeof(CaveItemValueScript) }, { "BagValueScript.PrefabBagItem", typeof(BagItemValueScript) },
		{ "BagValueScript.PrefabMineItem", typeof(MineItemValueScript) },
	};

	// Script.field -> where the editor put that object (a path from the screen panel, or "world/...")
	static readonly Dictionary<string, string> places = new Dictionary<string, string> {
		{ "GameControy.UIPanel", "=" }, { "GameControy.UI1", "" }, { "GameControy.UI2", "" }, { "GameControy.UI3", "" },
		{ "GameControy.UI4", "" }, { "GameControy.UI5", "" }, { "GameControy.UI6", "" }, { "GameControy.UI7", "" },
		{ "UIEvent.cunZhang", "world/villageObject/NPCContainer" }, { "UIEvent.Upgrade", "world/villageObject/NPCContainer" },
		{ "UIEvent.EndLess", "world/villageObject/NPCContainer" }, { "UIEvent.businessman", "world/villageObject/NPCContainer" },
		{ "UIEvent.girl", "world/villageObject/NPCContainer" }, { "UIEvent.Transfer", "world/villageObject/NPCContainer" },
		{ "UIEvent.Finger", "world/villageObject/NPCContainer" },
		{ "GameControy.NPCContainer", "world/villageObject" }, { "BattleMap.villageObject", "world" },
		{ "GameControy.BeginLoadClick", "UI7" }, { "GameControy.MoreGame", "UI7" }, { "GameControy.AboutUs", "UI7" },
		{ "GameControy.Version", "UI7" }, { "GameControy.LoadBack", "UI7" },
		{ "GameControy.Zoom", "UI2" }, { "GameControy.chapter", "UI2" }, { "GameControy.JJCBloodContent", "UI2" },
		{ "GameControy.CampBlood1", "UI2/JJCBloodContent" }, { "GameControy.CampBlood3", "UI2/JJCBloodContent" },
		{ "GameControy.CampBlood4", "UI2/JJCBloodContent" }, { "GameControy.CampBlood5", "UI2/JJCBloodContent" },
		{ "GameControy.NormalBloodContet", "UI2" }, { "BattleMap.heroOxygen", "UI2/NormalBloodContet" },
		{ "BattleMap.heroBlood", "UI2/NormalBloodContet" }, { "BattleMap.heroM", "UI2" },
		{ "UIEvent.left", "UI1" }, { "UIEvent.right", "UI1" }, { "UIEvent.up", "UI1" }, { "UIEvent.down", "UI1" },
		{ "UIEvent.props1", "UI3" }, { "UIEvent.props2", "UI3" }, { "UIEvent.props3", "UI3" },
		{ "UIEvent.props1Sprite", "UI3" }, { "UIEvent.props1Num", "UI3" }, { "UIEvent.props1Cooldown", "UI3" },
		{ "UIEvent.props2Sprite", "UI3" }, { "UIEvent.props2Num", "UI3" }, { "UIEvent.props2Cooldown", "UI3" },
		{ "UIEvent.props3Sprite", "UI3" }, { "UIEvent.props3Num", "UI3" }, { "UIEvent.props3Cooldown", "UI3" },
		{ "UIEvent.bagSprite", "UI4" }, { "UIEvent.close", "UI4" }, { "UIEvent.QuitDekaron", "UI4" },
		{ "UIEvent.endLessFloor", "UI4" }, { "UIEvent.ResPanel", "UI5" }, { "UIEvent.MoneyNum", "UI5/ResPanel" }, { "UIEvent.DiamondNum", "UI5/ResPanel" }, { "UIEvent.MallBtn", "UI5" }, { "UIEvent.LbMallBtnName", "UI5/MallBtn" },
		{ "UIEvent.TalkButton", "UI6" }, { "UIEvent.resurgeButton", "HeroHeart" },
		{ "GameOver.backToGame", "GameOver/dekaron" }, { "GameOver.CancelbackToGame", "GameOver/dekaron" },
		{ "GameOver.reach", "GameOver/endLess" }, { "GameOver.diamond", "GameOver/endLess" }, { "GameOver.god", "GameOver/endLess" },
		{ "SignValueScript.EnterImg", "SignScript/UIsign/CanEnter" }, { "SignValueScript.BtnEnter", "SignScript/UIsign/CanEnter" },
		{ "SignValueScript.UnLockLvNum", "SignScript/UIsign/NeedUnLock" }, { "SignValueScript.UnLockCost", "SignScript/UIsign/NeedUnLock" },
		{ "SignValueScript.BtnUnLock", "SignScript/UIsign/NeedUnLock" },
		{ "UIEvent.LoadingTxt", "UIEvent/Loading" },
		{ "GrowValueScript.Upgrad", "GrowScript/UIGrow/CanUpgrade" }, { "GrowValueScript.CostIcon", "GrowScript/UIGrow/CanUpgrade" },
		{ "GrowValueScript.CostValue", "GrowScript/UIGrow/CanUpgrade" }, { "GrowValueScript.Recharge", "GrowScript/UIGrow/CanUpgrade" },
		{ "GrowValueScript.lbMaxLv", "GrowScript/UIGrow/MaxUpgrade" },
	};

	// objects the editor saved inactive (shown later by their scripts)
	static readonly HashSet<string> hidden = new HashSet<string> {
		"UIEvent.Loading",
		"GameOver.dekaron",
		"UIEvent.MallBtn",
	};

	// on-screen positions (screen panel pixels) the touch checks need
	static readonly Dictionary<string, Vector3> positions = new Dictionary<string, Vector3> {
		{ "UIEvent.left", new Vector3(-560, -250, 0) }, { "UIEvent.right", new Vector3(-400, -250, 0) },
		{ "UIEvent.up", new Vector3(500, -150, 0) }, { "UIEvent.down", new Vector3(500, -300, 0) },
	};

	/// <summary>
	/// Builds the whole scene before the first frame. Scripts are added first, then filled, then
	/// the steps below adjust what Fill made.
	/// </summary>
	public static void Load()
	{
		Engine.Loading = true;
		GameObject root = new GameObject("UIRoot");
		root.AddComponent<UIRoot>();
		World = root.transform;
		// Camera.main finds the camera through the MainCamera tag.
		GameObject camera = Child(root, "Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		GameObject screen = Child(camera, "UIPanel");
		// Child copies the parent's layer, so everything under the screen panel is on the UI
		// layer.
		screen.layer = LayerMask.NameToLayer("UI");
		screen.AddComponent<UIPanel>();
		Screen = screen.transform;

		Add(root, typeof(GameControy));
		GameObject map = Child(root, "BattleMap");
		Add(map, typeof(BattleMap));
		GameObject hero = Child(map, "Hero");
		hero.tag = "Hero";
		Add(hero, typeof(HeroScript));
		hero.AddComponent<BoxCollider>().size = new Vector3(60, 60, 1);
		GameObject mask = Child(map, "Mask");
		Add(mask, typeof(Mask));
		foreach (Type t in uiScripts)
			Add(Child(screen, t.Name), t);
		// StoryScript shares TaskScript's object.
		Add(instances[typeof(TaskScript)].gameObject, typeof(StoryScript));
		GameObject quickBuy = instances[typeof(QuickBuyScript)].gameObject;
		Fill(quickBuy.AddComponent<QuickBuyValueScript>());
		quickBuy.AddComponent<TweenPosition>();

		// Every scene script exists before any is filled, so a field typed as another scene script
		// gets that instance instead of a new component.
		foreach (Component c in instances.Values.ToList())
			Fill(c);
		// These steps run after Fill because they use the objects Fill put into the fields.
		Combat();
		Village();
		// the power panel sits in the sign-in/challenge screen
		instances[typeof(PowerPanel)].transform.parent = ((SignScript)instances[typeof(SignScript)]).UIsign.transform;
		// the game over panel's tap area
		((GameOver)instances[typeof(GameOver)]).levelModel.AddComponent<BoxCollider>();
		Growth();
		BuildPrefabs();
		Arena();
		Engine.EndLoad();
	}

	// the fight's scene facts: prop buttons named "1".."3", the quick-use icon, the heart panel that holds the
	// resurge button, the guide picture, the blood bar's blinking child; the game over panel and boss bar start hidden
	static void Combat()
	{
		UIEvent ui = (UIEvent)instances[typeof(UIEvent)];
		// OnClickProps tells the three slots apart by these names.
		ui.props1.name = "1";
		ui.props2.name = "2";
		ui.props3.name = "3";
		// ShowUseTipsPanel reads the icon sprite at child index 0.
		Child(ui.UseTipsPanel, "Icon").AddComponent<UISprite>();
		ui.UseTipsPanel.SetActive(false);
		// resurgeButton sits under HeroHeart (see places). OnCLickResurgeButton hides
		// resurgeButton.parent, which this panel provides.
		instances[typeof(HeroHeart)].gameObject.AddComponent<UIPanel>();
		((GuideScript)instances[typeof(GuideScript)]).UIGuide.GetComponent<GuideValueScript>().MainGuide.AddComponent<UITexture>();
		GameObject blood = ((BattleMap)instances[typeof(BattleMap)]).heroBlood.gameObject;
		Child(blood, "Back");
		Child(blood, "Warn").AddComponent<UISprite>();
		instances[typeof(GameOver)].gameObject.SetActive(false);
		instances[typeof(BossBlood)].gameObject.SetActive(false);
	}

	// the village on the surface row 7 (x follows the hero's start): NPCs tagged "npc" with a collider, their name
	// label and red dot at the child indexes TaskScript reads, the finger beside them, the talk button's tween
	static void Village()
	{
		UIEvent ui = (UIEvent)instances[typeof(UIEvent)];
		// cunZhang's parent is NPCContainer, and its parent is villageObject, which is the object
		// moved here.
		ui.cunZhang.transform.parent.parent.localPosition = BattleMap.SetPosition(0, 7);
		var npcs = new (GameObject npc, int x, bool body)[] {
			(ui.Transfer, -6, false), (ui.EndLess, -4, true), (ui.cunZhang, -2, false),
			(ui.businessman, 2, true), (ui.Upgrade, 4, true), (ui.girl, 6, true),
		};
		foreach (var n in npcs)
		{
			n.npc.tag = "npc";
			// Columns count from the village's own position, so x = 0 is the village centre.
			n.npc.transform.localPosition = BattleMap.SetPosition(n.x, 0);
			n.npc.AddComponent<BoxCollider>().size = new Vector3(76, 76, 1);
			// With a Body, Name is child 1 and Hint is child 2. Without one they are 0 and 1.
			if (n.body) Child(n.npc, "Body").AddComponent<UISprite>();
			Child(n.npc, "Name").AddComponent<UILabel>();
			Child(n.npc, "Hint").SetActive(false);
		}
		ui.Finger.SetActive(false);
		ui.TalkButton.gameObject.AddComponent<TweenScale>().enabled = false;
	}

	// the blacksmith's upgrade button carries its caption label as a child
	static void Growth()
	{
		GrowValueScript grow = ((GrowScript)instances[typeof(GrowScript)]).UIGrow.GetComponent<GrowValueScript>();
		Child(grow.Upgrad.gameObject, "Label").AddComponent<UILabel>();
	}

	// the arena: camp blood bars (a sprite, its "blood/max" label first), the hero's arena blood slider, and the
	// prefabs of bases (tag "HomeTown") and AI heroes (tag "MonsterEnemy", AiEffectScript's objects), each with its
	// blood bar child tagged "EnemyBlood" (a slider, its coloured sprite at index 1, the base blood label)
	static void Arena()
	{
		GameControy gc = (GameControy)instances[typeof(GameControy)];
		foreach (GameObject camp in new[] { gc.CampBlood1, gc.CampBlood3, gc.CampBlood4, gc.CampBlood5 })
		{
			camp.AddComponent<UISprite>();
			Child(camp, "Label").AddComponent<UILabel>();
		}
		((HeroScript)instances[typeof(HeroScript)]).JJCBlood.AddComponent<UISlider>();
		// Loaded prefabs are edited in place, so every later load of this path gets the tag and
		// bar.
		GameObject home = (GameObject)Resources.Load("Effector/Prefab/HomeTown");
		home.tag = "HomeTown";
		BloodBar(home);
		GameObject enemy = (GameObject)Resources.Load("Effector/Prefab/EnemyAI");
		enemy.tag = "MonsterEnemy";
		Widget(enemy, typeof(AiEffectScript));
		GameObject bar = BloodBar(enemy);
		EnemyBloodScript blood = bar.AddComponent<EnemyBloodScript>();
		blood.enemySlider = bar.GetComponent<UISlider>();
		// BloodBar adds Back, Fore and Base in that order, so Base is child 2.
		blood.baseBlood = bar.transform.GetChild(2).GetComponent<UILabel>();
	}

	static GameObject BloodBar(GameObject monster)
	{
		GameObject bar = Child(monster, "Blood");
		bar.tag = "EnemyBlood";
		bar.AddComponent<UISlider>();
		Child(bar, "Back").AddComponent<UISprite>();
		Child(bar, "Fore").AddComponent<UISprite>();
		Child(bar, "Base").AddComponent<UILabel>();
		return bar;
	}

	static void Add(GameObject go, Type t)
	{
		// A second Add of the same type replaces the earlier instance.
		instances[t] = go.AddComponent(t);
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		// A null parent makes a root object, used for prefabs. It keeps the default layer,
		// position and scale.
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	static GameObject At(string path, GameObject own)
	{
		// A field with no entry in places is made under the script's own object.
		if (path == null) return own;
		GameObject at = path.StartsWith("world") ? World.gameObject : Screen.gameObject;
		// Missing steps are created, so a path names objects to make. For example,
		// "UI2/JJCBloodContent" gives Screen/UI2/JJCBloodContent.
		foreach (string part in path.Split('/').Where(p => p != "" && p != "world"))
		{
			Transform next = at.transform.Find(part);
			at = next != null ? next.gameObject : Child(at, part);
		}
		return at;
	}

	/// <summary>
	/// These are Unity's serialization rules, plus HideInInspector, which is left empty here.
	/// </summary>
	static bool Serialized(FieldInfo f) =>
		!f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(HideInInspector), false) && !f.IsDefined(typeof(NonSerializedAttribute), false) &&
		(f.IsPublic || f.IsDefined(typeof(SerializeField), false));

	// sets the component's empty serialized fields as the editor would have
	static void Fill(Component c)
	{
		// Base classes are walked too, but never into Unity's or NGUI's assemblies. Keys use the
		// declaring class, so inherited fields are keyed by the base class.
		for (Type t = c.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly && t.Assembly != typeof(UIWidget).Assembly; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				if (!Serialized(f)) continue;
				Type ft = f.FieldType;
				string key = t.Name + "." + f.Name;
				// A component array gets 5 items, each on its own child of a holder named after
				// the field. For example, field "items" gives items/items0 to items/items4.
				if (ft.IsSZArray && typeof(Component).IsAssignableFrom(ft.GetElementType()))
				{
					if (f.GetValue(c) != null) continue;
					Array items = Array.CreateInstance(ft.GetElementType(), 5);
					GameObject holder = Child(c.gameObject, f.Name);
					for (int i = 0; i < items.Length; i++)
						items.SetValue(Widget(Child(holder, f.Name + i), ft.GetElementType()), i);
					f.SetValue(c, items);
					continue;
				}
				if (ft == typeof(AudioClip) && f.GetValue(c) == null)
					f.SetValue(c, new AudioClip(f.Name));   // the sound the editor assigned, named after the field
				if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) continue;
				// A field that already holds an object is kept.
				if (f.GetValue(c) as UnityEngine.Object) continue;
				object value;
				// Precedence: scene instance, then item prefab, then an empty "Prefab" GameObject,
				// then a game script on the own object, then a placed object.
				if (instances.TryGetValue(ft, out Component instance))
					value = instance;
				else if (itemPrefabs.TryGetValue(key, out Type item))
					value = ItemPrefab(f.Name, item);
				else if (ft == typeof(GameObject) && f.Name.Contains("Prefab"))
					value = null;   // left empty: the script loads it from Resources
				else if (typeof(MonoBehaviour).IsAssignableFrom(ft) && !ft.Assembly.Equals(typeof(UIWidget).Assembly) || f.Name == "animator" || f.Name == "spriteRender")
					value = Widget(c.gameObject, ft);
				else
				{
					places.TryGetValue(key, out string place);
					// "=" is the screen panel itself. "" is directly under the screen panel.
					GameObject parent = At(place == "=" ? "" : place, c.gameObject);
					// The child is found by field name, so fields of the same name and place share
					// one object.
					Transform existing = place == "=" ? parent.transform : parent.transform.Find(f.Name);
					GameObject go = existing != null ? existing.gameObject : Child(parent, f.Name);
					if (positions.TryGetValue(key, out Vector3 p)) go.transform.localPosition = p;
					if (panels.TryGetValue(key, out Type panel)) Fill(go.AddComponent(panel));
					// The object is deactivated only after its panel script is added and filled.
					if (hidden.Contains(key)) go.SetActive(false);
					value = ft == typeof(GameObject) ? go : Widget(go, ft);
				}
				f.SetValue(c, value);
			}
		}
	}

	// the component of that type on go (added and filled if new); buttons get their collider
	static Component Widget(GameObject go, Type t)
	{
		// An existing component is reused, so same-typed fields on one object share it.
		Component c = go.GetComponent(t);
		if (c != null) return c;
		c = go.AddComponent(t);
		// Tappable and UpdatePropsUI read a button's BoxCollider.
		if (c is UIButton)
		{
			go.AddComponent<BoxCollider>();
			go.AddComponent<UISprite>();
		}
		// Only the game's and the host's scripts are filled. Library widgets stay blank.
		if (t.Assembly == typeof(Scene).Assembly || t.Assembly == typeof(HeroScript).Assembly) Fill(c);
		return c;
	}

	static GameObject ItemPrefab(string name, Type item)
	{
		GameObject go = Child(null, name);
		go.AddComponent<BoxCollider>();
		Widget(go, item);
		Engine.MarkPrefab(go);
		return go;
	}

	// prefabs that the game loads by path
	static void BuildPrefabs()
	{
		GameObject cell = Prefab("MapItem", typeof(MapItemBox));
		cell.GetComponent<BoxCollider>().size = new Vector3(84, 84, 1);
		GameObject tips = Prefab("ShowTips");
		Child(tips, "Label").AddComponent<UILabel>();
		Prefab("MapGoods", typeof(UISprite)).GetComponent<BoxCollider>().size = new Vector3(60, 60, 1);
		Prefab("Effector/Prefab/Finger", typeof(SpriteRenderer));
		foreach (string name in new[] { "Bomb1", "Bomb2", "Bomb3", "FBomb1", "FBomb2", "FBomb3", "rocket", "TNTPrefab", "Shoot", "Bullet",
			"cunzhang", "eBaPrefab", "Lightning", "FlushPre", "ShapeEffector", "FireEffector", "HeroPrfeab" })
			Prefab("Effector/Prefab/" + name, typeof(Animator), typeof(SpriteRenderer));
		// monsters: the prefab names of the Monster table, a body child with the sprite and animator
		string[] rows = System.IO.File.ReadAllLines(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources/LevelData/Monster.txt"));
		// The header row and rows under 2 characters are skipped. The prefab name is the 8th tab
		// column, and a repeated name is built once.
		foreach (string prefabName in rows.Skip(1).Where(r => r.Length >= 2).Select(r => r.Split('\t')[7]).Distinct())
		{
			GameObject monster = Prefab("Effector/Prefab/" + prefabName);
			GameObject body = Child(monster, "Body");
			body.AddComponent<SpriteRenderer>();
			body.AddComponent<Animator>();
		}
	}

	static GameObject Prefab(string path, params Type[] components)
	{
		// The object takes the last path segment, so "Effector/Prefab/Finger" is named "Finger".
		// It is registered under the full path.
		GameObject go = Child(null, path.Substring(path.LastIndexOf('/') + 1));
		go.AddComponent<BoxCollider>();
		foreach (Type t in components) Widget(go, t);
		Engine.RegisterPrefab(path, go);
		return go;
	}
}
