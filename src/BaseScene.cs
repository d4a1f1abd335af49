/*
 * Keeps the background music volume in step with the saved BGM option and with whether sound may
 * play, then turns touch or left-mouse input into touch-phase calls on GUISprite objects. Start
 * runs Load and then Initialize, and each Update calls SelfUpdate, which reapplies the volume when
 * needed and then calls CheckTouch. A press raycasts against the GUI01 layer, calls TouchBegan on
 * the nearest hit sprite and, if that sprite is active, keeps it in a list. Later move,
 * stationary, end and cancel events go to every sprite in that list, and an end or cancel empties
 * it. Subclasses override the virtual hooks; an override of Initialize or SelfUpdate that skips
 * the base loses touch enabling or input handling.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseScene : MonoBehaviour {
	public Camera targetCamera;
	/// <summary>
	/// Screen-space distance the held mouse must move between two frames to count as a drag; it is
	/// compared squared, so 1.0 means any move longer than one pixel.
	/// </summary>
	public float mouseDeadZone = 1.0f;

	/// <summary>
	///  レイキャストの結果が返ってくる変数
	/// </summary>
	private RaycastHit mRaycastHit;

	/// <summary>
	/// タッチを有効にするかどうか
	/// </summary>
	protected bool mIsActiveTouch;

	/// <summary>
	/// 各種デリゲート
	/// </summary>
	protected SceneUpdate mUpdateMethods;

	/// <summary>
	/// クリック時のマウス位置
	/// </summary>
	private Vector3 mLastMousePosition;

	/// <summary>
	/// マウスのどれだけ動いたか
	/// </summary>
	private Vector3 mMousePositionDiff = new Vector3();

	/// <summary>
	/// アクティブになっているスプライトを保持するリスト
	/// </summary>
	private List<GUISprite> mActiveSpriteList;

	/// <summary>
	/// GetCanPlaySound result from the previous SelfUpdate; a change between frames forces the
	/// volume to be reapplied.
	/// </summary>
	private bool mPrevCanSound;
	
	/// <summary>
	/// アクティブ状態取得・設定
	/// </summary>
	public bool IsActiveTouch
	{
		get {
			return mIsActiveTouch;
		}
		set {
			mIsActiveTouch = value;
		}
	}
	
	/// <summary>
	/// 処理の始め
	/// </summary>
	private void Start()
	{
		// The list must exist before the first Update, because input handling iterates it.
		mActiveSpriteList = new List<GUISprite>();
		
		// Load runs first, so the volume is set before Initialize snapshots mPrevCanSound.
		Load();
		Initialize();
	}

	private void Update()
	{
		SelfUpdate();
	}
	
	public virtual void Load(){
		// Music is muted with volume 0 rather than stopped; 0.3 is used only when the option is on
		// and sound is allowed.
		if(SaveData.Instance.Option.useBgm&&JalsatoController.GetCanPlaySound()){
			audio.volume = 0.3f;
		}else{
			audio.volume = 0f;
		}
	}

	public virtual void Unload(){
	}
	
	public virtual void Terminate() {
	}

	public virtual void Initialize() {
		// A subclass override that does not call base leaves mIsActiveTouch at its default false,
		// so no input is handled.
		mIsActiveTouch = true;

		mPrevCanSound = JalsatoController.GetCanPlaySound();
	}
	
	public virtual void SelfUpdate() {
		bool canPlaySound = JalsatoController.GetCanPlaySound();

		// Forces the flag on when sound availability changed since the last frame, and otherwise
		// keeps its value, which other screens such as the options panel also set. Example:
		// previous true, now false gives a flag of true and a volume of 0.
		GameData.bBGM_SW = (canPlaySound != mPrevCanSound)?true:GameData.bBGM_SW;

		if(GameData.bBGM_SW){
			if(SaveData.Instance.Option.useBgm&&canPlaySound){
				audio.volume = 0.3f;
			}else{
				audio.volume = 0f;
			}

			// Clearing the flag means the volume is written only when something changed, not every
			// frame.
			GameData.bBGM_SW = false;
		}

		mPrevCanSound = canPlaySound;

		CheckTouch();
	}

	/// <summary>
	/// タッチしているか
	/// </summary>
	private void CheckTouch() 
	{
		// Without a camera, or while touch is disabled, input is ignored entirely and the active
		// list is left as it is.
		if(targetCamera != null && mIsActiveTouch)
		{
			// Android and iPhone read touches; every other platform, including the editor, reads
			// the mouse.
			switch( Application.platform ) {
			case RuntimePlatform.Android:
			case RuntimePlatform.IPhonePlayer:
				TouchCheckTouch();
				break;
			default:
				TouchCheckMouse();
				break;
			}
		}
	}
	
	/// <summary>
	/// タッチしているか確認
	/// </summary>
	private void TouchCheckTouch() {
		if(Input.touchCount > 0){
			// Only the first touch is used; any extra fingers are ignored.
			Touch touch = Input.touches[0];

			if(touch.phase == TouchPhase.Began)
			{
				// タッチの開始を検知したら
				Ray ray = targetCamera.ScreenPointToRay( touch.position );

				// レイが当たったスプライトが最前にある他のスプライトであれば
				GUISprite getSprite = GetHitSprite(ray);
				// A sprite that is hit but not touchable gets no TouchBegan and is not tracked.
				if(getSprite != null && getSprite.isTouch){
					// タッチ開始メソッドを呼ぶ
					getSprite.TouchBegan(touch.position);

					// アクティブならリストに加える
					if(getSprite.IsActive){
						AddActiveSprite(getSprite);
					}
				}
			}

			// Began has no case here, so the frame a touch starts sends no moved or stationary
			// message.
			switch(touch.phase){
			case TouchPhase.Moved:
				// タッチ中の場合
				SendMovedMessage(touch.position);
				break;
			case TouchPhase.Stationary:
				// タッチしたまま動いていない場合
				SendStationaryMessage(touch.position);
				break;
			case TouchPhase.Ended:
				// 離した場合
				SendEndedMessage(touch.position);
				break;
			case TouchPhase.Canceled:
				// システム側から何か制御を受ける場合
				SendCanceledMessage(touch.position);
				break;
			}
		}
	}
	
	/// <summary>
	/// マウスクリックしているか確認
	/// </summary>
	private void TouchCheckMouse(){
		// マウスの左ボタンが押されたら
		if (Input.GetMouseButtonDown(0)) {
			// 画面上のスクリーン座標からレイを作成
			Ray ray = targetCamera.ScreenPointToRay(Input.mousePosition);

			// レイが当たったスプライトが最前にある他のスプライトであれば
			GUISprite getSprite = GetHitSprite(ray);
			if(getSprite != null && getSprite.isTouch){
				// タッチ開始メソッドを呼ぶ
				getSprite.TouchBegan(Input.mousePosition);
				
				// アクティブならリストに加える
				if(getSprite.IsActive){
					AddActiveSprite(getSprite);
				}
			}
			
			// クリックした位置を取っとく
			mLastMousePosition = Input.mousePosition;
		} else if (Input.GetMouseButton(0)) {
			// The difference is taken from the previous frame's position, not from the press
			// point, because mLastMousePosition is updated every frame below.
			mMousePositionDiff = mLastMousePosition - Input.mousePosition;

			// マウスがデッドゾーンより多きく動いていたらドラッグと判定
			if (mMousePositionDiff.sqrMagnitude > mouseDeadZone * mouseDeadZone) {
				SendMovedMessage(Input.mousePosition);
			// そうでなければクリックと判定する
			} else {
				SendStationaryMessage(Input.mousePosition);
			}

			mLastMousePosition = Input.mousePosition;
		// マウスクリックが離されたら
		} else if (Input.GetMouseButtonUp(0)) {
			// The mouse path never produces a cancel; release always ends the gesture.
			SendEndedMessage(Input.mousePosition);
		}
	}

	/// <summary>
	/// 呼ぶべきクラスを取得
	/// </summary>
	/// <param name="ray">レイキャストの情報</param>
	/// <returns>呼ばれるGUIクラス</returns>
	private GUISprite GetHitSprite(Ray ray)
	{
		GUISprite sprite = null;
		// Only colliders on the layer named GUI01 can be hit.
		int layerMask = 1 << LayerMask.NameToLayer("GUI01");
		// ターゲットのカメラの最遠地点を使用してレイキャスト
		if(Physics.Raycast(ray, out mRaycastHit, targetCamera.farClipPlane, layerMask)){
			sprite = mRaycastHit.collider.gameObject.GetComponent<GUISprite>();
		}
		
		return sprite;
	}

	/// <summary>
	/// アクティブになっているスプライトをリストに加える
	/// </summary>
	/// <param name="newSprite">加えたいスプライト</param>
	private void AddActiveSprite(GUISprite newSprite)
	{
		// Skipping a sprite already in the list keeps it from receiving each later message twice.
		foreach(GUISprite sprite in mActiveSpriteList){
			if(sprite == newSprite){
				return;
			}
		}
		
		mActiveSpriteList.Add(newSprite);
	}

	private void SendMovedMessage(Vector3 touchPos)
	{
		foreach(GUISprite sprite in mActiveSpriteList){
			// A sprite is skipped if it became untouchable or hidden after the press, but it stays
			// in the list until the gesture ends.
			if(sprite.IsTouch && sprite.IsDraw){
				sprite.TouchMoved(touchPos);
			}
		}
	}

	private void SendStationaryMessage(Vector3 touchPos)
	{
		foreach(GUISprite sprite in mActiveSpriteList){
			if(sprite.IsTouch && sprite.IsDraw){
				sprite.TouchStationary(touchPos);
			}
		}
	}

	private void SendEndedMessage(Vector3 touchPos)
	{
		foreach(GUISprite sprite in mActiveSpriteList){
			if(sprite.IsTouch && sprite.IsDraw){
				sprite.TouchEnded(touchPos);
			}
		}
		// Clearing after dispatch ends the gesture, so the next press starts with an empty list.
		mActiveSpriteList.Clear();
	}
	
	private void SendCanceledMessage(Vector3 touchPos)
	{
		foreach(GUISprite sprite in mActiveSpriteList){
			if(sprite.IsTouch && sprite.IsDraw){
				sprite.TouchCanceled(touchPos);
			}
		}
		mActiveSpriteList.Clear();
	}
}
