/*
 * Shows an integer with digit sprites: table entries beyond the number's length are hidden, and
 * each remaining one selects digit n by shifting its UV n frame widths to the right.
 */
using UnityEngine;

public class ScoreSprite : GUISprite {

	public void SetScore(int score){
		string score_string = score.ToString();
		short loop_int = 0;

		short asc_int = 0;
		foreach(GUISprite s in mSpriteTable.Values){
			if((loop_int + score_string.Length) >= mSpriteTable.Values.Count){
				int num = score_string[asc_int++] - '0';
				s.ChangeUV(s.pixelX + s.pixelWidth * num, s.pixelY, s.pixelWidth, s.pixelHeight);
				s.IsDraw = true;
				s.isRestore = true;
			}else{
				s.IsDraw = false;
				s.isRestore = false;
				loop_int ++;
			}
		}	
	}
}
