/*
 * Hierarchical UI node: each instance wraps one Sprite from a SpriteManager and keeps its child
 * GUISprites both in a doubly linked list and in a name-keyed table. Root sprites call Initialize
 * from Start; on Android it scales position and size by the screen ratio, creates the sprite
 * unless loading is deferred, then recursively initializes and links every child transform. Draw
 * state flows downward through SetIsDraw, which hides the mesh and collapses the collider. IsDraw
 * and IsTouch keep earlier values for the Restore methods, and Action fires the event data,
 * optionally passing it on to the parent.
 */
using UnityEngine;
using System.Collections;
using System;

public class GUISprite : MonoBehaviour {
	public BaseEventData eventData;
	public BaseScene parentScene;
	public SpriteManager parentManager;

	public string spriteName;
	public int pixelX, pixelY, pixelWidth, pixelHeight;
	public float width, height;
	public int drawLayer;
	public bool isRoot;
	public bool isBillboard;
	public bool isTouch;
	public bool useParentAction;
	public bool dynamicLoad;

	public bool havePositionParent;

	protected Sprite mSprite;
	protected GUISprite mParentSprite;
	protected bool mIsActive;
	protected Hashtable mSpriteTable;

    private GUISprite mNextSprite;
    private GUISprite mPrevSprite;
    private GUISprite mChildrenHead;
    private GUISprite mChildrenTail;
    private int mEntryCount;
	private int mDrawCount;
	private int mTouchCount;
	private int mFlag = 0;
	private bool mPrevIsDraw;
	private bool mPrevIsTouch;

	/// <summary>
	/// Static, so every instance shares the ratios computed by the most recent Initialize call.
	/// </summary>
	private static float mScreenRate;
	private static Vector3 mScreenRateV3;

	public static float ScreenRate {
		get { return mScreenRate; }
	}

	public static Vector3 ScreenRateV3 {
		get { return mScreenRateV3; }
	}

	public bool isDraw = true;
	public bool isRestore = true;
	public bool saveAspect = true;

	public GUISprite ParentSprite {
		get { return mParentSprite; }
		set { mParentSprite = value; }
	}

	public GUISprite NextSprite {
		get { return mNextSprite; }
		set { mNextSprite = value; }
	}

	public GUISprite PrevSprite {
		get { return mPrevSprite; }
		set { mPrevSprite = value; }
	}

     
	/// <summary>
	/// Records the old value for RestoreSpriteDraw but does not touch the mesh; callers follow it
	/// with SetIsDraw.
	/// </summary>
	public bool IsDraw {
		get { return isDraw; }
		set {
			mPrevIsDraw = isDraw;
			isDraw = value; 
		}
	}
	// 指定したスプライトは描画する
	public void SetIsDraw(bool val){
		// Shown only when both the request and this sprite's own isDraw are true; SetIsDraw(true)
		// on a sprite whose isDraw is false still hides it.
		if(val && isDraw){
			if(parentManager != null && mSprite != null)
				parentManager.ShowSprite (mSprite);
						
			if( width!=0 && height!=0 ){
				// Needs a BoxCollider on the GameObject whenever width and height are both
				// nonzero, sized to match the visible area.
				BoxCollider boxCollider = (BoxCollider)gameObject.collider;
				boxCollider.size = new Vector3(width, height, 1f); 
			}
		}else{
			if(parentManager != null && mSprite != null)
				parentManager.HideSprite (mSprite);
						
			if( width!=0 && height!=0 ){
				BoxCollider boxCollider = (BoxCollider)gameObject.collider;
				// A zero-size collider leaves a hidden sprite with no touch area.
				boxCollider.size = new Vector3(0f, 0f, 0f); 
			}			
		}

		if(mChildrenHead != null){
			for (GUISprite child = mChildrenHead; child != null; child = child.NextSprite) {
				// Children receive the combined value, so a hidden parent hides the whole subtree
				// whatever the children's own flags are.
				child.SetIsDraw(val && isDraw);
			}
		}
	}

