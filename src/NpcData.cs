/// <summary>
/// The opponent of the match: the nine opponents are 0 to 8, and 6, 7 and 8 are locked at first.
/// </summary>
public class NpcData
{
	public const int MaxEnemy = 9;
	public const int FirstLockedEnemy = 6;

	public static int EnemyID = 0;

	/// <summary>
	/// A locked opponent can be unlocked once the mode now played records a win against the one
	/// before it.
	/// </summary>
	public static bool CheckCanUnlock(LockedEnemy enemy)
	{
		RecordData record = SaveData.Instance.Records[GameData.isNineball ? (int)GameMode.Nineball : (int)GameMode.Eightball];
		return record.winCounts[FirstLockedEnemy - 1 + (int)enemy] > 0;
	}
}
