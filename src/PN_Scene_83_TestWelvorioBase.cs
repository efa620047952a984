/*
 * Shared base for the sub-scene screens. OnAwake creates a full-screen root view on the play
 * screen and fades it in, and derived classes then build labels and buttons from info arrays.
 * Created views are kept by name in mViewDict and atlases by path in mAtlasDict for later lookup.
 * Leaving a screen fades out and destroys the root, then hands over either to the global scene
 * manager or to the derived class's sub-scene switch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public abstract class PN_Scene_83_TestWelvorioBase : PN_SceneController {

	private const float FADE_TIME		= 1.0f;				// フェード時間

	/// <summary>
	/// Target for IE_ChangeScene; while it is Non, that coroutine ends without fading or leaving.
	/// </summary>
	protected PN_SceneManager.SCENE mNextScene = PN_SceneManager.SCENE.Non;

	protected Dictionary<string, ZUIAtlas> mAtlasDict = new Dictionary<string, ZUIAtlas>();
	protected Dictionary<string, ZUIView> mViewDict = new Dictionary<string, ZUIView>();

	#region セットアップ
	/// <summary>
	/// シーンコントローラ破棄処理
	/// </summary>
	protected abstract void RemoveSubSceneController();

	/// <summary>
	/// サブシーン切替処理
	/// </summary>
	protected abstract void ChangeSubScene(int subSceneId);

	/// <summary>
	/// ルートView取得
	/// </summary>
	public ZUIView root {
		get { return mRoot; }
	}

	/// <summary>
	/// シーン初期化処理
	/// </summary>
	protected override void OnAwake () {
		mPlayScreen = PN_SceneManager.GetPlayScreen();
		mPlayScreen.SetBackgroundColor( 0, 0, 0, 0 );

		mRoot = mPlayScreen.AddView<ZUIView>( "Root" );
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize( mPlayScreen.GetSize() );

		mRoot.interaction.enabled = false;
		StartCoroutine( IE_FadeIn() );
	}

	/// <summary>
	/// 画面生成後初期化処理
	/// </summary>
	protected override void OnStart() {
	}

	protected override void OnUpdate() {
	}

	protected virtual void OnClicked(ZUIPointer p){
	}
	#endregion
	
	#region ウィンドウ・ボタンのアンカー設定
	// ラベル生成処理
	public void SetupLabel( ZUIView root, TA_LabelInfo[] labelInfos ) {
		foreach( TA_LabelInfo info in labelInfos ) {
			// Each label is registered by name with Add, which throws on a duplicate, so names
			// must be unique across every array set up for one screen.
			ZUILabel label = root.AddView<ZUILabel>();
			SetupAnchor( label, info.alignmentAnchorType, info.anchorType );
			label.SetLocation( info.x, info.y );
			label.SetFontSize( info.fontSize );
			label.SetText( info.text );
			label.SetColor( info.rgb );

			// 縁取りを行う場合は、縁取り情報を設定する
			if( info.effectType != ZUIRenderer.ZUIEffectType.None ) {
				label.SetEffectType( info.effectType);
				label.SetEffectColor( info.effectRgb );
			}

			// マップを登録
			mViewDict.Add( info.name, label );
		}
	}

	/// <summary>
	/// ボタン作成処理
	/// </summary>
	/// <param name="root">親Viewのクラス</param>
	/// <param name="buttonInfos">ボタン設定配列</param>
	public void SetupButton( ZUIView root, TA_ButtonInfo[] buttonInfos ) {
		foreach( TA_ButtonInfo info in buttonInfos ) {
			ZUIButton button = root.AddView<ZUIButton>( info.name );

			SetupAnchor( button, info.alignmentAnchorType, info.anchorType );
			button.SetSize( info.sizeX, info.sizeY );
			// Every button routes to the virtual OnClicked, which derived screens override to
			// switch on the pointer's name.
			button.SetOnClickDelegate( OnClicked );

			button.SetLocation( info.x, info.y );


			// ラベルのテキストが指定されていない場合は、表示を行わない
			if( info.text.Length > 0 ) {
				button.AddLabel( info.text );
			}

			// マップを登録
			mViewDict.Add( info.name, button );

			// ATLASが指定されていない場合は、指定を行わない。
			if( info.atlasPath.Length == 0 ) {
				continue;
			}

			// ALTASを読み込む
			if( !mAtlasDict.ContainsKey( info.atlasPath ) ) {
				// Loaded only on the first use of a path; later buttons with the same path reuse
				// the cached atlas.
				ZUIAtlas atlas = PN_Resources.Load( info.atlasPath, typeof( ZUIAtlas ) ) as ZUIAtlas;
				mAtlasDict.Add( info.atlasPath, atlas );
			}

			button.SetAtlas( mAtlasDict[info.atlasPath], info.texName );

		}
	}

	// アンカー位置の決定
	private void SetupAnchor( ZUIView view, eTA_AnchorType alignmentAnchorType, eTA_AnchorType anchorType ) {
		// A null view is ignored, and an enum value not listed in a switch leaves that setting
		// unchanged.
		if( view == null ) {
			return;
		}

		// アラインメントアンカー設定
		switch ( alignmentAnchorType ) {
		case eTA_AnchorType.Center:			view.AlignmentCenter();				break;
		case eTA_AnchorType.CenterTop:		view.AlignmentCenterTop();			break;
		case eTA_AnchorType.CenterBottom:	view.AlignmentCenterBottom();		break;
		case eTA_AnchorType.LeftCenter:		view.AlignmentLeftCenter();			break;
		case eTA_AnchorType.LeftTop:		view.AlignmentLeftTop();			break;
		case eTA_AnchorType.LeftBottom:		view.AlignmentLeftBottom();			break;
		case eTA_AnchorType.RightCenter:	view.AlignmentRightCenter();		break;
		case eTA_AnchorType.RightTop:		view.AlignmentRightTop();			break;
		case eTA_AnchorType.RightBottom:	view.AlignmentRightBottom();		break;
		}

		//オブジェクトアンカー設定
		switch ( anchorType ) {
		case eTA_AnchorType.Center:			view.AnchorCenter();				break;
		case eTA_AnchorType.CenterTop:		view.AnchorCenterTop();				break;
		case eTA_AnchorType.CenterBottom:	view.AnchorCenterBottom();			break;
		case eTA_AnchorType.LeftCenter:		view.AnchorLeftCenter();			break;
		case eTA_AnchorType.LeftTop:		view.AnchorLeftTop();				break;
		case eTA_AnchorType.LeftBottom:		view.AnchorLeftBottom();			break;
		case eTA_AnchorType.RightCenter:	view.AnchorRightCenter();			break;
		case eTA_AnchorType.RightTop:		view.AnchorRightTop();				break;
		case eTA_AnchorType.RightBottom:	view.AnchorRightBottom();			break;
		}
	}
	#endregion
	
	#region シーン切替
	/// <summary>
	/// フェードイン
	/// </summary>
	private IEnumerator IE_FadeIn() {
		// Both fades run for FADE_TIME, polling IsPlaying each frame before destroying the fill.
		PN_FadeFill fade = PN_FadeFill.CreateInstance( mRoot, PN_FadeFill.Type.In, FADE_TIME );
		while( fade.IsPlaying() ) {
			yield return null;
		}
		fade.Destroy();
		fade = null;
	}

	/// <summary>
	/// フェードアウト
	/// </summary>
	private IEnumerator IE_FadeOut() {
		PN_FadeFill fade = PN_FadeFill.CreateInstance( mRoot, PN_FadeFill.Type.Out, FADE_TIME );
		while( fade.IsPlaying() ) {
			yield return null;
		}
		fade.Destroy();
		fade = null;
	}

	/// <summary>
	/// シーン変更
	/// </summary>
	protected IEnumerator IE_ChangeScene() {
		if( mNextScene == PN_SceneManager.SCENE.Non ) {
			yield break;
		}
		yield return StartCoroutine( IE_FadeOut() );
		// The fade is created on mRoot, so the root is destroyed only after the fade has finished.
		mRoot.DestroyImmediate();	// ZUIのRootを消さないとメモリリークする
		// Order matters: the controller is removed only after the root is gone, and the global
		// scene changes last.
		RemoveSubSceneController();
		PN_SceneManager.ChangeScene( mNextScene );
	}

	protected IEnumerator IE_ChangeSubScene(int subSceneId) {
		yield return StartCoroutine(IE_FadeOut());
		mRoot.DestroyImmediate();	// ZUIのRootを消さないとメモリリークする
		// Unlike IE_ChangeScene this does not remove the controller; the derived switch requests
		// the change and the controller destroys the object later.
		ChangeSubScene(subSceneId);
	}
	#endregion

	#region ユーティリティ
	/// <summary>
	/// ATLASの読み込み
	/// </summary>
	/// <param name="atlasPath">読み込むATLASのパス</param>
	protected void LoadAtlas( string atlasPath ) {
		// Uses Add without a check, so a path already in mAtlasDict, including one a button
		// loaded, throws; call it once per path.
		ZUIAtlas atlas = PN_Resources.Load( atlasPath, typeof( ZUIAtlas ) ) as ZUIAtlas;
		mAtlasDict.Add( atlasPath, atlas );
	}
	#endregion

	/// <summary>
	/// 画面の後始末
	/// </summary>
	protected override void OnOnDestroy() {
		// マップの後始末
		mAtlasDict.Clear();
	}
}