	public bool PrevIsDraw {
		get { return mPrevIsDraw; }
	}
	public bool IsHidden {
		get {
			if (mSprite != null)
				return mSprite.hidden;
			return false;
		}
	}
	public bool IsTouch {
		get { return isTouch; }
		set {
			// The previous value changes only on a real change, unlike IsDraw, so setting the same
			// value twice keeps the older state.
			if(value != isTouch){
				mPrevIsTouch = isTouch;
			}
			isTouch = value;
		}
	}
	public bool PrevIsTouch {
		get { return mPrevIsTouch; }
	}
	public bool IsActive {
		get { return mIsActive; }
	}
	/// <summary>
	/// The texture goes on the manager's shared material, so it affects every sprite of that
	/// manager; the first call also creates the deferred sprite and applies the parent's visibility
	/// to it.
	/// </summary>
	public Texture2D UseTexture {
		set {
			if(parentManager != null)
			{
				parentManager.material.mainTexture = value;	
			}
			if (mSprite == null)
			{
				mSprite = parentManager.AddSprite(gameObject, width, height, pixelX, pixelY, pixelWidth, pixelHeight, isBillboard);
				mSprite.SetDrawLayer(drawLayer);				
				if (mParentSprite != null) {
					SetIsDraw(isDraw && mParentSprite.isDraw && !mParentSprite.IsHidden);
				} else {
					SetIsDraw(isDraw);
				}
			}
		}
	}

	public int DrawLayer {
		set {
			drawLayer = value;
			// Requires the sprite to exist already.
			mSprite.SetDrawLayer(drawLayer);
		}
	}

	void Start () {
		// Only roots initialize themselves; children are initialized through their parent's
		// Initialize, so none of them runs it twice.
		if (isRoot) {
			Initialize();
			SetIsDraw(isDraw);

			// The value equals isTouch, so the setter leaves PrevIsTouch at the inverted value set
			// by Initialize.
			IsTouch = isTouch;
		}
	}
	
	void Update () {
		SelfUpdate();
	}

