/*
 * Shows the test menu: two labels, a column of buttons and a drum-roll number. Five buttons start
 * the base coroutine IE_ChangeSubScene with an id that ChangeSubScene casts to
 * PN_Scene_83_Controller.SCENE. The other two change the drum-roll number by 10 either way, and
 * OnFixedUpdate advances it each fixed step.
 */
using UnityEngine;

public class PN_Scene_8300_TestWelvorio : PN_Scene_83_TestWelvorioBase {

	private TA_LabelInfo[] labelInfos = {
		new TA_LabelInfo("select", 0.0f,  -12.0f, 48.0f, "セレクトモード"  , 0xffffffff, ZUIRenderer.ZUIEffectType.Outline, 0xff0000ff, eTA_AnchorType.Center, eTA_AnchorType.CenterBottom),
		new TA_LabelInfo("hogehoge" , 0.0f, -100.0f, 48.0f, "ほげほげ", 0xffffffff, ZUIRenderer.ZUIEffectType.Outline, 0xff0000ff, eTA_AnchorType.Center, eTA_AnchorType.CenterBottom),
	};

	/// <summary>
	/// Buttons are anchored left-top and stacked 45 units apart, from y 130 to y 400.
	/// </summary>
	private TA_ButtonInfo[] buttonInfos = {
		new TA_ButtonInfo("MonsterButton"       , "モンスター"    , 100f, 130f, 140f, 40f, eTA_AnchorType.LeftTop  , eTA_AnchorType.Center),
		new TA_ButtonInfo("FortressButton"      , "要塞"          , 100f, 175f, 140f, 40f, eTA_AnchorType.LeftTop  , eTA_AnchorType.Center),
		new TA_ButtonInfo("ParabolicButton"     , "放物線テスト"  , 100f, 220f, 140f, 40f, eTA_AnchorType.LeftTop  , eTA_AnchorType.Center),
		new TA_ButtonInfo("DragButton"          , "ドラッグ"      , 100f, 265f, 140f, 40f, eTA_AnchorType.LeftTop  , eTA_AnchorType.Center),
		new TA_ButtonInfo("TabViewButton"       , "TAB"           , 100f, 310f, 140f, 40f, eTA_AnchorType.LeftTop  , eTA_AnchorType.Center),
		new TA_ButtonInfo("DrumNumUpButton"     , "ドラム数字上昇", 100f, 355f, 140f, 40f, eTA_AnchorType.LeftTop  , eTA_AnchorType.Center),
		new TA_ButtonInfo("DrumNumDownButton"   , "ドラム数字下降", 100f, 400f, 140f, 40f, eTA_AnchorType.LeftTop  , eTA_AnchorType.Center),
	};


		protected override void RemoveSubSceneController() { PN_Scene_83_Controller.RemoveScene(); }
		protected override void ChangeSubScene(int subSceneId) { PN_Scene_83_Controller.ChangeScene((PN_Scene_83_Controller.SCENE)subSceneId); }

		
		private const string NUMBER_BULE_ATLAS_PATH = "Textures/_Scene_30_Game/number_blue";
		private PN_UI_DrumRollNumber mDRNumTex;
		
		protected override void OnAwake()
		{
			base.OnAwake();

			SetupLabel(mRoot, labelInfos);
			SetupButton(mRoot, buttonInfos);


			//　ドラムロール数字を作る
			LoadAtlas(NUMBER_BULE_ATLAS_PATH);
			mDRNumTex = new PN_UI_DrumRollNumber();
			mDRNumTex.Create( mRoot ,mAtlasDict[NUMBER_BULE_ATLAS_PATH] ,98 );
		}
		
		protected override void OnFixedUpdate()
		{
			//　ドラムロール数字の更新
			mDRNumTex.Update();
		}
		
		protected override void OnClicked(ZUIPointer p)
		{
			// Presses, holds and other pointer states are ignored; only a completed click acts.
			if (p.state != (int)ZUIEvent.State.Click) {
				return;
			}
			switch (p.name) {
			case "MonsterButton":
				// The number passed is the sub-scene id, e.g. 5 becomes
				// (PN_Scene_83_Controller.SCENE)5 in ChangeSubScene.
				StartCoroutine(IE_ChangeSubScene(5));
				break;
			case "FortressButton":
				StartCoroutine(IE_ChangeSubScene(1));
				break;
			case "ParabolicButton":
				StartCoroutine(IE_ChangeSubScene(2));
				break;
			case "DragButton":
				StartCoroutine(IE_ChangeSubScene(3));
				break;
			case "TabViewButton":
				StartCoroutine(IE_ChangeSubScene(4));
				break;
			case "DrumNumUpButton":
				// The up button passes +10 and the down button -10, each with 0.5f as the second
				// argument.
				mDRNumTex.Add(10, 0.5f);
				break;
			case "DrumNumDownButton":
				mDRNumTex.Add(-10, 0.5f);
				break;
			}
		}
		
}
