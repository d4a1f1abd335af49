// Small types the scripts share: scene and download state, players, phases, guides, results,
// process ids, sound numbers, game modes and the locked opponents.

// Indexed into GameData.SceneChange's path array, so the order must match it.
public enum SceneType
{
	Title,
	Nineball,
	Eightball,
	First,
}

public enum DownloadState
{
	None,
	NotDownload,
	Downloading,
	Load,
	End,
}

// "Avatar" + (int)PlayerType names the avatar sprite.
public enum PlayerType
{
	Player = 0,
	Enemy = 1,
}

public enum GamePhase
{
	Banking,
	BankingEnd,
	Game,
	End,
}

public enum GuideType
{
	Banking,
	PutHead,
}

// Spoken from the player's side.
public enum ResultType
{
	None,
	NormalWin,
	NormalLose,
	FoulWin,
	FoulLose,
	DropWinEight,
	DropLoseEight,
}

// Process types, apart from the numbers the processes already use (0 to 5 and 13).
public enum ProcessId
{
	PUT_EB = 6,
	SHOT_BALL = 7,
	WIN_LOSE = 8,
	REC_PREVIEW = 9,
}

// Sound numbers, apart from those the scripts play directly (1, 4, 7, 8, 10 to 14).
public enum SE
{
	EB = 2,
	WIN = 15,
	LOSE = 16,
}

// The page of RecordSurface and the index of SaveData.Records.
public enum GameMode
{
	Nineball = 0,
	Eightball = 1,
}

// Opponents 6, 7 and 8, locked until the one before them is beaten.
public enum LockedEnemy
{
	Enemy6,
	Enemy7,
	Enemy8,
}

public delegate void SceneUpdate();
