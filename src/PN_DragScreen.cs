//-----------------------------------------------------------------------------
// PN_DragScreen.cs
//-----------------------------------------------------------------------------
using System;
using UnityEngine;
using System.Collections.Generic;


//=============================================================================
/*!
 *	@brief	ドラッグ＆ドロップ管理クラス
 *	
 *	ドラッグ＆ドロップを行うにはドラッグ＆ドロップ管理を初期化しておかなければならない
 *
*/
//=============================================================================
public class PN_DragScreen
{
	// ドラッグ状態列挙
	public enum eDRAG_STATUS{
		eNon,		// ドラッグなし
		eDrag,		// ドラッグ中
		eRelease,	// リリース
	}
	
	public static PN_DragScreen sDragScreen = new PN_DragScreen();	// インスタンス
	
	private bool 					mDebugFlag;			// デバック用フラグ
    /// <summary>
    /// Moves from eNon to eDrag in CreateIcon, to eRelease when the pointer is released in
    /// OnPressDelegate, and back to eNon in DragTerminate or DestoryAll.
    /// </summary>
    private PN_DragScreen.eDRAG_STATUS	mDragStatus;	//ドラッグの状態
    private string					mDragIconIdentity;  //ドラッグのアイコンのアイデンティティー
    private ZUIView                 mParentView;		// 親ビュー
    private ZUIScreen               mDragScreen;		//ドラッグしているスクリーン
    private ZUIView                 mDragRoot;			//ドラッグのルートビュー
    private ZUIView                 mTouchScreen;		//タッチしているリスナー
    private ZUIImage                mDragIconImg;		//ドラッグのイメージ
    private PN_P_MonsterData 		mDragMonsterData;	//ドラッグするモンスターのデータ
    /// <summary>
    /// Holds the name of the field hit on release, the string "Non" when the release missed every
    /// field, and null while dragging or after a reset.
    /// </summary>
    private string                  mDropFieldName;		// ドロップした場所の名前(Nonの場合はドロップしていない)
    /// <summary>
    /// CreateDropField appends to this list and CheckDropField scans it in insertion order;
    /// DestroyDropFieldAll destroys the views but keeps the entries, so readers skip entries that
    /// compare equal to null.
    /// </summary>
    private List<ZUIView>			mDropFieldList = new List<ZUIView>( );		// ドロップ可能フィールドリスト
    /// <summary>
    /// OnPressDelegate invokes this on release, after mDropFieldName and eRelease are set, so the
    /// callback can read the drop result.
    /// </summary>
    private Action					mActionDelegate;	// 実行するデリゲート
    
    
    public PN_DragScreen.eDRAG_STATUS dragStatus{
        set{
            this.mDragStatus = value;
        }
        get{ return this.mDragStatus; }
    }
    
    public PN_P_MonsterData dragMonsterData{
        set{
            this.mDragMonsterData = value;
        }
        get{ return this.mDragMonsterData; }
    }
    
    public string dropFieldName{
        set{
            this.mDropFieldName = value;
        }
        get{ return this.mDropFieldName; }
    }
    
