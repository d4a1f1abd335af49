/*
 * Shows a records screen with two pages, where the page index is used both as the GameMode value
 * and as the index into SaveData.Records. Each page shows play count, high score, per-enemy win
 * and loss counts and unlock labels, and it selects the page indicator and title by UV column.
 * Open starts at page 0, the arrows wrap between the two pages, and Close hides every score sprite
 * and the board.
 */
using UnityEngine;
using System;

public class RecordSurface : GUISprite {
	/// <summary>
	/// Two pages, so only Records[0] and Records[1] are read.
	/// </summary>
	private const short MaxPage = 2;

	private short mNowPage;

	public void Open()
	{
		mNowPage = 0;
		OpenPage(mNowPage);
	
		IsDraw = true;
		SetIsDraw(true);

		JalsatoController.trackPageview("/BILLIARDS_SC_RECORDS");
	}

	public void Close()
	{
		GUISprite board = GetSprite("BaseBoard");

		GUISprite playCount = board.GetSprite("PlayCount");
		GUISprite hight = board.GetSprite("HighScore");
		GUISprite winCount = board.GetSprite("WinCount");
		GUISprite lose = board.GetSprite("LoseCount");

		playCount.IsDraw = false;
		hight.IsDraw = false;
		lose.IsDraw = false;
		winCount.IsDraw = false;

		// The children are named Enemy0 to Enemy(MaxEnemy - 1), and the loop bound must match
		// those names or the lookup or cast fails.
		for(int i=0;i<NpcData.MaxEnemy;i++){
			ScoreSprite scoreSprite = (ScoreSprite)winCount.GetSprite("Enemy" + i);
			scoreSprite.IsDraw = false;
		}

		for(int i=0;i<NpcData.MaxEnemy;i++){
			ScoreSprite scoreSprite = (ScoreSprite)lose.GetSprite("Enemy" + i);
			scoreSprite.IsDraw = false;
		}

		IsDraw = false;
		// isRestore is cleared before SetIsDraw(false) is called.
		isRestore = false;
		SetIsDraw(false);
	}
	
	private void OpenPage(short page)
	{
		// The page number is cast to GameMode, so page 0 and page 1 must match the mode order.
		SetupUnlockChara((GameMode)page);

		RecordData data = SaveData.Instance.Records[page];
		GUISprite board = GetSprite("BaseBoard");

		ScoreSprite playCount = (ScoreSprite)board.GetSprite("PlayCount");
		ScoreSprite hight = (ScoreSprite)board.GetSprite("HighScore");

		playCount.IsDraw = true;
		hight.IsDraw = true;

		playCount.SetScore(data.playCount);
		hight.SetScore(data.highScore);

		GUISprite win = board.GetSprite("WinCount");
		win.IsDraw = true;
		
		for(int i=0;i<NpcData.MaxEnemy;i++){
			ScoreSprite scoreSprite = (ScoreSprite)win.GetSprite("Enemy" + i);
			scoreSprite.IsDraw = true;
			// winCounts and loseCounts need at least NpcData.MaxEnemy entries.
			scoreSprite.SetScore(data.winCounts[i]);
		}
		
		GUISprite lose = board.GetSprite("LoseCount");
		lose.IsDraw = true;
		
		for(int i=0;i<NpcData.MaxEnemy;i++){
			ScoreSprite scoreSprite = (ScoreSprite)lose.GetSprite("Enemy" + i);
			scoreSprite.IsDraw = true;
			scoreSprite.SetScore(data.loseCounts[i]);
		}

		GUISprite pageIndex = board.GetSprite("PageIndex");
		// The page selects the UV column: page 1 shifts the indicator one width to the right.
		pageIndex.ChangeUV(pageIndex.pixelX + pageIndex.pixelWidth*page,pageIndex.pixelY,
		                   pageIndex.pixelWidth,pageIndex.pixelHeight);

		GUISprite recordTitle = board.GetSprite("RecordTitle");
		recordTitle.ChangeUV(recordTitle.pixelX + recordTitle.pixelWidth*page,
		                     recordTitle.pixelY,
		                     recordTitle.pixelWidth,recordTitle.pixelHeight);

		SetIsDraw(true);
	}

	public override void Action(GUISprite sender)
	{
		switch(sender.name){
		case "LeftArrow":
			PrevPage();
			break;
		case "RightArrow":
			NextPage();
			break;
		default:
			break;
		}
	}

	private void NextPage()
	{
		mNowPage++;
		// Example: page 1 goes to 2, which reaches MaxPage, so it wraps to 0.
		mNowPage = (mNowPage >= MaxPage) ? (short)0 : mNowPage;
		OpenPage(mNowPage);
	}

	private void PrevPage()
	{
		mNowPage--;
		// Going back from page 0 gives -1, which wraps to MaxPage - 1, that is page 1.
		mNowPage = (mNowPage < 0) ? (short)(MaxPage-1) : mNowPage;
		OpenPage(mNowPage);
	}

	private void SetupUnlockChara(GameMode mode)
	{
		SaveData save = SaveData.Instance;
		GUISprite board = GetSprite("BaseBoard");

		// Three unlockable enemies are checked, LockedEnemy values 0 to 2. An unlocked enemy uses
		// column i + 1 and a locked one uses column 0; for example, unlocked index 2 uses column
		// 3.
		for(int i=0;i<3;i++){
			if(save.GetIsUnlockedEnemy(mode,(LockedEnemy)i)){
				GUISprite sprite = board.GetSprite("UnlockName" + i);
				sprite.ChangeUV(sprite.pixelX + sprite.pixelWidth*(i+1),sprite.pixelY,
				                sprite.pixelWidth,sprite.pixelHeight);
			}else{
				GUISprite sprite = board.GetSprite("UnlockName" + i);
				sprite.ChangeUV(sprite.pixelX,sprite.pixelY,
				                sprite.pixelWidth,sprite.pixelHeight);
			}
		}
	}
}