	/// <summary>
	/// Paths containing "Texture/" load from Resources and all others from the download bundle; a
	/// null result leaves the material's current texture in place.
	/// </summary>
	public void LoadTexture(string fileName){
		string lang = GameData.GetLangauge();
		Texture2D tex;
		
		if( GameData.IsDevAndroid() ){
			if(fileName.IndexOf("Texture/") > -1){
				tex = (Texture2D)Resources.Load(fileName, typeof(Texture2D));
			}else if( GameData.IsDownloadResourceUse() ){
				tex = (Texture2D)GameData.DownloadBundle.Load(fileName, typeof(Texture2D));
			}else{
				if(fileName.IndexOf("Texture/") > -1){
					tex = (Texture2D)Resources.Load(fileName, typeof(Texture2D));
				}else{
					tex = (Texture2D)GameData.DownloadBundle.Load(fileName, typeof(Texture2D));
				}
			}
		}else{
			if(fileName.IndexOf("Texture/") > -1){
				tex = (Texture2D)Resources.Load(fileName, typeof(Texture2D));
			}else{
				tex = (Texture2D)GameData.DownloadBundle.Load(fileName, typeof(Texture2D));
			}
		}
		
		if(tex != null){
			parentManager.material.mainTexture = tex;	
		}
		
		// Same lazy creation as UseTexture, but it sets only the collider and applies no draw
		// state.
		if (mSprite == null){
			mSprite = parentManager.AddSprite(gameObject, width, height, pixelX, pixelY, pixelWidth, pixelHeight, isBillboard);
			mSprite.SetDrawLayer(drawLayer);
			
			// collider設定
			if( width!=0 && height!=0 ){
				BoxCollider boxCollider = (BoxCollider)gameObject.collider;
				boxCollider.size = new Vector3(width, height, 1f);
			}
		}
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	public virtual void Initialize(){

		// For example, a 1280x1920 screen against a 640x960 design size gives V3 (2,2); 720x1920
		// gives (1.125,2) and a rate of 1.125.
		if(Application.platform == RuntimePlatform.Android){
			mScreenRateV3 = new Vector3((float)Screen.width / GameData.useScreenWidth,
	                                         (float)Screen.height / GameData.useScreenHeight,1f);
			mScreenRate = Mathf.Min(mScreenRateV3.x, mScreenRateV3.y);
			
			// 座標補正
			Vector3 pos = transform.localPosition;
			
			// Multiplies the stored position in place: the uniform minimum rate keeps offsets
			// proportional, and otherwise each axis stretches separately.
			if(havePositionParent){
				transform.localPosition = new Vector3(pos.x * mScreenRate, pos.y * mScreenRate, pos.z);
			}else{
				transform.localPosition = new Vector3(pos.x * mScreenRateV3.x, pos.y * mScreenRateV3.y, pos.z);
			}
			
			
			// サイズ補正
			if(saveAspect){
				width = width * mScreenRate;
				height = height * mScreenRate;
			}else{
				width = width * mScreenRateV3.x;
				height = height * mScreenRateV3.y;
			}
		}else{
			mScreenRateV3 = Vector3.one;
			mScreenRate = 1f;
		}
		
		// With dynamicLoad set, no sprite exists until UseTexture or LoadTexture creates it.
		if (parentManager != null && !dynamicLoad) {
			mSprite = parentManager.AddSprite(gameObject, width, height, pixelX, pixelY, pixelWidth, pixelHeight, 
				isBillboard);			
			mSprite.SetDrawLayer(drawLayer);
			
			// collider設定
			if( width!=0 && height!=0 ){
				BoxCollider boxCollider = (BoxCollider)gameObject.collider;
				boxCollider.size = new Vector3(width, height, 1f); 
			}
		}
		mSpriteTable = new Hashtable();
		// Every child transform must carry a GUISprite. Each child inherits the scene and is
		// initialized depth-first before it is linked, and a duplicate spriteName keeps only the
		// last entry in the table.
		foreach (Transform child in transform) {
			GUISprite sprite = child.GetComponent<GUISprite>();
			sprite.ParentSprite = this;
			sprite.parentScene = parentScene;
			sprite.Initialize();
			AddSprite(sprite);
			mSpriteTable[sprite.spriteName] = sprite;
		}

		// PrevIsTouch starts as the opposite of the current touch state.
		mPrevIsDraw = isDraw;
		mPrevIsTouch = !isTouch;
		mIsActive = false;
	}

	/// <summary>
	/// 自身のみの更新処理
	/// 継承して使用する。
	/// </summary>
	public virtual void SelfUpdate (){
	}

	/// <summary>
	/// スプライトの追加
	/// </summary>
	public void AddSprite(GUISprite newSprite) {
		// Null input is ignored.
		if ( newSprite == null )
			return;

		// Flag.AddedManager marks a sprite that is already linked into a child list.
		if ( newSprite.GetIsFlag((int)Flag.AddedManager) == true )
			RemoveSprite(newSprite);

		// An empty list makes the new sprite both head and tail.
		if ( mChildrenHead == null) {
			mChildrenHead = newSprite;
			mChildrenTail = newSprite;
			
			newSprite.PrevSprite = null;
			newSprite.NextSprite = null;
		} else {
			// Walks from the head until it reaches the tail, then appends there, so each insertion
			// costs a full traversal.
			for (GUISprite tempSprite = mChildrenHead; tempSprite != null; tempSprite = tempSprite.NextSprite) {
				if ( tempSprite == mChildrenTail) {
					tempSprite.NextSprite = newSprite;
					newSprite.PrevSprite = tempSprite;
					newSprite.NextSprite = null;
					mChildrenTail = newSprite;
					break;
				}
			}
		}

		// mEntryCount is what RemoveSprite later uses to detect an emptied list.
		newSprite.SetFlag((int)Flag.AddedManager);
		mEntryCount++;
	}

	/// <summary>
	/// スプライトの削除
	/// </summary>
	public void RemoveSprite(GUISprite sprite) {
		// Sprites without the AddedManager flag are not linked and are left untouched.
		if ( sprite == null || sprite.GetIsFlag((int)Flag.AddedManager) == false )
			return;

		GUISprite prevSprite = sprite.PrevSprite;
		GUISprite nextSprite = sprite.NextSprite;
		sprite.NextSprite = null;
		sprite.PrevSprite = null;
		// Clears Flag.AddedManager, so a later AddSprite links it again without removing it twice.
		sprite.mFlag = sprite.mFlag & ~(int)Flag.AddedManager;

		// When the count reaches zero, both ends are cleared at once and no relinking is needed.
		mEntryCount--;
		if (mEntryCount == 0) {
			mChildrenHead = mChildrenTail = null;
			return;
		}

		// Bridges the gap; removing the tail makes the previous node the new tail.
		if (prevSprite != null) {
			prevSprite.NextSprite = nextSprite;
			if (sprite == mChildrenTail)
				mChildrenTail = prevSprite;
		}

		// Removing the head makes the next node the new head.
		if (nextSprite != null) {
			nextSprite.PrevSprite = prevSprite;
			if (sprite == mChildrenHead)
				mChildrenHead = nextSprite;
		}
	}

	/// <summary>
	/// Linear search that compares references, not names.
	/// </summary>
	public bool FindSprite(GUISprite target) {
		if (mChildrenHead != null) {
			for (GUISprite sprite = mChildrenHead; sprite != null; sprite = sprite.NextSprite) {
				if(sprite == target){
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// スプライト要素取得
	/// </summary>
	public GUISprite GetSprite(string spriteName){
		// Returns null for an unknown name, since the Hashtable indexer yields null for a missing
		// key.
		return (GUISprite)mSpriteTable[spriteName];
	}
	/// <summary>
	/// 子スプライトの描画設定
	/// </summary>
	public void SetIsDrawSprite(bool isDraw){
		// Walks the name table, not the linked list; IsDraw records the previous value and
		// SetIsDraw updates the mesh and the subtree.
		foreach (GUISprite sprite in mSpriteTable.Values) {
			sprite.IsDraw = isDraw;
			sprite.SetIsDraw(isDraw);
		}
	}

	/// <summary>
	/// 子スプライト単一での描画設定
	/// </summary>
	public void SetIsDrawSprite(string spriteName, bool isDraw){
		// The name must exist, or the property access on the null entry throws.
		GUISprite sprite = (GUISprite)mSpriteTable[spriteName];
		sprite.IsDraw = isDraw;
		sprite.SetIsDraw(isDraw);
	}

	/// <summary>
	/// 子スプライト単一での描画設定
	/// 元に戻す場合は、restoreをfalseにする
	/// </summary>
	public void SetIsDrawSprite(string spriteName, bool isDraw, bool restore){
		// Passing restore false leaves this sprite out of later RestoreSpriteDraw calls.
		GUISprite sprite = (GUISprite)mSpriteTable[spriteName];
		sprite.IsDraw = isDraw;
		sprite.isRestore = restore;
		sprite.SetIsDraw(isDraw);
	}

	/// <summary>
	/// 子スプライト単一での入力制御
	/// </summary>
	public void SetIsTouchSprite(string spriteName, bool isTouch){
		GUISprite sprite = (GUISprite)mSpriteTable[spriteName];
		sprite.IsTouch = isTouch;
	}

	/// <summary>
	/// 子スプライトの描画情報を以前の状態に戻す
	/// </summary>
	public void RestoreSpriteDraw(){
		// Assigns the field directly so PrevIsDraw stays unchanged, then passes this parent's
		// isDraw, which SetIsDraw combines with the child's restored flag.
		foreach (GUISprite sprite in mSpriteTable.Values) {
			if(sprite.isRestore){
				sprite.isDraw = sprite.PrevIsDraw;
				sprite.SetIsDraw(isDraw);
			}
		}
	}

	/// <summary>
	/// 子スプライトの入力制御情報を以前の状態に戻す
	/// </summary>
	public void RestoreSpriteTouch(){
		foreach (GUISprite sprite in mSpriteTable.Values) {
			// A direct field write, so neither the previous value nor anything visual is updated.
			sprite.isTouch = sprite.PrevIsTouch;
		}
	}

	/// <summary>
	/// フラグの設定
	/// </summary>
	public void SetFlag(int mask) {
		// Only ORs bits in; AddedManager is cleared only inside RemoveSprite.
		mFlag = mFlag | mask;
	}

	/// <summary>
	/// フラグの取得
	/// </summary>
	public int GetFlag() {
		return mFlag;
	}

	/// <summary>
	/// フラグが設定されているかのチェック
	/// </summary>
	public bool GetIsFlag(int mask){
		// True if any bit of the mask is set.
		return (mFlag & mask) != 0;
	}

	/// <summary>
	/// スプライトの変形反映
	/// </summary>
	public void TransformSprite(){
		if (mSprite != null)
		{
			mSprite.Transform();
		}
	}

	/// <summary>
	/// サイズの変更
	/// </summary>
	public void ChangeSize(float width, float height){
		// Requires the sprite to exist.
		mSprite.SetSizeXY(width, height);
	}

	/// <summary>
	/// UVの変更
	/// </summary>
	public void ChangeUV(int x, int y, int width, int height){
		// Converts the pixel rectangle; the UV height sign is flipped after conversion, as it also
		// is in ChangeUVwithScreenRate.
		mSprite.lowerLeftUV = parentManager.PixelCoordToUVCoord(x, y);
		Vector3 uvSize = parentManager.PixelSpaceToUVSpace(width, height);
		uvSize.y *= -1;
		mSprite.uvDimensions = uvSize;
	}

	/// <summary>
	/// UV変更(解像度考慮)
	/// </summary>
	public void ChangeUVwithScreenRate(int x, int y, int width, int height){
		float rate;
		// Retina doubles the pixel values, so (10,20,32,32) becomes (20,40,64,64); the int casts
		// truncate fractions.
		if(GameData.IsRetina()){
			rate = 2.0f;
		}else{
			rate = 1.0f;
		}
		
		x = (int)(x * rate);
		y = (int)(y * rate);
		width = (int)(width * rate);
		height = (int)(height * rate);
		
		mSprite.lowerLeftUV = parentManager.PixelCoordToUVCoord(x, y);
		Vector3 uvSize = parentManager.PixelSpaceToUVSpace(width, height);
		uvSize.y *= -1;
		mSprite.uvDimensions = uvSize;
	}

	/// <summary>
	/// Touch開始イベント
	/// </summary>
	public virtual void TouchBegan(Vector3 touchPos) {
			// Fires Action right on touch-down; subclasses can override to delay it.
			mIsActive = true;
			Action(this);			
	}

	/// <summary>
	/// Touch移動イベント
	/// </summary>
	public virtual void TouchMoved(Vector3 touchPos) {
	}

	/// <summary>
	/// Touch静止イベント
	/// </summary>
	public virtual void TouchStationary(Vector3 touchPos) {
	}

	/// <summary>
	/// Touch終了イベント
	/// </summary>
	public virtual void TouchEnded(Vector3 touchPos) {
		mIsActive = false;
	}

	/// <summary>
	/// Touchキャンセルイベント
	/// </summary>
	public virtual void TouchCanceled(Vector3 touchPos) {
		mIsActive = false;
	}

	/// <summary>
	/// 動作 (継承して使用する)
	/// </summary>
	public virtual void Action(GUISprite sender){

		// The event fires first, then the call goes to the parent with the original sender, which
		// requires a parent when useParentAction is set.
		if(eventData != null){
			EventManager.Instance.TriggerEvent(eventData);
		}
		if(useParentAction){
			mParentSprite.Action(sender);
		}
	}

	/// <summary>
	/// Bit masks held in mFlag; here only AddedManager is read or written.
	/// </summary>
	public enum Flag{
		Selected     = 0x0001,
		UnderTouch   = 0x0002,
		UseColor     = 0x0004,
		DoTouchAnim  = 0x0008,
		AddedManager = 0x0010,
		StopedTouch  = 0x0020,
		Repeat       = 0x0040,
	};
}