	/*! スクリーン生成 */
	public ZUIScreen CreateScreen( )
	{
		// すでにスクリーンを作ったかチェック
		if( mDragScreen != null ){
			// DestroyScreen clears mParentView, so the parent is saved and restored to keep one
			// set by SetParentView across the rebuild.
			ZUIView tParent = mParentView;
			DestroyScreen( );
			mParentView = tParent;
		}
		
		// 親viewの設定
		if( mParentView == null ){
			// Without a parent from SetParentView, the scene object named "Root" is used; these
			// checks only log a message and execution continues.
			GameObject tGameObject=GameObject.Find("Root");
			if(tGameObject==null){Debug.Log( "Assert! Don't find gameObject" );}
			mParentView=tGameObject.GetComponent< ZUIView >();
			if(mParentView==null){Debug.Log( "Assert! Don't find gameObject" );}
		}
		
		// dragScreenの生成
		mDragScreen = mParentView.AddView< ZUIScreen >( "DragScreen" );
		// Sized to the play area from PN_SceneManager; the drag root and drop fields below share
		// this coordinate space.
		mDragScreen.SetSize( PN_SceneManager.GetPlayScreenSize( ) );
		mDragScreen.cameraDepth = 49;
		mDragScreen.targetLayerEnabled = true;
        mDragScreen.SetBackgroundColor( 0 );
		
		// ドラッグのルートビューを作る
		mDragRoot = mDragScreen.AddView< ZUIView >( "DragScreenRoot" );
		// Icons and drop fields are added under this root, so CreateIcon and CreateDropField need
		// CreateScreen to have run first.
		mDragRoot.SetSize( mDragScreen.GetScreenSize( ) );
        
        // タッチリスナーの生成
        mTouchScreen = mParentView;
        mTouchScreen.interaction.SetEnabled( true );
        mTouchScreen.SetOnPressDelegate( new ZUIInteraction.OnPressDelegate( OnPressDelegate ) );
		
		return mDragScreen;
	}
    
    //=========================================================================
    /*!
     *	@brief	スクリーンをタッチしているか
     *	@param	p インタラクション
    */
    //=========================================================================
    public void OnPressDelegate( ZUIPointer p )
    {
        // ドラッグしていない場合はリターン
        if( this.mDragStatus == eDRAG_STATUS.eNon ){ return; }
        
        // state: 0:non 1:downオンリー 2:up&down
        if( p.state == 2 )
        {
        	// ドラッグ中のView移動
            if( this.mDragIconImg != null ){
                // SetLocation puts the icon's top-left at the pointer, and AdjustIcon then shifts
                // it by half its size so the pointer sits at the icon's center.
                this.mDragIconImg.SetLocation( p.location );
                this.AdjustIcon( );
            }
        }
        else if( p.state == 0 )
        {
        	// マウスを上げている場合
            this.mDropFieldName = this.CheckDropField( p.location );
            this.mDragStatus = eDRAG_STATUS.eRelease;
            this.mActionDelegate.Invoke( );
        }
    }

