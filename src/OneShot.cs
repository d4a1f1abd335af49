/*
 * Plays one sound effect and then destroys its own game object, taking the effect number from the
 * object's x position. Start destroys the object at once if the shared counters in GameData are at
 * their limits, effects are turned off in the options, the number is outside 1 to 16, or the
 * controller refuses sound. Otherwise it raises the counters, and PlaySound lowers them once the
 * clip's length has passed.
 */
using UnityEngine;
using System.Collections;

public class OneShot : MonoBehaviour {

	private const short _sSE_NUM = 8;										// 音の最大数
	private const short _sBreakShot_NUM = 1;								// ブレイクショットの最大数

	private const int _iBreakShotNO = 10;									// ブレイクショットの音声No記録

	public int		iSeNo;													// 音声No
	public AudioClip Source;					// 再生する音声

	private AudioClip mySound;					// 音

	void Start () {
		string sSoundFile = "";	// 音声ファイル名

		// 音声番号を設定
		iSeNo = (int)transform.position.x;

		// 再生するかどうか(true:再生しない、false:再生する)
		bool nowEffectStop = false;
		// Numbers 10, 11 and 12 are held back once sHitNumSE reaches 1, but only number 10 raises
		// or lowers that counter.
		switch(iSeNo){
		case _iBreakShotNO:
		case 11:
		case 12:
			if(GameData.Instance.sHitNumSE >= _sBreakShot_NUM){
				nowEffectStop = true;
				Debug.Log("===== No Hit SE No: " + iSeNo);
			}
			break;
		default:
			break;
		}

		// SEを鳴らさない場合はオブジェクト破棄
		if(nowEffectStop											||	// ブレイクショット時再生しない場合
			GameData.Instance.sPlayNumSE >= _sSE_NUM		||		// SEを再生しすぎており、再生しない場合
			SaveData.Instance.Option.useSe == false				||		// オプション設定で鳴らさない場合
			iSeNo < 1 || iSeNo > 16 ||		// 範囲外なら再生しない
			!JalsatoController.GetCanPlaySound()					// GREE的に再生しない場合
		){
			Object.Destroy(gameObject);
		}else{

			// 再生数をインクリメント
			GameData.Instance.sPlayNumSE += 1;

			if(iSeNo == _iBreakShotNO){
				GameData.Instance.sHitNumSE += 1;
			}
				
			// 再生する音声ファイル名を選択
			sSoundFile = string.Format("SE/se_{0,0:D2}", iSeNo);
		
			// The D2 format pads the number to two digits, so number 7 loads SE/se_07 from
			// Resources.
			mySound = Resources.Load(sSoundFile, typeof(AudioClip)) as AudioClip;

			// 音を再生
			StartCoroutine(PlaySound());

		}
	}

	IEnumerator PlaySound(){
		//２D SEを再生する。
		audio.PlayOneShot(mySound);

		//音の再生が終わるまで時間を待つ
		yield return new WaitForSeconds(mySound.length);

		// 再生数をデクリメント
		GameData.Instance.sPlayNumSE -= 1;

		if(iSeNo == _iBreakShotNO){
			GameData.Instance.sHitNumSE -= 1;
		}
		// 再生終了後はオブジェクト破棄
		Object.Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {}
}
