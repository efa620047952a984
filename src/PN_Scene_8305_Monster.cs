/*
 * Drives a debug screen that previews monster sprite animations by image number. OnAwake builds
 * the base root, then the warning label and both button sets from the info arrays, loads the
 * number atlas and shows the number view, and last maps the four animation buttons to animation
 * names. That last step reads mViewDict, so it has to run after SetupButton. Clicks arrive in
 * OnClicked: the num buttons pick the step, add and prev change the number, and an animation
 * button loads that number's animation and either replaces the shown sprite or reveals the
 * warning.
 */
using UnityEngine;
using System.Collections.Generic;

public class PN_Scene_8305_Monster : PN_Scene_83_TestWelvorioBase {

	private const string NUMBER_RED_ATLAS_PATH		= "Textures/_Scene_Dummy/Number_Red";

	private const float IMAGE_DP		= 100;

	protected ZUINumber mImageNumber;
	private ZUIView mAnimView;

	private TA_LabelInfo[] labelInfos	= {
		new TA_LabelInfo("warning", 0, -12,  48, "", 0xffffffff, ZUIRenderer.ZUIEffectType.Outline, 0xff0000ff, eTA_AnchorType.Center, eTA_AnchorType.CenterBottom),
	};
	private TA_ButtonInfo[] imageButtonInfos	= {
		new TA_ButtonInfo("addButton",  "",  0,  0, 40, 40, eTA_AnchorType.RightBottom, eTA_AnchorType.RightBottom, "Textures/_Scene_Dummy/UI_DebugViewerTexture", "UI_FFButton" ),
		new TA_ButtonInfo("prevButton", "",100,  0, 40, 40, eTA_AnchorType.LeftBottom, eTA_AnchorType.LeftBottom, "Textures/_Scene_Dummy/UI_DebugViewerTexture", "UI_RewButton" ),
	};
	private TA_ButtonInfo[] buttonInfos	= {
		new TA_ButtonInfo("anim_01btn", "",   5, 0, 120, 40, eTA_AnchorType.CenterTop, eTA_AnchorType.CenterTop ),
		new TA_ButtonInfo("anim_02btn", "", 125, 0, 120, 40, eTA_AnchorType.CenterTop, eTA_AnchorType.CenterTop ),
		new TA_ButtonInfo("anim_03btn", "", 245, 0, 120, 40, eTA_AnchorType.CenterTop, eTA_AnchorType.CenterTop ),
		new TA_ButtonInfo("anim_04btn", "", 365, 0, 120, 40, eTA_AnchorType.CenterTop, eTA_AnchorType.CenterTop ),
		new TA_ButtonInfo("num1000btn", "1000",  0,  25,  60,  20, eTA_AnchorType.LeftTop, eTA_AnchorType.LeftTop ),
		new TA_ButtonInfo("num100btn", "100",  0,  45,  60,  20, eTA_AnchorType.LeftTop, eTA_AnchorType.LeftTop ),
		new TA_ButtonInfo("num10btn", "10",  0,  65,  60,  20, eTA_AnchorType.LeftTop, eTA_AnchorType.LeftTop ),
		new TA_ButtonInfo("num1btn", "1",  0,  85,  60,  20, eTA_AnchorType.LeftTop, eTA_AnchorType.LeftTop ),
		new TA_ButtonInfo("backScene", "戻る", 65,   0, 120, 40, eTA_AnchorType.LeftTop, eTA_AnchorType.LeftTop ),
	};
	/// <summary>
	/// Index into ADD_IMAGE_ID for the step that add and prev use; 3 gives a step of 1 until a num
	/// button is pressed. num1000btn through num1btn set it to 0 through 3, in the same order as
	/// the array.
	/// </summary>
	private int mAddImageIdIndex	= 3;
	private int[] ADD_IMAGE_ID = new int[] { 1000, 100, 10, 1 };

	/// <summary>
	/// Maps button name to animation name; UpdateAnimation treats a name missing here as a failed
	/// load. It is filled with Add, so running SetupAnimNameDict a second time throws on the
	/// duplicate keys.
	/// </summary>
	protected Dictionary<string, string> mAnimNameDict = new Dictionary<string, string>();

	// 警告文
	private string WARNING_TEXT {
		// Read only after a failed load, so it reports the number that was current when the
		// animation button was pressed.
		get {
			if (mImageNumber == null) {
				return "イメージ番号が生成されていません";
			}
			return "番号 " + mImageNumber.number + " はみつかりませんでした";
		}
	}