    //=========================================================================
    /*!
     *	@brief	ドラッグ用アイコンビュー作成
     *	
     *	@param	tData モンスターデータ
     *	@param	x 座標
     *	@param	y 座標
     *	@param	tIdentity アイデンティティー
	 *	@param	tAddFlg捧げ物かそうでないか
     *	@param	tActionDelegate リリース時に実行するデリゲート
    */
    //=========================================================================
    public void CreateIcon( PN_P_MonsterData tData, float x, float y, string tIdentity, bool tAddFlg, Action tActionDelegate )
    {
    	// Replaces any callback stored for an earlier icon.
    	this.mActionDelegate = tActionDelegate;
    	
        // すでにドラッグ用のアイコンがあるかチェック
        if( this.mDragIconImg != null ){
            // The previous icon is destroyed before the reference is overwritten below, so at most
            // one drag icon is shown.
            this.mDragIconImg.Destroy( );
        }
        
        // モンスターの生成
    	Texture2D tDragTexture=null;
        int tSize=20;
    	
    	Vector2 mAddMarkPosition;mAddMarkPosition=new Vector2();
    	
    	if( tData is PN_ItemDataToFusion ){
            PN_ItemDataToFusion tItemData=(PN_ItemDataToFusion)tData;
            tDragTexture = PN_ItemIcon.GetItemIconTexture( tItemData.ItemData.id );
            tSize = PN_ItemIcon.GetSize( tItemData.ItemData.id );
            
            // Item icons put the add/remove mark at (size, size); a size of 40 places it at (40,
            // 40).
            mAddMarkPosition.x=tSize;
            mAddMarkPosition.y=tSize;
        
        }
        else{
            tDragTexture = PN_MonsterSprite.LoadFullIconTexture( tData.masterId );
            tSize = tData.monsterSize;
            
            // Monster marks sit at 50 - size*8 on both axes: size 2 gives 34, size 5 gives 10,
            // size 7 gives -6, left of and above the icon's corner.
            mAddMarkPosition.x=(50-tSize*8);
            mAddMarkPosition.y=(50-tSize*8);
        }
        

        // ドラッグビューの設定
        mDragIconImg = mDragRoot.AddView< ZUIImage >( "Monster Image" );
        // x and y are treated as the icon's center, since AdjustIcon below moves the top-left by
        // half the icon size.
        mDragIconImg.SetLocation( x, y );
        mDragIconImg.depth = -1f;
        mDragIconImg.SetTexture( tDragTexture );
        mDragIconImg.SetScale( 0.8f );
        
        this.AdjustIcon( );
        
        // The previous drop result is cleared so it can't be read as this drag's outcome.
        this.mDragStatus = eDRAG_STATUS.eDrag;
        this.mDragMonsterData = tData;
        this.mDragIconIdentity = tIdentity;
        this.mDropFieldName = null;
        
        // ドラッグ中マークの設定
        // 追加の場合は+、削除の場合は-のマークを表示する
        if( tAddFlg ){
            Texture2D plusIconTexture = PN_Resources.Load( "Textures/_Scene_04_Fusion", "select_icon_001", typeof(Texture2D) ) as Texture2D;
            // The mark is a child of the drag icon, so it follows the icon and goes away with it.
            ZUIImage plusIconImage = this.mDragIconImg.AddView< ZUIImage >( "Add Icon" );
            plusIconImage.AlignmentLeftTop();
            plusIconImage.AnchorLeftTop();
            plusIconImage.depth = -2f;
            plusIconImage.SetTexture( plusIconTexture );
            plusIconImage.SetLocation( mAddMarkPosition.x, mAddMarkPosition.y );
        }
        else{
            Texture2D removeIconTexture = PN_Resources.Load( "Textures/_Scene_04_Fusion", "select_icon_002", typeof(Texture2D) ) as Texture2D;
            ZUIImage removeIconImage = this.mDragIconImg.AddView< ZUIImage >( "Remove Icon" );
            removeIconImage.AlignmentLeftTop();
            removeIconImage.AnchorLeftTop();
            removeIconImage.depth = -2f;
            removeIconImage.SetTexture( removeIconTexture );
            removeIconImage.SetLocation( mAddMarkPosition.x, mAddMarkPosition.y );
        }
    }
    
    //=========================================================================
    /*!
     *	@brief	親Viewの設定
     *	@param	tParent 親Viewの設定
    */
    //=========================================================================
    public void SetParentView( ZUIView tParent )
    {
    	// Takes effect at the next CreateScreen; DestroyScreen clears it again.
    	mParentView = tParent;
    }
    
    //=========================================================================
    /*!
     *	@brief	ドラッグ&ドロップに関わるビューオブジェクト全破棄
    */
    //=========================================================================
    public void DestoryAll( )
    {
    	// ドラッグアイコン破棄
        this.DestroyIcon( );

    	// ドロップフィールドリスト破棄
    	this.DestroyDropFieldAll();
        
        // ドラッグルート破棄
    	this.DestroyRoot( );
    	
      	// ドラッグ用スクリーン破棄
    	this.DestroyScreen( );
    	
    	// ドロップフィールド名初期化
    	this.dropFieldName = null;
    	
        // Status is reset after every view is torn down, so OnPressDelegate ignores later presses.
        // The teardown above runs children first: icon and fields, then their root, then the
        // screen.
        this.mDragStatus = eDRAG_STATUS.eNon;
    }
    
