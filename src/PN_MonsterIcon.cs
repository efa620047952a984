/*
 * Builds a 116x116 monster icon for a master id as children of one root view. The layers are a
 * background chosen by element, the monster texture, a highlight, and a frame carrying a
 * battle-type badge, plus a small rarity badge. Create must run first, because the other members
 * work on the root it stores. Image loading is split into two virtual steps so subclasses can
 * replace how the texture is obtained or shown.
 */
using UnityEngine;

public class PN_MonsterIcon 
{
	// --------------------------------------------
	// アイコン 初期サイズ
	// --------------------------------------------
	public const float __DEFAULT_MONSTER_ICON_SIZE_X = 116;
	/// <summary>
	/// Unscaled root size; Create applies tScale on top of it.
	/// </summary>
	public const float __DEFAULT_MONSTER_ICON_SIZE_Y = 116;

	// --------------------------------------------
	// ZUIView群
	// --------------------------------------------
	protected ZUIView mMonsterIconRoot = null;	//! ZUIView本体
	/// <summary>
	/// Stays null when the icon texture fails to load.
	/// </summary>
	protected ZUIImage mMonsterImage = null;	//! アイコン画像
	protected ZUIImage mBaseImage = null;		//! 背景
	protected ZUIImage mFrameImage = null;		//! 枠
	protected ZUIImage mHighLightImage = null;	//! ハイライト
	protected ZUIImage mRarityImage = null;		//! レアリティ
	protected ZUIImage mTypeImage = null;		//! 種類

	// --- アイコンパーツ ---
	protected ZUIAtlas	mIconPartsAtlas		= null; //! アイコンの背景、ハイライトなど
	protected ZUIAtlas	mRareIconAtlas		= null; //! レアリティ



	// --------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	// --------------------------------------------
	public PN_MonsterIcon(){ }


	// --------------------------------------------
	/// <summary>
	/// 生成
	/// </summary>
	// --------------------------------------------
	public virtual ZUIView Create(ZUIView tParent,
									   float x, float y, float tDepth, float tScale,
									   int tMasterId,
									   ZUIAtlas tIconParts,
									   ZUIAtlas tRareIconAtlas)
	{

		// --------------------------------------------
		// モンスターデータ作成
		// --------------------------------------------
		PN_P_MonsterData lMonster = new PN_P_MonsterData();
		// Only masterId is assigned; element, battleType and rarity are read from this object
		// afterwards.
		lMonster.masterId = tMasterId;
		mIconPartsAtlas = tIconParts;
		mRareIconAtlas = tRareIconAtlas;



		// --------------------------------------------
		// 本体作成 & 初期設定
		// --------------------------------------------
		mMonsterIconRoot = tParent.AddView<ZUIView>("Root MonsterIcon");
		mMonsterIconRoot.AlignmentLeftTop();
		mMonsterIconRoot.AnchorLeftTop();
		mMonsterIconRoot.SetDepth(tDepth);
		mMonsterIconRoot.SetSize(__DEFAULT_MONSTER_ICON_SIZE_X, __DEFAULT_MONSTER_ICON_SIZE_Y);
		mMonsterIconRoot.SetLocation(x, y);
		// Centre pivot at 0.5, 0.5, so SetScale shrinks or grows the icon around its middle.
		mMonsterIconRoot.SetCenter(0.5f, 0.5f);
		mMonsterIconRoot.SetScale(tScale);




		// --------------------------------------------
		// エレメント
		// --------------------------------------------
		int lElement = lMonster.element;
		// Out-of-range elements fall back to 1 here, while the detail window clamps them to 4. The
		// value selects the base background below.
		if(lElement>4){ lElement = 1; }

		//ベース
		mBaseImage = mMonsterIconRoot.AddView<ZUIImage>("base");
		// The element index is appended to "base", e.g. element 2 selects "base2".
		mBaseImage.SetAtlas(mIconPartsAtlas, "base" + lElement.ToString(), true);
		mBaseImage.AlignmentCenter();
		mBaseImage.AnchorCenter();
		mBaseImage.SetDepth(-0.1f);


		// --------------------------------------------
		// モンスター画像作成
		// --------------------------------------------
		CreateMonsterImage(lMonster);


		//ハイライト
		mHighLightImage = mMonsterIconRoot.AddView<ZUIImage>("high light");
		mHighLightImage.SetAtlas(mIconPartsAtlas, "unit_highlight", true);
		mHighLightImage.AlignmentCenter();
		mHighLightImage.AnchorCenter();
		mHighLightImage.SetDepth(-0.3f);
		

		//浮き彫りフレーム
		mFrameImage = mMonsterIconRoot.AddView<ZUIImage>("frame");
		mFrameImage.SetAtlas(mIconPartsAtlas, "frame", true);
		mFrameImage.AlignmentCenter();
		mFrameImage.AnchorCenter();
		mFrameImage.SetDepth(-0.4f);
		mFrameImage.SetLocationY(-1);

		//タイプ
		mTypeImage = mFrameImage.AddView<ZUIImage>("type");
		// The type badge is a child of the frame, so it follows the frame's -1 y offset.
		mTypeImage.SetAtlas(mIconPartsAtlas, "type"+ lMonster.battleType.ToString (), true);
		mTypeImage.AlignmentRightTop();
		mTypeImage.AnchorRightTop();
		mTypeImage.SetDepth(-0.1f);
		mTypeImage.SetLocation(-4, 5);


		// レアリティ			
		mRarityImage = mMonsterIconRoot.AddView<ZUIImage>("Rarity");
		// Rarity is zero-padded to two digits, e.g. 3 becomes "rarity_small_03".
		mRarityImage.SetAtlas (mRareIconAtlas, "rarity_small_" + string.Format ("{0:D2}", lMonster.rarity), true);

		mRarityImage.AlignmentLeftTop();
		mRarityImage.AnchorLeftTop();
		mRarityImage.SetDepth(-0.5f);
		mRarityImage.SetLocation(6, 6);



		// Depths run base -0.1, monster -0.2, highlight -0.3, frame -0.4, rarity -0.5, fixing
		// their stacking order.
		return mMonsterIconRoot;
	}


