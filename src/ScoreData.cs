/// <summary>
/// Each player's score in the match now played.
/// </summary>
public class ScoreData
{
	private static ScoreData mInstance = new ScoreData();

	private int[] mScores = new int[2];

	public static ScoreData Instance
	{
		get { return mInstance; }
	}

	public int GetScore(PlayerType player)
	{
		return mScores[(int)player];
	}

	public void AddScore(PlayerType player, int score)
	{
		mScores[(int)player] += score;
	}

	public void Reset()
	{
		mScores[0] = 0;
		mScores[1] = 0;
	}
}