    //=========================================================================
    /*!
     *	@brief	スクリーン破棄
    */
    //=========================================================================
    public void DestroyScreen()
    {
    	if( mDragScreen != null ){
    		// Destroying the screen's GameObject also destroys its children, including the drag
    		// root, icon and fields; mDragScreen and mDragRoot are not reassigned, but a destroyed
    		// Unity object compares equal to null.
    		UnityEngine.Object.DestroyImmediate( mDragScreen.gameObject );
    	}
        // Cleared even when no screen existed, so the next CreateScreen needs SetParentView again
        // or falls back to "Root".
        mTouchScreen = null;
        mParentView = null;
    }

    //=========================================================================
    /*!
     *	@brief	ドラッグルート破棄
    */
    //=========================================================================    
    public void DestroyRoot( )
    {
    	if( mDragRoot != null ){
    		UnityEngine.Object.DestroyImmediate( mDragRoot.gameObject );
    	}
    }
    
    //=========================================================================
    /*!
     *	@brief	ドラッグアイコン削除を行う
    */
    //=========================================================================
    public void DestroyIcon( )
    {
    	if( this.mDragIconImg != null )
    	{
    		this.mDragIconImg.Destroy( );
    	}
    	// The dragged data and identity are cleared even when no icon exists.
    	this.mDragMonsterData = null;
        this.mDragIconIdentity = null;
    }

    //=========================================================================
    /*!
     *	@brief	ドラッグアイコンの座標を中央に配置
    */
    //=========================================================================
    private void AdjustIcon( )
    {
        if( this.mDragIconImg == null ){ return; }
        
        // For an icon at (100, 200) with size (64, 64) this gives (68, 168); each call shifts
        // again, so it must follow each SetLocation exactly once.
        mDragIconImg.SetLocationX( mDragIconImg.GetLocation().x - mDragIconImg.GetSize().x / 2 );
        mDragIconImg.SetLocationY( mDragIconImg.GetLocation().y - mDragIconImg.GetSize().y / 2 );
    }

    //=========================================================================
    /*!
     *	@brief	ドラッグリリース
    */
    //=========================================================================
    public void DragTerminate( )
    {
        // 状態を変更
        this.mDragStatus = eDRAG_STATUS.eNon;
        
        // ドロップフィールド名の削除
        this.mDropFieldName = null;
        
        // ドラッグ中情報初期化
        this.mDragMonsterData = null;
        // DestroyIcon clears these too; the status becomes eNon before the icon is removed.
        this.mDragIconIdentity = null;
        
        // ドラッグ用アイコンの削除
        this.DestroyIcon( );
    }
    
    //=========================================================================
    /*!
     *	@brief	アイコンのアイデンティティー取得
     *	
     *	合成のフェーズ1と3のアイコンを区別する為の識別子
    */
    //=========================================================================
    public string GetIconIdentity( )
    {
        // Null before any CreateIcon and after DestroyIcon or DragTerminate.
        return this.mDragIconIdentity;
    }
    
    //=========================================================================
    /*!
     *	@brief	ドロップフィールド生成
     *	
     *	@param	tView
     *	@param	tName ドロップフィールド名称（任意）
     *	@param	tIdentity
    */
    //=========================================================================
    public ZUIView CreateDropField( ZUIView tView, string tName, string tIdentity )
    {
        // Uses the view's absolute area, so the field matches where the view appears regardless of
        // its parent.
        Rect tArea = tView.GetAbsoluteArea( );
        return this.CreateDropField( tArea.x, tArea.y, tArea.width, tArea.height, tName, tIdentity );
    }

    //=========================================================================
    /*!
     *	@brief	ドロップフィールド生成
     *	
     *	@param	pos 座標
     *	@param	size フィールドサイズ
     *	@param	tName ドロップフィールド名称（任意）
     *	@param	tIdentity
    */
    //=========================================================================
    public ZUIView CreateDropField( Vector2 pos, Vector2 size, string tName, string tIdentity )
    {
        return this.CreateDropField( pos.x, pos.y, size.x, size.y, tName, tIdentity );
    }

