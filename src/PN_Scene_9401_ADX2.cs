/*
 * Builds a test screen with four stacked buttons that start and stop background music and sounds
 * through PN_SoundADX. All four buttons share the single OnClick handler. OnClick tells them apart
 * only by the identity string set when each button is created, so each identity must match its
 * comparison in OnClick exactly.
 */
using UnityEngine;

/// <summary>
/// ＡＤＸ２実験用
/// </summary>
public class PN_Scene_9401_ADX2 : PN_SceneController
{
	private ZUIImage mRootBG;

	// Use this for initialization
	protected override void OnAwake()
	{
		mPlayScreen = PN_SceneManager.GetPlayScreen ();
		mRootBG = mPlayScreen.AddView<ZUIImage> ("Root");
		mRootBG.AlignmentCenter ();
		mRootBG.AnchorCenter ();
		mRootBG.SetSize (960, 640);
		mRootBG.SetColor (0xff001f00);
		
		// ＢＧＭの音楽はとりあえず止めておこう
		PN_SoundADX.StopBGM();
		
		ZUIButton tButton;
		
		//===============その他
		tButton = mRootBG.AddView<ZUIButton>();
		// Buttons sit 120 units apart on y: 0, 120, 240 and 360.
		tButton.SetLocation(0f, 0f);
		tButton.SetOnClickDelegate(OnClick);
		tButton.identity = "BGM PLAY";
		tButton.AddLabel("BGM PLAY" );
		
		tButton = mRootBG.AddView<ZUIButton>();
		tButton.SetLocation(0f, 120f);
		tButton.SetOnClickDelegate(OnClick);
		tButton.identity = "SE PLAY";
		tButton.AddLabel("SE PLAY" );
		
		tButton = mRootBG.AddView<ZUIButton>();
		tButton.SetLocation(0f, 240f);
		tButton.SetOnClickDelegate(OnClick);
		tButton.identity = "BGM STOP";
		tButton.AddLabel("BGM STOP" );

		tButton = mRootBG.AddView<ZUIButton>();
		tButton.SetLocation(0f, 360f);
		tButton.SetOnClickDelegate(OnClick);
		tButton.identity = "SE STOP";
		tButton.AddLabel("SE STOP" );

		
	}
	private void OnClick(ZUIPointer p)
	{
		// Only the Always click state acts; any other pointer state, or an identity matching none
		// of the four strings, does nothing.
		if(p.state == (int)ZUIClickType.Always){
			if(p.identity == "BGM PLAY"){
				PN_SoundADX.PlayBGM( (int)PN_SoundADX.BGM.Opening , true );
			}
			else if(p.identity == "SE PLAY"){
				PN_SoundADX.PlayJINGLE( (int)PN_SoundADX.JINGLE.Completion_of_the_synthesis_a_great_success );
			}
			else if(p.identity == "BGM STOP"){
				PN_SoundADX.StopBGM();
			}
			else if(p.identity == "SE STOP"){
				PN_SoundADX.StopSEAll();
			}
		}
	}
}
