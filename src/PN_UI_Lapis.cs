/*
 * Shows the player's lapis count at the top right of the screen, but only once the tutorial has
 * reached BattleResult. Create or CreateCustom2 builds the counter panel and slides it in. The
 * panel holds a base bar, an animated icon, a help press area, a number label and, when a shop
 * delegate is given, a plus button. mPlayerOrb holds the value currently shown. UpdateLapis
 * compares it with PN_Player.playerOrb and plays a falling-number coroutine when the count drops.
 * SetLapis and AddLapis change the shown value directly. GetLapisString clamps the value and
 * groups it in threes for display.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 画面に表示するラピス数の表示用クラス
/// </summary>
public class PN_UI_Lapis
{
	/// <summary>
	/// Receives 1000 from OnClick when the plus button is pressed.
	/// </summary>
	public delegate void OnLapisShopDelegate(int tId);
	private OnLapisShopDelegate mOnLapisShopDelegate;
	public OnLapisShopDelegate onLapisShopDelegate
	{
		get { return mOnLapisShopDelegate; }
		set { mOnLapisShopDelegate = value; }
	}

	/// <summary>
	/// Largest value drawn; anything above shows as "9 999 999".
	/// </summary>
	private const int mCounterStop = 9999999;
	private ZUIAtlas mNumberAtlas;
	
	private Texture2D mValueBase;
	private ZUILabel mOrbView;

	private ZUIView mBase;
	/// <summary>
	/// Lapis count currently shown, which can differ from PN_Player.playerOrb until UpdateLapis or
	/// SetLapis brings them together.
	/// </summary>
	private int mPlayerOrb;

	public ZUILabel number
	{
		get { return mOrbView; }
	}

	/// <summary>
	/// Determines whether is tutorial display permit.
	/// チュートリアル時の表示許可の判定
	/// </summary>
	/// <value><c>true</c> if is tutorial display permit; otherwise, <c>false</c>.</value>
	private bool IsTutorialDisplayPemit
	{
		// The counter only appears once the tutorial has reached BattleResult; before that
		// every public method returns without doing anything.
		get { return eTutorialStatus.BattleResult <= PN_TutorialManager.Instance.currentStatus; }
	}

	/// <summary>
	/// Creates the rapis label.
	/// </summary>
	/// <param name="tParent">T parent.</param>
	private void CreateRapisLabel(ZUIView tParent)
	{
		// Right-aligned 40 units in from the base's right edge, leaving room for the plus button.
		mOrbView = tParent.AddView<ZUILabel>("OrbNumber");
		mOrbView.AlignmentRightCenter();
		mOrbView.AnchorRightCenter();
		mOrbView.SetLocation(-40, 2);
		mOrbView.SetText(GetLapisString());
		mOrbView.SetFontSize(24);
		mOrbView.SetColor(0xfffffee7);
		mOrbView.SetEffectColor(0xff390b00);
		mOrbView.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
		mOrbView.SetShadowScale(2f, 2f);
	}
	
	/// <summary>
	/// Create the specified tParent, tDepth and tDelegate.
	/// </summary>
	/// <param name="tParent">T parent.</param>
	/// <param name="tDepth">T depth.</param>
	/// <param name="tDelegate">T delegate.</param>
	public void Create(ZUIView tParent, float tDepth,
					   OnLapisShopDelegate tDelegate)
	{
		// Before the tutorial stage nothing is built and mBase stays null. UpdateLapis, SetLapis
		// and AddLapis make the same check, and HideAnimation checks mBase.
		if(!IsTutorialDisplayPemit)	return;

		// The atlas and base texture must be loaded before the panel uses mValueBase.
		mOnLapisShopDelegate = tDelegate;
		// 画像系初期化(アイコン生成前に実行)
		CreateImageResources();
		
		mBase = tParent.AddView<ZUIView>("Orb");
		mBase.AlignmentRightTop();
		mBase.AnchorRightTop();
		mBase.SetLocation(-215, 64);
		mBase.SetDepth(tDepth);
		
		ZUIImage tBase = mBase.AddView<ZUIImage>("OrbBase");
		tBase.AlignmentLeftTop();
		tBase.AnchorLeftTop();
		tBase.SetLocation(20, 0);
		tBase.SetTexture(mValueBase);
		tBase.SetBorder(14, 14, 0, 0);
		tBase.SetSize(182.0f, 32.0f);
		tBase.SetColor(0xffffffff);

		ZUIView tIcon = tBase.AddView<ZUIView>("OrbIcon");
		tIcon.AlignmentLeftCenter();
		tIcon.AnchorLeftCenter();
		tIcon.SetLocation(-19, 0);
		tIcon.SetSize(38.0f, 38.0f);
		
		// The icon is a looping sprite animation; PlayCount 0 is set together with PlayAtStart.
		SsAnimation ssAnimation = PN_Resources.Load("Animation/UI/Lapis", "lapis_r0_ssa", typeof(SsAnimation)) as SsAnimation;
		
		SsSprite ssSprite = tIcon.gameObject.AddComponent<SsSprite>();
		ssSprite.Animation = null;
		ssSprite.Animation = ssAnimation;
		ssSprite.PlayAtStart = true;
		ssSprite.PlayCount = 0;
		ssSprite.Play();

		PN_UI_HelpButton tButton = tBase.AddView<PN_UI_HelpButton>("pn_button");
		tButton.AlignmentCenter();
		tButton.AnchorCenter();
		tButton.SetTexture(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(Texture2D)) as Texture2D);
		tButton.depth = -1f;
		tButton.SetLocation(0, 0);
		tButton.SetSize(tBase.size);
		// The name "Lapis_Icon" is the help table key the help button looks up when pressed.
		tButton.name = "Lapis_Icon";

		tButton.SetColliderScale(1.3f, 1.3f);
		
		CreateRapisLabel(tBase);
		
		// Records the starting value so that the first UpdateLapis has a baseline to compare
		// against.
		mPlayerOrb	= PN_Player.playerOrb;
		
		// 購入ボタン用意
		if(tDelegate != null)
		{
			// ボタン
			Texture2D tBuyButtonTexture = PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/plus_icon", typeof(Texture2D)) as Texture2D;

			// The plus button sits on its own screen at camera depth 40, sized to the plus
			// texture.
			ZUIScreen tOrbBuyScreen = tBase.AddView<ZUIScreen >("Orb Buy Screen");
			tOrbBuyScreen.AlignmentRightBottom();
			tOrbBuyScreen.AnchorRightBottom();
			tOrbBuyScreen.SetLocation(10, 5);
			tOrbBuyScreen.SetSize(tBuyButtonTexture.width, tBuyButtonTexture.height);
			tOrbBuyScreen.cameraDepth = 40.0f;
			
			PN_Button tBuyButton = tOrbBuyScreen.AddView<PN_Button>("Orb Buy Button");
			// The plus button is tied to the StartBattle tutorial step; CreateCustom2 does not set
			// this.
			tBuyButton.SetTutorialThresold(eTutorialStatus.StartBattle);
			tBuyButton.AlignmentCenter();
			tBuyButton.AnchorCenter();
			tBuyButton.SetLocation(0, 0);
			tBuyButton.SetDepth(-2);
			tBuyButton.SetTexture(tBuyButtonTexture);
			tBuyButton.SetOnClickDelegate(OnClick);
			tBuyButton.SetIdentity("OrbBuy");
			tBuyButton.se = PN_SoundADX.OK; // ボタン押した時
			// Taps on the plus button stop there and do not reach the help area underneath;
			// CreateCustom2 leaves this at its default.
			tBuyButton.interaction.throwToParent = false;
			tBuyButton.SetColliderScale(1.5f);
		}

		ZUIMotion tBaseMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tBaseMotion.duration = 0.4f;
		tBaseMotion.location.enabled = true;
		// Slides in from 150 units to the right of the final position over 0.4 s.
		tBaseMotion.location.SetStart(150f, 0);
		tBaseMotion.location.SetEnd(0.0f, 0);
		tBaseMotion.location.delay = 0.0f;
		tBaseMotion.location.curve = ZUICurve.EaseOut;
		tBaseMotion.location.place = ZUIPlace.RelativeAndReplace;
		mBase.transition.Play(tBaseMotion);
	}

	/// <summary>
	/// Create the specified tParent, tDepth and tDelegate.
	/// </summary>
	/// <param name="tParent">T parent.</param>
	/// <param name="tDepth">T depth.</param>
	/// <param name="tDelegate">T delegate.</param>
	public void CreateCustom2(ZUIView tParent, float tDepth,
							  OnLapisShopDelegate tDelegate)
	{
		// Same panel as Create, set 44 units higher (y 20) and sliding in from 100 units below.
		if(!IsTutorialDisplayPemit)	return;

		mOnLapisShopDelegate = tDelegate;
		// 画像系初期化(アイコン生成前に実行)
		CreateImageResources();
		
		mBase = tParent.AddView<ZUIView>("Orb");
		mBase.AlignmentRightTop();
		mBase.AnchorRightTop();
		mBase.SetLocation(-215, 20);
		mBase.SetDepth(tDepth);
		
		ZUIImage tBase = mBase.AddView<ZUIImage>("OrbBase");
		tBase.AlignmentLeftTop();
		tBase.AnchorLeftTop();
		tBase.SetLocation(20, 0);
		tBase.SetTexture(mValueBase);
		tBase.SetBorder(14, 14, 0, 0);
		tBase.SetSize(182.0f, 32.0f);
		tBase.SetColor(0xffffffff);

		ZUIView tIcon = tBase.AddView<ZUIView>("OrbIcon");
		tIcon.AlignmentLeftCenter();
		tIcon.AnchorLeftCenter();
		tIcon.SetLocation(-19, 0);
		tIcon.SetSize(38.0f, 38.0f);
		
		SsAnimation ssAnimation = PN_Resources.Load("Animation/UI/Lapis", "lapis_r0_ssa", typeof(SsAnimation)) as SsAnimation;
		
		SsSprite ssSprite = tIcon.gameObject.AddComponent<SsSprite>();
		ssSprite.Animation = null;
		ssSprite.Animation = ssAnimation;
		ssSprite.PlayAtStart = true;
		ssSprite.PlayCount = 0;
		ssSprite.Play();

		PN_UI_HelpButton tButton = tBase.AddView<PN_UI_HelpButton>("pn_button");
		tButton.AlignmentCenter();
		tButton.AnchorCenter();
		tButton.SetTexture(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(Texture2D)) as Texture2D);
		tButton.depth = -1f;
		tButton.SetLocation(0, 0);
		tButton.SetSize(tBase.size);
		tButton.name = "Lapis_Icon";

		tButton.SetColliderScale(1.3f, 1.3f);
		
		CreateRapisLabel(tBase);
		
		mPlayerOrb = PN_Player.playerOrb;
		
		// 購入ボタン用意
		if(tDelegate != null)
		{
			// ボタン
			Texture2D tBuyButtonTexture = PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/plus_icon", typeof(Texture2D)) as Texture2D;

			ZUIScreen tOrbBuyScreen = tBase.AddView<ZUIScreen >("Orb Buy Screen");
			tOrbBuyScreen.AlignmentRightBottom();
			tOrbBuyScreen.AnchorRightBottom();
			tOrbBuyScreen.SetLocation(10, 5);
			tOrbBuyScreen.SetSize(tBuyButtonTexture.width, tBuyButtonTexture.height);
			tOrbBuyScreen.cameraDepth = 40.0f;
			
			PN_Button tBuyButton = tOrbBuyScreen.AddView<PN_Button>("Orb Buy Button");
			tBuyButton.AlignmentCenter();
			tBuyButton.AnchorCenter();
			tBuyButton.SetLocation(0, 0);
			tBuyButton.SetDepth(-2);
			tBuyButton.SetTexture(tBuyButtonTexture);
			tBuyButton.SetOnClickDelegate(OnClick);
			tBuyButton.SetIdentity("OrbBuy");
			tBuyButton.se = PN_SoundADX.OK; // ボタン押した時
			tBuyButton.SetColliderScale(1.5f);
		}

		ZUIMotion tBaseMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tBaseMotion.duration = 0.4f;
		tBaseMotion.location.enabled = true;
		tBaseMotion.location.SetStart(0, -100);
		tBaseMotion.location.SetEnd(0.0f, 0);
		tBaseMotion.location.delay = 0.0f;
		tBaseMotion.location.curve = ZUICurve.EaseOut;
		tBaseMotion.location.place = ZUIPlace.RelativeAndReplace;
		mBase.transition.Play(tBaseMotion);
	}

	/// <summary>
	/// Raises the click event.
	/// </summary>
	/// <param name="p">P.</param>
	private void OnClick(ZUIPointer p)
	{
		// Only the plus button carries this identity, and it is wired only when a delegate was
		// supplied.
		if(p.identity.Equals("OrbBuy"))
		{
			onLapisShopDelegate(1000);
		}
	}

	/// <summary>
	/// Creates the image resources.
	/// </summary>
	private void CreateImageResources()
	{
		mValueBase	= PN_Resources.Load("Textures/_Scene_Common/", "UI_Value_Base", typeof(Texture2D)) as Texture2D;

		// Number atlas for the falling lapis number: the money counter's strip, ten glyphs 24 wide.
		mNumberAtlas	= ScriptableObject.CreateInstance<ZUIAtlas>();
		mNumberAtlas.name	= "Number";
		mNumberAtlas.SetTexture(PN_Resources.Load("Textures/_Scene_Common/", "UI_Orb_Money_Number", typeof(Texture2D)) as Texture2D);
		for (int i = 0; i < 10; i++)
		{
			// Glyph i starts at 24·i+2 and is 20 wide, so '3' covers x 74–94 at the texture's full
			// height.
			mNumberAtlas.Add(i.ToString(), 24.0f * i + 2.0f, 0.0f, 20.0f, mNumberAtlas.texture.height);
		}
	}

	/// <summary>
	/// Hides the animation.
	/// </summary>
	/// <param name="flg">If set to <c>true</c> document.</param>
	/// <param name="delay">Delay.</param>
	public void HideAnimation(bool flg, float delay)
	{
		// Does nothing if the panel was never built.
		if(mBase == null)	return;

		ZUIMotion tBaseMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tBaseMotion.duration = 0.4f;
		tBaseMotion.location.enabled = true;
		// true slides the panel 220 units to the right and false 220 to the left, relative to
		// where it is now, after the given delay.
		if(flg == true)
		{
			tBaseMotion.location.SetStart(0f, 0);
			tBaseMotion.location.SetEnd(220, 0);
		}
		else
		{
			tBaseMotion.location.SetStart(0f, 0);
			tBaseMotion.location.SetEnd(-220, 0);
		}

		tBaseMotion.location.delay = delay;
		tBaseMotion.location.curve = ZUICurve.EaseOut;
		tBaseMotion.location.place = ZUIPlace.RelativeAndReplace;
		mBase.transition.Play(tBaseMotion);
	}

	/// <summary>
	/// ラピス表示の更新
	/// </summary>
	public void UpdateLapis()
	{
		if(!IsTutorialDisplayPemit)	return;

		// Runs only when the shown value and the player value differ.
		if(mPlayerOrb != PN_Player.playerOrb)
		{
			if(mPlayerOrb > PN_Player.playerOrb)
			{
				// A drop animates only while the panel is active; otherwise mPlayerOrb keeps its
				// old value and the drop is handled on a later call.
				if(mBase.GetActive())
				{
					mBase.StartCoroutine(IE_DecLapis());
				}
			}else{
				// On a rise only the label text changes; mPlayerOrb keeps its old value.
				mOrbView.text = GetLapisString();
			}
		}
	}

	/// <summary>
	/// ラピスが減るのを演出するやつ
	/// </summary>
	/// <returns>The lapis.</returns>
	private IEnumerator IE_DecLapis()
	{
		ZUINumber tDecLapisView	= mOrbView.AddView<ZUINumber>("DelLapisNumber");
		tDecLapisView.AlignmentRightCenter();
		tDecLapisView.AnchorRightCenter();
		tDecLapisView.SetLocation(0, 0);
		tDecLapisView.SetAtlas(mNumberAtlas);
		// Shows the signed difference, negative for a drop. Example: 500 → 300 shows -200, one
		// depth step below the label.
		tDecLapisView.SetNumber(PN_Player.playerOrb - mPlayerOrb);
		tDecLapisView.depth = (mOrbView.depth-1);

		mOrbView.SetText(GetLapisString());
		// The label and mPlayerOrb are updated at once, before the motion runs, so later
		// UpdateLapis calls do not start this again.
		mPlayerOrb = PN_Player.playerOrb;

		// スライド移動
		ZUIMotion tSlideMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tSlideMotion.duration = 0.4f;
		tSlideMotion.location.enabled = true;
		tSlideMotion.location.SetStart(0.0f, 0);
		// The number drops 30 units and fades to 0 over 0.4 s.
		tSlideMotion.location.SetEnd(0.0f, -30);
		tSlideMotion.location.delay = 0.0f;
		tSlideMotion.location.curve = ZUICurve.Linear;
		tSlideMotion.location.place = ZUIPlace.RelativeAndReplace;

		// フェード
		tSlideMotion.alpha.enabled = true;
		tSlideMotion.alpha.SetStart(1.0f);
		tSlideMotion.alpha.SetEnd(0f);
		tSlideMotion.alpha.delay = 0.0f;
		tSlideMotion.alpha.curve = ZUICurve.Linear;
		tSlideMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
		
		tDecLapisView.transition.Add("Remove", tSlideMotion);
		tDecLapisView.transition.Play("Remove");
		
		// Polls once per frame until the transition stops, then destroys the floating number.
		while(true)
		{
			if(!tDecLapisView.transition.isPlaying)
			{
				tDecLapisView.Destroy();
				break;
			}
			yield return null;
		}
		// 移動が終わったら削除
		yield return null;
	}
	
	/// <summary>
	/// ラピスを直接設定
	/// </summary>
	/// <param name='tMoney'>
	/// T money.
	/// </param>
	public void SetLapis(int tMoney)
	{
		if(!IsTutorialDisplayPemit)	return;

		// The shown value is set to tMoney without reading PN_Player.playerOrb.
		mPlayerOrb = tMoney;
		mOrbView.text = GetLapisString(tMoney);
	}
	
	/// <summary>
	/// ラピスを足します
	/// </summary>
	/// <param name='tMoney'>
	/// T money.
	/// </param>
	public void AddLapis(int tMoney)
	{
		if(!IsTutorialDisplayPemit)	return;

		// Adds to the shown value, not to PN_Player.playerOrb; the next UpdateLapis compares the
		// two again.
		mPlayerOrb += tMoney;
		mOrbView.text = GetLapisString(mPlayerOrb);
	}
	
	/// <summary>
	/// 文字列化するときに少し手を加える
	/// </summary>
	/// <returns>
	/// The lapis string.
	/// </returns>
	private string GetLapisString()
	{
		string tMoneyString;
		// Values above mCounterStop are shown as mCounterStop, and negative values as 0.
		if(PN_Player.playerOrb > mCounterStop)
		{
			tMoneyString = string.Empty + mCounterStop;
		}
		else if(PN_Player.playerOrb < 0)
		{
			tMoneyString = string.Empty + 0;
		}
		else
		{
			tMoneyString = string.Empty + PN_Player.playerOrb;
		}
		
		string tReturnText = tMoneyString;
		
		// A digit string of length n gets (n-1)/3 spaces, each placed 3·(i+1) characters from the
		// right of the original string. Example: "1234567" becomes "1234 567" and then "1 234
		// 567"; "123" gets none.
		for(int i = 0; i < (tMoneyString.Length - 1) / 3; i++)
		{
			tReturnText = tReturnText.Insert(tMoneyString.Length - (3 * (i + 1)), " ");
		}

		return tReturnText;
	}

	/// <summary>
	/// Same clamping and grouping as GetLapisString(), but for a value passed in rather than the
	/// player's current one.
	/// </summary>
	private string GetLapisString(int tLapis)
	{
		string tMoneyString;
		if(tLapis > mCounterStop)
		{
			tMoneyString = string.Empty + mCounterStop;
		}
		else if(tLapis < 0)
		{
			tMoneyString = string.Empty + 0;
		}
		else
		{
			tMoneyString = string.Empty + tLapis;
		}
		
		string tReturnText = tMoneyString;
		
		for(int i = 0; i < (tMoneyString.Length - 1) / 3; i++)
		{
			tReturnText = tReturnText.Insert(tMoneyString.Length - (3 * (i + 1)), " ");
		}
		
		return tReturnText;
	}
}