    //=========================================================================
    /*!
     *	@brief	ドロップフィールド生成
     *	
     *	@param	x x座標
     *	@param	y y座標
     *	@param	w width
     *	@param	h height
     *	@param	tName ドロップフィールド名称（任意）
     *	@param	tIdentity フィールドの識別子
     *	@retval	ドロップフィールドのビュー
    */
    //=========================================================================
    public ZUIView CreateDropField( float x, float y, float w, float h, string tName, string tIdentity )
    {
        // tName becomes the GameObject name that CheckDropField returns on a hit; tIdentity is
        // stored on the view but not used by the hit test.
        ZUIView tTmpView = this.mDragRoot.AddView< ZUIView >( tName );
        tTmpView.SetLocation( x, y );
        tTmpView.SetSize( w, h );
        tTmpView.SetDepth( -10 );
        tTmpView.SetIdentity( tIdentity );
        
        // デバック用 領域表示
        if( this.mDebugFlag ){
            // Added only when mDebugFlag is set: a tinted child image covering the field's area.
            ZUIImage dbg = tTmpView.AddView< ZUIImage >( "debugImage" );
            dbg.AlignmentLeftTop( );
            dbg.AnchorLeftTop( );
            dbg.SetSize( w, h );
            dbg.SetDepth( 0.01f );
            dbg.SetColor( 0x55aa2200 );
        }
        
        // Duplicate names are accepted; on release the first matching field in list order wins.
        this.mDropFieldList.Add( tTmpView );
        
        return tTmpView;
    }

    //=========================================================================
    /*!
     *	@brief	現在のタッチ位置がドロップフィールド内に位置するか
     *	@param	pos ロケーション
    */
    //=========================================================================
    private string CheckDropField( Vector2 pos )
    {
        // An empty list only logs a warning, and the method then returns "Non".
        if( this.mDropFieldList.Count == 0 ){
            Debug.LogWarning( "Warning!! NonDropField" );
        }
        
        // Edges are inclusive: a field at (10, 10) with size (50, 30) accepts x from 10 to 60 and
        // y from 10 to 40; where fields overlap, the earliest added wins.
        foreach( ZUIView x in this.mDropFieldList )
        {
            // Skips entries whose views were destroyed by DestroyDropFieldAll.
            if( x == null ){ continue; }
            
            Vector2 loc = x.GetLocation( );
            Vector2 size = x.GetSize( );
            
            // ドロップフィールドがタッチ位置に含まれているかチェック
            if( loc.x <= pos.x && loc.x + size.x >= pos.x &&
                loc.y <= pos.y && loc.y + size.y >= pos.y )
            {
                return x.name;
            }
        }
        
        // ドロップフィールド以外にリリースされている
        return "Non";
    }

    //=========================================================================
    /*!
     *	@brief	ドロップフィールドリスト削除
    */
    //=========================================================================
    public void DestroyDropFieldAll( )
    {
    	foreach( ZUIView x in mDropFieldList )
    	{
    		if( x != null ){
    			// Entries stay in mDropFieldList, so GetDropFieldNum still counts them and new
    			// fields are appended after them.
    			UnityEngine.Object.DestroyImmediate( x.gameObject );
    		}
    	}
    }
    
    //=========================================================================
    /*!
     *	@brief	ドラッグ操作のタッチ位置を取得
    */
    //=========================================================================
    public Vector2 GetTouchLocation( )
    {
        // Needs CreateScreen to have run and DestroyScreen not since, because mTouchScreen is null
        // otherwise.
        return this.mTouchScreen.interaction.pressLocation;
    }
    
    public ZUIScreen GetDragScreen( )
    {
        return this.mDragScreen;
    }
    
    public string GetDropFieldName( )
    {
        return this.mDropFieldName;
    }
    
    //=========================================================================
    /*!
     *	@brief	ドロップ数を取得
     *	@return	ドロップフィールドの登録数
    */
    //=========================================================================
    public int GetDropFieldNum( )
    {
        // Includes fields already destroyed by DestroyDropFieldAll.
        return this.mDropFieldList.Count;
    }
}