	// イメージ番号の初期値
	protected virtual int INITIAL_IMAGE_ID {
		// Virtual so a derived screen can start at another number; OnAwake assigns it to the
		// number view once.
		get {
			return 1001;
		}
	}

	/// <summary>
	/// シーンコントローラ破棄処理
	/// </summary>
	protected override void RemoveSubSceneController() {
		// Called by the base IE_ChangeScene after the fade-out; it removes the controller object
		// without the garbage collection and asset unload that the controller's own switch runs.
		PN_Scene_83_Controller.RemoveScene();
	}

	/// <summary>
	/// サブシーン切替処理
	/// </summary>
	protected override void ChangeSubScene(int subSceneId) {
		// The id is cast straight to the controller's SCENE enum, so it must be one of its values;
		// the switch itself happens on later FixedUpdate ticks, not here.
		PN_Scene_83_Controller.ChangeScene((PN_Scene_83_Controller.SCENE)subSceneId);
	}



	// Awake時
	protected override void OnAwake(){
		base.OnAwake();

		SetupLabel(mRoot, labelInfos);
		SetupButton(mRoot, imageButtonInfos);
		SetupButton(mRoot, buttonInfos);



		// テキスト用アトラスの読み込み
		LoadAtlas(NUMBER_RED_ATLAS_PATH);

		// イメージナンバーの生成
		mImageNumber = mRoot.AddView<ZUINumber>();
		// The LoadAtlas call just above fills this entry; without it this lookup throws
		// KeyNotFoundException.
		mImageNumber.SetAtlas(mAtlasDict[NUMBER_RED_ATLAS_PATH]);
		mImageNumber.AlignmentCenterBottom();
		mImageNumber.AnchorCenterBottom();
		mImageNumber.number = INITIAL_IMAGE_ID;

		// アニメマップの作成
		SetupAnimNameDict();
	}



	// アニメ名マップの作成
	protected virtual void SetupAnimNameDict( ) {
		mAnimNameDict.Add("anim_01btn", "Idle");
		mAnimNameDict.Add("anim_02btn", "Walk");
		mAnimNameDict.Add("anim_03btn", "Attack");
		mAnimNameDict.Add("anim_04btn", "Damage");

		ZUIButton btn;
		btn = mViewDict["anim_01btn"] as ZUIButton;
		btn.AddLabel("IDLE");
		btn = mViewDict["anim_02btn"] as ZUIButton;
		btn.AddLabel("WALK");
		btn = mViewDict["anim_03btn"] as ZUIButton;
		btn.AddLabel("ATTACK");
		btn = mViewDict["anim_04btn"] as ZUIButton;
		btn.AddLabel("DAMAGE");
	}



	// ボタン押下
	protected override void OnClicked(ZUIPointer p){
		// Only pointer events whose state is ZUIClickType.Always are handled; any other state is
		// ignored.
		if (p.state != (int)ZUIClickType.Always) {
			return;
		}

		switch ( p.name ) {
			case "addButton":	// イメージ番号を増やす
				// Example: number 1001 with step 1000 gives 2001; no upper bound is applied.
				mImageNumber.number = mImageNumber.number + ADD_IMAGE_ID[mAddImageIdIndex];
				break;

			case "prevButton":	// イメージ番号を減らす
				// Clamped at zero: number 500 with step 1000 gives -500, which Mathf.Max raises to
				// 0.
				mImageNumber.number = Mathf.Max(0f, mImageNumber.number - ADD_IMAGE_ID[mAddImageIdIndex]);
				break;

			// モーション表示指定
			case "anim_01btn":
				UpdateAnimButton( p );
				break;

			case "anim_02btn":
				UpdateAnimButton( p );
				break;

			case "anim_03btn":
				UpdateAnimButton( p );
				break;

			case "anim_04btn":
				UpdateAnimButton( p );
				break;

			case "num1000btn":
				mAddImageIdIndex = 0;
				UpdateNumButton( p.gameObject );
				break;

			case "num100btn":
				mAddImageIdIndex = 1;
				UpdateNumButton( p.gameObject );
				break;

			case "num10btn":
				mAddImageIdIndex = 2;
				UpdateNumButton( p.gameObject );
				break;

			case "num1btn":
				mAddImageIdIndex = 3;
				UpdateNumButton( p.gameObject );
				break;

			// 戻るボタン
			case "backScene":
				// Fades out, destroys the root view and then asks the controller for the main
				// page; the controller destroys this component on a later FixedUpdate.
				StartCoroutine(IE_ChangeSubScene((int)PN_Scene_83_Controller.SCENE.MainPage));

				break;
		}
	}