	//! @brief    モンスターイメージを作成する
	protected virtual bool CreateMonsterImage(PN_P_MonsterData tMonster){

		// Needs both data and an existing root, so it only works after Create has added the root.
		if(tMonster == null){ return false; }
		if(mMonsterIconRoot == null){ return false; }

		// The texture is loaded synchronously and passed straight to the completion handler.
		Texture2D lTextrue = PN_MonsterSprite.LoadIconTexture(tMonster.masterId);
		OnLoadFinishedDeregate(lTextrue);
		return true;
	}

	//! @brief	モンスター画像の読み込み完了時のコールバック
	protected virtual bool OnLoadFinishedDeregate(Texture2D tTextrue){
		//読み込み失敗
		if(tTextrue == null){ return false; }


		// The monster image is added after the base, so it is a later sibling with depth -0.2.
		mMonsterImage = mMonsterIconRoot.AddView<ZUIImage>("monster");
		mMonsterImage.SetTexture(tTextrue);
		mMonsterImage.AlignmentCenter();
		mMonsterImage.AnchorCenter();
		mMonsterImage.SetDepth(-0.2f);
		return true;
	}



	//! @brief    Viewを削除する。
	public void Destroy(){
		if(mMonsterIconRoot!=null){
			// Destroys the root's GameObject immediately, removing every child layer with it.
			Object.DestroyImmediate(mMonsterIconRoot.gameObject);
		}
	}

	//! @brief    MonsterIconRootが存在するかどうか
	//! @return True:存在しない  false:存在する
	public bool IsNull(){
		if(mMonsterIconRoot == null){ return true; }
		return false;
	}

	//! @brief    自身の親Viewの取得
	//! @return MonsterIconRootのZUIView
	public ZUIView GetRootView(){
		return mMonsterIconRoot;
	}

	//! @brief    座標設定
	//! @param1  x : x座標
	//! @param2  y : y座標
	//! @return 変更後の座標
	public Vector2 SetLocation(float x, float y) {

		// Without a root, it logs and returns Vector2.zero instead of a location.
		if (IsNull()) {
			Debug.Log ("Error!! mMonsterIconRoot is NULL");
			return Vector2.zero;
		}

		mMonsterIconRoot.SetLocation (x, y);
		return mMonsterIconRoot.GetLocation ();
	}


	//! @brief    座標設定
	//! @param    tLocation設定したい座標のベクター値
	//! @return 変更後の座標
	public Vector2 SetLocation(Vector2 tLocation) {

		if (IsNull()) {
			Debug.Log ("Error!! mMonsterIconRoot is NULL");
			return Vector2.zero;
		}

		mMonsterIconRoot.SetLocation (tLocation);
		return mMonsterIconRoot.GetLocation ();
	}






}
