/*
 * Shows a tutorial character beside a speech balloon and animates each new line of dialogue. Every
 * Initialize call adds a balloon under a shared root, shifting the current balloon into mPrevBoard
 * and that one into mPrevPrevBoard. IE_BalloonAnimation then scales the new balloon in while the
 * older ones slide down, grey out and fade. The first call also creates the root and may slide it
 * in before the balloon step begins. Coroutines run on PN_SceneManager and advance one step per
 * frame, and IsPlaying stays true until the entrance and the balloon waits are done.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PN_TutorialADVBoard
{
	/// <summary>
	/// バルーンの移動時間.
	/// </summary>
	private const float BALLOON_LEAVE_FRAME = 6.0f;

	/// <summary>
	/// キャラの移動にかかる時間.
	/// </summary>
	private const float CHARA_COME_ANIM_TIME = 7.0f;

	/// <summary>
	/// 登場アニメーションの種類.
	/// </summary>
	private enum eAnimType
	{
		/// <summary>
		/// None is 0, and a zero tAnimType skips the entrance; the values index the five-entry
		/// start-position arrays.
		/// </summary>
		None,
		Left,
		Right,
		Top,
		Bottom,
		Max
	}

	/// <summary>
	/// バルーンの現在地.
	/// </summary>
	private enum ePosType
	{
		/// <summary>
		/// tPosId is cast to this and also indexes the nine-entry balloon position tables, so the
		/// order of the enum and of both tables must match.
		/// </summary>
		UpLeft,
		UpRight,
		UpCenter,
		CenterLeft,
		CenterRight,
		CenterCenter,
		DownLeft,
		DownRight,
		DownCenter,
		Max
	}

	/// <summary>
	/// 親.
	/// </summary>
	private ZUIView mRoot;

	/// <summary>
	/// キャライメージ.
	/// </summary>
	private ZUIImage mCharaImage;

	/// <summary>
	/// バルーン.
	/// </summary>
	private ZUIImage mBoard;

	/// <summary>
	/// バルーン・過去.
	/// </summary>
	private ZUIImage mPrevBoard;

	/// <summary>
	/// バルーン・過去・過去.
	/// </summary>
	private ZUIImage mPrevPrevBoard;

	/// <summary>
	/// 初期アニメーション中か.
	/// </summary>
	private bool mIsFirstAnimPlaying = false;

	/// <summary>
	/// バルーンアニメーション中か.
	/// </summary>
	private bool mIsBalloonAnimPlaying = false;

	/// <summary>
	/// 左向きか.
	/// </summary>
	private bool mLeft = false;

	/// <summary>
	/// バルーンのタイプ.
	/// </summary>
	private eTutorialBoardType mBoardType;

	/// <summary>
	/// テキスト.
	/// </summary>
	private string mText = string.Empty;

	/// <summary>
	/// キャラ移動初期地点.
	/// </summary>
	private float[] mLeftStartPositions = new float[]{ 0, -500, 500, -500, 500 };
	/// <summary>
	/// The index follows eAnimType: Left and Top start at -500, Right and Bottom at 500 on the
	/// moving axis.
	/// </summary>
	private float[] mRightStartPositions = new float[]{ 0, -500, 500, -500, 500 };

	/// <summary>
	/// バルーンの位置.
	/// </summary>
	private Vector2[] mLeftPositions = new Vector2[]{
		new Vector2( 450, 220 ),
		new Vector2( -250, 220 ),
		new Vector2( 85, 220 ),
		new Vector2( 450, 60 ),
		new Vector2( -250, 60 ),
		new Vector2( 85, 60 ),
		new Vector2( 450, -140 ),
		new Vector2( -250, -140 ),
		new Vector2( 85, -140 ),
	};

	/// <summary>
	/// Used when tLeft is false, where the root is mirrored by a negative x scale.
	/// </summary>
	private Vector2[] mRightPositions = new Vector2[]{
		new Vector2( 250, 220 ),
		new Vector2( -500, 220 ),
		new Vector2( -65, 220 ),
		new Vector2( 250, 60 ),
		new Vector2( -500, 60 ),
		new Vector2( -65, 60 ),
		new Vector2( 250, -140 ),
		new Vector2( -500, -140 ),
		new Vector2( -65, -140 ),
	};

	/// <summary>
	/// Gets a value indicating whether this instance is playing.
	/// </summary>
	/// <value><c>true</c> if this instance is playing; otherwise, <c>false</c>.</value>
	public bool IsPlaying {
		get{ return mIsFirstAnimPlaying || mIsBalloonAnimPlaying; }
	}

	//////////////////////////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// リスナー側から呼ばれる初期化メソッド.
	/// </summary>
	public void Initialize( ZUIView tView , int tId , int tPosId , string tWord , bool tShowNextIcon ,
		bool tLeft , int tAnimType , float tWaitFrame , eTutorialBoardType tBoardType )
	{
		// True only on the call that creates mRoot, so the root's mirroring and the entrance
		// animation are decided by that first call.
		bool firstFlag = false;
		if( mRoot == null ){
			firstFlag = true;
			
			mRoot = tView.AddView<ZUIView>( "TutorialADVBoard" );
			mRoot.SetDepth( -100 );

			if( tLeft == false ){
				// Flips the whole board horizontally; the label below gets its own flip so its
				// text reads normally.
				mRoot.SetScale( -1 , 1 );
			}
		}


		// ２つ前のバルーン
		mPrevPrevBoard = mPrevBoard;

		// 前のバルーンを保持
		mPrevBoard = mBoard;

		// 新しいバルーンを作成
		mBoard = mRoot.AddView<ZUIImage>( "Board" );
		mBoardType = tBoardType;

		// Board types other than Above and Side get no texture or placement here.
		switch( mBoardType ){
		case eTutorialBoardType.Above:
			mBoard.SetTexture( PN_Resources.Load ( "TextureNew/00.common/UI/balloon/", "balloon_07", typeof(Texture2D) ) as Texture2D);
			mBoard.SetLocation( -280 , -200 );
			mBoard.SetCenter( 0.5f , 1); // 中央下
			break;

		case eTutorialBoardType.Side:
			mBoard.SetTexture( PN_Resources.Load ( "TextureNew/00.common/UI/balloon/", "balloon_06", typeof(Texture2D) ) as Texture2D);
			mBoard.SetLocation( -220 , -40 );
			mBoard.SetCenter( 0 , 1 ); // 左下
			break;
		}

		mBoard.AlignmentCenter();
		mBoard.AnchorCenter();
		mBoard.SetDepth( -300 );

		// フォント
		ZUIFont font = PN_Resources.Load ( "Fonts/", "PNFont_Seura", typeof(ZUIFont) ) as ZUIFont;

		ZUILabel don = mBoard.AddView<ZUILabel>();
		don.SetSize( 400 , 330 );
		don.AlignmentCenter();
		don.AnchorCenter();
		don.SetLocationY( 10 );
		
		don.SetColor( 0xFF390B00 ); // 文字色
		
		don.SetDepth( -10 );
		don.SetFont( font );
		don.SetFontSize( 26 );
		don.SetText( RepairText( tWord ) );

		// Shrinks the font one point at a time until the label is at most 120 high, e.g. a
		// 26-point text measuring 140 steps down until it fits; wider text is then wrapped at 380.
		while( don.size.y > 120 ){
			don.SetFontSize( don.fontSize - 1 );
		}

		if( don.size.x > 380 ){
			don.SetLineWidth( 380 );
		}

		// バルーンの太さオフセット
		switch( mBoardType ){
		case eTutorialBoardType.Above:
			don.SetLocation( PN_M_GameConfigData.GetParameter( eGameConfigType.TutorialADVAboveTextOffsetX ) , -10 );
			break;
			
		case eTutorialBoardType.Side:
			don.SetLocation( 15 + PN_M_GameConfigData.GetParameter( eGameConfigType.TutorialADVSideTextOffsetX ) ,0 );
			break;
		}

		if( tLeft == false ){
			don.SetScale( -1 , 1 );
		}

		// 次へマーク
		ZUIImage next = mBoard.AddView<ZUIImage>( "NextIcon" );
		next.SetTexture( PN_Resources.Load( "Textures/_Scene_Common/Tutorial/icon_next" , typeof( Texture2D ) ) as Texture2D );
		next.AlignmentCenter();
		next.AnchorCenter();

		// Holds the raw word, not the name-substituted text; IE_BalloonAnimation only checks it
		// for emptiness.
		mText = tWord;

		// Under the mirrored root -170 lands on the same screen side as 170 does unmirrored.
		if( tLeft == false ){
			next.SetLocationX( -170 );
		}else{
			next.SetLocationX( 170 );
		}

		switch( mBoardType ){
		case eTutorialBoardType.Above:
			next.SetLocationY( 30 );
			break;
		case eTutorialBoardType.Side:
			next.SetLocationY( 50 );
			break;
		}

		// 位置
		SetupPosition( tPosId , tLeft );
		
		next.SetActive( tShowNextIcon );

		// The character image is rebuilt on every call.
		if( mCharaImage != null ){
			mCharaImage.Destroy();
		}
		
		mCharaImage = PN_CommonFactory.CreateCharacterImage( tId , mRoot );
		
		mCharaImage.SetLocation( -300 , -35 );

		// 表示バルーンを非表示に
		mBoard.SetActive( false );

		// 初回アニメーションをさせる場合
		if( (firstFlag == true) && (tAnimType != 0)){
			PN_SceneManager.GetInstance().StartCoroutine( IE_Animation( (eAnimType)tAnimType , tPosId , tLeft , tWaitFrame ) );
		}else{
			PN_SceneManager.GetInstance().StartCoroutine( IE_BalloonAnimation( tWaitFrame ) );
		}
	}


	/// <summary>
	/// 吹き出しエフェクト.
	/// </summary>
	private IEnumerator IE_BalloonAnimation( float tWaitFrame )
	{
		// The older balloons animate alongside; the flag clears after BALLOON_LEAVE_FRAME frames
		// plus tWaitFrame more, giving the next line time to be ready.
		mIsBalloonAnimPlaying = true;

		// 1つ前のバルーンのアニメーションを開始
		PN_SceneManager.GetInstance().StartCoroutine( IE_PrevBalloonAnimation() );

		// 2つ前のバルーンのアニメーションを開始
		PN_SceneManager.GetInstance().StartCoroutine( IE_PrevPrevBalloonAnimation() );

		if( (mBoard != null) && (mText.Length > 0) ){
			PN_SceneManager.GetInstance().StartCoroutine( IE_ShowBoard() );
			mBoard.SetActive( true );
		}

		// 移動が完了するまで待つ
		yield return PN_SceneManager.GetInstance().StartCoroutine( PN_CommonUtility.IE_WaitFrame( BALLOON_LEAVE_FRAME ) );

		// 次のセリフの準備ができるまで待つ
		if( 0 < tWaitFrame ){
			yield return PN_SceneManager.GetInstance().StartCoroutine( PN_CommonUtility.IE_WaitFrame( tWaitFrame ) );
		}

		mIsBalloonAnimPlaying = false;
	}

	/// <summary>
	/// 吹き出し表示.
	/// </summary>
	private IEnumerator IE_ShowBoard()
	{
		// Scales from 0 to 1 in CHARA_COME_ANIM_TIME steps: elapsed 0, 1 … 6 give 0, 1/7 … 6/7,
		// and at 7 the scale is set to exactly 1.
		float tStart = 0.0f;
		float tEnd = 1.0f;
		float tFrame = CHARA_COME_ANIM_TIME;
		float tElapsedFrame = 0.0f;

		while( true ){
			if( tElapsedFrame >= tFrame ){
				// 表示完了
				mBoard.SetScale( tEnd );
				
				break;
			}
			// 移動継続
			
			mBoard.SetScale( Mathf.Lerp( tStart , tEnd , tElapsedFrame / tFrame ) );
			
			yield return null;
			tElapsedFrame += 1.0f;
		}
	}


	/// <summary>
	/// ２つ前の古いバルーンの移動アニメーション.
	/// </summary>
	private IEnumerator IE_PrevPrevBalloonAnimation()
	{
		// Only an active balloon is animated. It gets depth -100, next to the previous balloon's
		// -200 and the new one's -300, and a darker grey (0.4 against 0.7). It then slides to a
		// fixed y while fading, and is destroyed and cleared at the end; the target y follows the
		// current board type.
		if( (mPrevPrevBoard != null) && mPrevPrevBoard.GetActive() ){
			// 優先度を下げる
			mPrevPrevBoard.SetDepth( -100 );

			// 色を消す
			mPrevPrevBoard.SetColor( 0.4f , 0.4f , 0.4f , 1.0f );

			Vector2 tStartPoint = mPrevPrevBoard.GetLocation();
			Vector2 tEndPoint = tStartPoint;

			switch( mBoardType ){
			case eTutorialBoardType.Above:
				tEndPoint.y = -720.0f;
				break;

			case eTutorialBoardType.Side:
				tEndPoint.y = -560.0f;
				break;
			}

			float tTime = BALLOON_LEAVE_FRAME;
			float tElapsedTime = 0;

			while( true ){
				if( tElapsedTime >= tTime ){
					// 表示完了
					mPrevPrevBoard.DestroyImmediate();
					mPrevPrevBoard = null;
					break;
				}
				// 表示継続
				mPrevPrevBoard.SetAlpha( Mathf.Lerp( 1.0f , 0.0f , tElapsedTime / tTime ) );
				mPrevPrevBoard.SetLocation( Vector2.Lerp( tStartPoint , tEndPoint , tElapsedTime / tTime ) );

				yield return null;
				tElapsedTime += 1.0f;
			}
		}
	}

	/// <summary>
	/// 古いバルーンの移動アニメーション.
	/// </summary>
	private IEnumerator IE_PrevBalloonAnimation()
	{
		// The previous balloon moves to a fixed y and greys out but stays alive to become
		// mPrevPrevBoard on the next call; it fades to invisible only for Above boards.
		if( (mPrevBoard != null) && mPrevBoard.GetActive() ){
			// 優先度を下げる
			mPrevBoard.SetDepth( -200 );

			// 色を消す
			mPrevBoard.SetColor( 0.7f , 0.7f , 0.7f , 1.0f );

			Vector2 tStartPoint = mPrevBoard.GetLocation();
			Vector2 tEndPoint = tStartPoint;

			switch( mBoardType ){
			case eTutorialBoardType.Above:
				tEndPoint.y = -370.0f;
				break;

			case eTutorialBoardType.Side:
				tEndPoint.y = -210.0f;
				break;
			}

			float tTime = BALLOON_LEAVE_FRAME;
			float tElapsedTime = 0;

			while( true ){
				if( tElapsedTime >= tTime ){
					// 表示完了
					mPrevBoard.SetLocation( tEndPoint );

					if( mBoardType == eTutorialBoardType.Above ){
						mPrevBoard.SetAlpha( 0 );
					}

					break;
				}
				// 表示継続
				mPrevBoard.SetLocation( Vector2.Lerp( tStartPoint , tEndPoint , tElapsedTime / tTime ) );

				if( mBoardType == eTutorialBoardType.Above ){
					mPrevBoard.SetAlpha( Mathf.Lerp( 1 , 0 , tElapsedTime / tTime ) );
				}

				yield return null;
				tElapsedTime += 1.0f;
			}
		}
	}

	/// <summary>
	/// 初回アニメーション.
	/// </summary>
	/// <returns>The animation.</returns>
	/// <param name="tAnimType">T animation type.</param>
	/// <param name="tPosId">T position type.</param>
	private IEnumerator IE_Animation( eAnimType tAnimType , int tPosId , bool tLeft , float tWaitFrame )
	{
		// Slides the root along one axis to its final spot, e.g. tLeft with position 0 and Left
		// goes from (-500,220) to (450,220) over seven frames.
		mIsFirstAnimPlaying = true;

		Vector2 tEndPos = tLeft ? mLeftPositions[ tPosId ] : mRightPositions[ tPosId ];
		Vector2 tStartPos = Vector2.zero;
		float tStartAnimPos = tLeft ? mLeftStartPositions[ (int)tAnimType ] : mRightStartPositions[ (int)tAnimType ];

		tStartPos = tEndPos;

		switch( tAnimType ){
		case eAnimType.Left:
		case eAnimType.Right:
			tStartPos.x = tStartAnimPos;
			break;

		case eAnimType.Top:
		case eAnimType.Bottom:
			tStartPos.y = tStartAnimPos;
			break;
		}

		float tTime = CHARA_COME_ANIM_TIME;
		float tElapsedTime = 0;

		while( true ){
			if( tElapsedTime >= tTime ){
				// 表示完了
				mRoot.SetLocation( tEndPos );

				break;
			}

			// 表示継続
			mRoot.SetLocation( Vector2.Lerp( tStartPos , tEndPos , tElapsedTime / tTime ) );

			yield return null;
			tElapsedTime += 1.0f;
		}

		// バルーンの吹き出しエフェクトを開始
		PN_SceneManager.GetInstance().StartCoroutine( IE_BalloonAnimation( tWaitFrame ) );

		mIsFirstAnimPlaying = false;
	}

	/// <summary>
	/// 位置決め.
	/// </summary>
	/// <param name="tPosId">T position type.</param>
	private void SetupPosition( int tPosId , bool tLeft )
	{
		// tPosId must be 0 to 8: it picks the anchor and alignment, then indexes the position
		// table for the given side.
		switch( (ePosType)tPosId ){
		case ePosType.DownLeft:
			mRoot.AnchorLeftBottom();
			mRoot.AlignmentLeftBottom();
			break;
			
		case ePosType.DownCenter:
			mRoot.AnchorCenterBottom();
			mRoot.AlignmentCenterBottom();
			break;
			
		case ePosType.DownRight:
			mRoot.AnchorRightBottom();
			mRoot.AlignmentRightBottom();
			break;
			
		case ePosType.CenterLeft:
			mRoot.AnchorLeftCenter();
			mRoot.AlignmentLeftCenter();
			break;
			
		case ePosType.CenterCenter:
			mRoot.AnchorCenter();
			mRoot.AlignmentCenter();
			break;
			
		case ePosType.CenterRight:
			mRoot.AnchorRightCenter();
			mRoot.AlignmentRightCenter();
			break;
			
		case ePosType.UpLeft:
			mRoot.AnchorLeftTop();
			mRoot.AlignmentLeftTop();
			break;
			
		case ePosType.UpCenter:
			mRoot.AnchorCenterTop();
			mRoot.AlignmentCenterTop();
			break;
			
		case ePosType.UpRight:
			mRoot.AnchorRightTop();
			mRoot.AlignmentRightTop();
			break;
		}

		if( tLeft ){
			mRoot.SetLocation( mLeftPositions[ tPosId ] );
		}else{
			mRoot.SetLocation( mRightPositions[ tPosId ] );
		}
	}

	private string RepairText( string tText )
	{
		// Replaces every #PLAYER_NAME with the current player name.
		string tMsg = tText.Replace( "#PLAYER_NAME" , PN_Player.playerName );
		return tMsg;
	}

	public void Destroy()
	{
		// Clearing mRoot makes the next Initialize build a new root and count as a first call.
		if (mRoot != null) {
			mRoot.Destroy();
		}
		mRoot = null;
	}

	public void ResetOtherThanCharacter()
	{
		// Removes all three balloons but keeps mRoot and the character, so the next Initialize
		// does not replay the entrance.
		if (mBoard != null)
		{
			mBoard.Destroy();
			mBoard = null;
		}

		if (mPrevBoard != null)
		{
			mPrevBoard.Destroy();
			mPrevBoard = null;
		}

		if (mPrevPrevBoard != null)
		{
			mPrevPrevBoard.Destroy();
			mPrevPrevBoard = null;
		}

	}

}