	// アニメーションボタン表示更新
	private void UpdateAnimButton( ZUIPointer p ) {
		GameObject obj = p.gameObject;
		ZUIButton btn = obj.GetComponent<ZUIButton>();
		// The highlight changes only when the pressed object carries a ZUIButton; the animation is
		// tried either way.
		if (btn) {
			// Resetting all four before tinting leaves only the last pressed animation button red,
			// even when its load then fails.
			ResetAnimButtonColor();

			btn.SetColor( 1.0f, 0.2f, 0.2f, 1.0f );

		}


		ZUILabel warning = mViewDict["warning"] as ZUILabel;
		// The warning label is created with empty text and is filled only on failure; a success
		// hides it again.
		if (UpdateAnimation(p.name)) {
			warning.visible = false;
		} else {
			warning.visible = true;
			warning.SetText(WARNING_TEXT);
		}
	}

	// アニメーション更新
	private bool UpdateAnimation(string animKey) {
		if (!mAnimNameDict.ContainsKey(animKey)) {
			return false;
		}

		// The number is cast to int for the lookup, and the button key is turned into its
		// animation name.
		SsAnimation animation = LoadAnimation((int)mImageNumber.number, mAnimNameDict[animKey]);
		// Returning before the destroy below keeps the previous sprite on screen when the new
		// number has no animation.
		if (animation == null) {
			return false;
		}

		if (mAnimView != null) {
			// At most one sprite view exists; the old one is destroyed before the new one is
			// created on the root.
			mAnimView.DestroyImmediate();
			mAnimView = null;
		}

		mAnimView = CreateSpriteView(mRoot, IMAGE_DP, animation, 0, false, false);
		mAnimView.AlignmentCenter();
		mAnimView.AnchorCenter();

		return true;
	}

	// アニメーションの読み込み
	protected virtual SsAnimation LoadAnimation( int tNumber, string tName ) {
		// Virtual hooks so a derived screen can load and build sprites another way; the defaults
		// hand off to PN_MonsterSprite.
		return PN_MonsterSprite.LoadAnimation(tNumber, tName);
	}

	// スプライトの作成
	protected virtual ZUIView CreateSpriteView(ZUIView tParent, float tDepth, SsAnimation tAnimation, int tRepeat, bool tHFlip, bool tVFlip) {
		return PN_MonsterSprite.CreateSpriteView(tParent, tDepth, tAnimation, tRepeat, tHFlip, tVFlip);
	}

	// アニメーションボタン表示色リセット
	private void ResetAnimButtonColor( ) {
		ZUIButton btn;
		btn = mViewDict["anim_01btn"] as ZUIButton;
		btn.SetColor( 1.0f, 1.0f, 1.0f, 1.0f );

		btn = mViewDict["anim_02btn"] as ZUIButton;
		btn.SetColor( 1.0f, 1.0f, 1.0f, 1.0f );

		btn = mViewDict["anim_03btn"] as ZUIButton;
		btn.SetColor( 1.0f, 1.0f, 1.0f, 1.0f );

		btn = mViewDict["anim_04btn"] as ZUIButton;
		btn.SetColor( 1.0f, 1.0f, 1.0f, 1.0f );
	}


	// イメージナンバー連加ボタン表示更新
	private void UpdateNumButton( GameObject pressObj ) {
		ZUIButton btn = pressObj.GetComponent<ZUIButton>();
		if (btn) {
			// Resetting all four first leaves exactly one step button highlighted, matching
			// mAddImageIdIndex.
			ResetNumButtonColor();

			btn.SetColor( 1.0f, 0.2f, 0.2f, 1.0f );
		}
	}

	// イメージナンバー連加ボタン表示リセット
	private void ResetNumButtonColor( ) {
		ZUIButton btn;
		btn = mViewDict["num1000btn"] as ZUIButton;
		btn.SetColor( 1.0f, 1.0f, 1.0f, 1.0f );

		btn = mViewDict["num100btn"] as ZUIButton;
		btn.SetColor( 1.0f, 1.0f, 1.0f, 1.0f );

		btn = mViewDict["num10btn"] as ZUIButton;
		btn.SetColor( 1.0f, 1.0f, 1.0f, 1.0f );

		btn = mViewDict["num1btn"] as ZUIButton;
		btn.SetColor( 1.0f, 1.0f, 1.0f, 1.0f );
	}
}
