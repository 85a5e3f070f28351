/*
 * Shared enums and small structs. Several enum names are aliases with the same value: levelMode,
 * Level and StoryMode equal MeanMode (0), and waiting equals common.
 */
using System.Collections.Generic;
using UnityEngine;

public enum GameType {
	MeanMode,
	levelMode = MeanMode,
	Level = MeanMode,
	StoryMode = MeanMode,
	/// <summary>
	/// Members without an initializer count on from the previous member, so EndlessMode is 1 and
	/// the later modes are 2 to 6.
	/// </summary>
	EndlessMode,
	DedaronMode,
	CaveMode,
	JJCMode,
	JJCGuidMode,
	JJCAmuseMode
}

public enum GameSate {
	common,
	waiting = common,
	victory,
	defeat
}

public enum MoveType {
	fllowHero,
	fllowNpc,
	fllowPos,
	eatProps,
	walkAround
}

public enum AIStatus {
	idle,
	thinking,
	moving,
	die
}

public enum PropType {
	FunctionProp = 14
}

public enum TROPHY_TYPE {
	TROPHY_ROLE_ALLUP = 8
}

public struct MonsterList {
	public List<GameObject> monsterList;
}

public struct XX {
	public int x1;
	public int x2;
}

public struct YY {
	public int y1;
	public int y2;
}
