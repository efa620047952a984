/*
 * Shows the player's gacha ticket count in a framed label with a looping ticket icon, sliding it
 * in when it is created. Create and CreateCustom2 build the same view tree and differ only in
 * position and entry direction. mPlayerTicket keeps the count currently on screen. UpdateTicket
 * compares it with PN_Player.gachaTicketNum: a drop starts a coroutine that floats the difference
 * up and fades it out, and a rise only rewrites the label. Every displayed number is clamped to
 * 0..9999999 and grouped in threes with spaces.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// チケット（ソウル）UI.
/// </summary>
public class PN_UI_Ticket
{
	/// <summary>
	/// Called from OnClick with an id when the buy button is pressed.
	/// </summary>
	public delegate void OnTicketShopDelegate(int tId);
	public OnTicketShopDelegate onTicketShopDelegate {
		get{ return this.mOnTicketShopDelegate; }
		set{ this.mOnTicketShopDelegate = value; }
	}

	/// <summary>
	/// Upper display limit. Larger counts show as this value, and negative counts show as 0.
	/// </summary>
	const int mCounterStop = 9999999;		// カウンタの停止値.
	ZUIAtlas mNumberAtlas;					// 数値アトラス.
	Texture2D mValueBase;					// 枠テクスチャ.
	ZUILabel mTicketView;					// チケット表示文字.
	OnTicketShopDelegate mOnTicketShopDelegate;	// チケットショップ開くためのデリゲート.
	ZUIView mBase;							// 管理用ビュー.
	/// <summary>
	/// Count on screen. UpdateTicket compares it with the player's count; SetTicket and AddTicket
	/// change it directly.
	/// </summary>
	int mPlayerTicket;						// UI側で管理するチケット数.

	/// <summary>
	/// チケット数ラベル.
	/// </summary>
	public ZUILabel number {
		get {return mTicketView;}
	}

	/// <summary>
	/// チケット数を表示するラベル生成.
	/// </summary>
	void CreateTicketLabel( ZUIView tParent ) {
		// The first text comes from PN_Player.gachaTicketNum, not from mPlayerTicket.
		mTicketView = tParent.AddView<ZUILabel>( "TicketNumber" );
		mTicketView.AlignmentRightCenter();
		mTicketView.AnchorRightCenter();
		mTicketView.SetLocation( -40, 2 );
		mTicketView.SetText( GetTicketString() );
		mTicketView.SetFontSize( 24.0f );
		mTicketView.SetColor( 0xfffffee7 );
		mTicketView.SetEffectColor( 0xff390b00 );
		mTicketView.SetEffectType( ZUIRenderer.ZUIEffectType.StrongOutline );
		mTicketView.SetShadowScale( 2.0f, 2.0f );
	}

	/// <summary>
	/// 生成処理.
	/// </summary>
	public void Create( ZUIView tParent, float tDepth, OnTicketShopDelegate tDelegate ) {
		// The delegate and the images must be in place before the views are built, because the
		// frame uses mValueBase.
		mOnTicketShopDelegate = tDelegate;

		// 画像のロード.
		CreateImageResources();

		// 管理用ビューの生成.
		mBase = tParent.AddView<ZUIView>("Ticket");
		mBase.AlignmentRightTop();
		mBase.AnchorRightTop();
		// The view sits 235 units in from the parent's right edge and 64 down from its top. The
		// entry motion slides it in from 150 units to the right.
		mBase.SetLocation( -235, 64 );
		mBase.SetDepth( tDepth );

		// 背景枠部分.
		ZUIImage tValueBaseObj = mBase.AddView<ZUIImage>( "TicketBase" );
		tValueBaseObj.AlignmentLeftTop();
		tValueBaseObj.AnchorLeftTop();
		tValueBaseObj.SetLocation( 20, 0 );
		tValueBaseObj.SetTexture( mValueBase );
		tValueBaseObj.SetBorder( 14, 14, 0, 0 );
		tValueBaseObj.SetSize( 182, 32 );
		tValueBaseObj.SetColor( 0xffffffff );

		// チケットアイコン画像生成.
		ZUIView tViewTicketIcon = tValueBaseObj.AddView<ZUIView>( "TicketIcon" );
		tViewTicketIcon.AlignmentLeftCenter();
		tViewTicketIcon.AnchorLeftCenter();
		tViewTicketIcon.SetLocation( -10, 0 );
		tViewTicketIcon.SetSize( 38, 38 );
		// SSア.
		SsAnimation tAnim = PN_Resources.Load( "Animation/UI/Ticket", "ticket_01_ssa", typeof(SsAnimation) ) as SsAnimation;
		// The icon's SpriteStudio sprite starts playing at once with PlayCount 0.
		SsSprite tSSTicketIcon = tViewTicketIcon.gameObject.AddComponent<SsSprite>();
		tSSTicketIcon.Animation = null;
		tSSTicketIcon.Animation = tAnim;
		tSSTicketIcon.PlayAtStart = true;
		tSSTicketIcon.PlayCount = 0;
		tSSTicketIcon.Play();

		// Ticketを表示するlabel生成.
		CreateTicketLabel( tValueBaseObj );

		// チケット補正値の保存.
		mPlayerTicket = PN_Player.gachaTicketNum;

		// 登場演出.
		ZUIMotion tOpenMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tOpenMotion.duration = 0.4f;
		tOpenMotion.location.enabled = true;
		tOpenMotion.location.SetStart( 150.0f, 0.0f );
		tOpenMotion.location.SetEnd( 0.0f, 0.0f );
		tOpenMotion.location.delay = 0.0f;
		tOpenMotion.location.curve = ZUICurve.EaseOut;
		tOpenMotion.location.place = ZUIPlace.RelativeAndReplace;
		mBase.transition.Play( tOpenMotion );
	}

	/// <summary>
	/// カスタムの位置に表示する
	/// </summary>
	public void CreateCustom2( ZUIView tParent, float tDepth, OnTicketShopDelegate tDelegate ) {
		// Same as Create, but placed 625 units in from the right edge and 20 down, and entering
		// from 100 units above.
		mOnTicketShopDelegate = tDelegate;

		// 画像のロード.
		CreateImageResources();

		// 管理用ビューの生成.
		mBase = tParent.AddView<ZUIView>("Ticket");
		mBase.AlignmentRightTop();
		mBase.AnchorRightTop();
		mBase.SetLocation( -625, 20 );
		mBase.SetDepth( tDepth );

		// 背景枠部分.
		ZUIImage tValueBaseObj = mBase.AddView<ZUIImage>( "TicketBase" );
		tValueBaseObj.AlignmentLeftTop();
		tValueBaseObj.AnchorLeftTop();
		tValueBaseObj.SetLocation( 20, 0 );
		tValueBaseObj.SetTexture( mValueBase );
		tValueBaseObj.SetBorder( 14, 14, 0, 0 );
		tValueBaseObj.SetSize( 182, 32 );
		tValueBaseObj.SetColor( 0xffffffff );

		// チケットアイコン画像生成.
		ZUIView tViewTicketIcon = tValueBaseObj.AddView<ZUIView>( "TicketIcon" );
		tViewTicketIcon.AlignmentLeftCenter();
		tViewTicketIcon.AnchorLeftCenter();
		tViewTicketIcon.SetLocation( -10, 0 );
		tViewTicketIcon.SetSize( 38, 38 );
		// SSア.
		SsAnimation tAnim = PN_Resources.Load( "Animation/UI/Ticket", "ticket_01_ssa", typeof(SsAnimation) ) as SsAnimation;
		SsSprite tSSTicketIcon = tViewTicketIcon.gameObject.AddComponent<SsSprite>();
		tSSTicketIcon.Animation = null;
		tSSTicketIcon.Animation = tAnim;
		tSSTicketIcon.PlayAtStart = true;
		tSSTicketIcon.PlayCount = 0;
		tSSTicketIcon.Play();

		// Ticketを表示するlabel生成.
		CreateTicketLabel( tValueBaseObj );

		// チケット補正値の保存.
		mPlayerTicket = PN_Player.gachaTicketNum;

		// 登場演出.
		ZUIMotion tOpenMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tOpenMotion.duration = 0.4f;
		tOpenMotion.location.enabled = true;
		tOpenMotion.location.SetStart( 0.0f, -100.0f );
		tOpenMotion.location.SetEnd( 0.0f, 0.0f );
		tOpenMotion.location.delay = 0.0f;
		tOpenMotion.location.curve = ZUICurve.EaseOut;
		tOpenMotion.location.place = ZUIPlace.RelativeAndReplace;
		mBase.transition.Play( tOpenMotion );
	}

	void OnClick( ZUIPointer p ) {
		// Only a pointer whose identity is "TicketBuy" opens the shop, passing the fixed id 1000.
		if ( p.identity.Equals("TicketBuy") ) {
			onTicketShopDelegate(1000);
		}
	}

	/// <summary>
	/// 画像のロード
	/// </summary>
	void CreateImageResources() {
		// レザー背景テクスチャ.
		mValueBase = PN_Resources.Load( "Textures/_Scene_Common/", "UI_Value_Base", typeof(Texture2D) ) as Texture2D;

		// 数値アトラス (the money counter's number strip: ten glyphs 24 wide, 2 trimmed on each side).
		mNumberAtlas = ScriptableObject.CreateInstance<ZUIAtlas>();
		mNumberAtlas.name = "Number";
		mNumberAtlas.SetTexture( PN_Resources.Load( "Textures/_Scene_Common/", "UI_Orb_Money_Number", typeof(Texture2D) ) as Texture2D );
		for( int i = 0; i < 10; ++i ) {
			// Each digit key "0" to "9" maps to its slice; for example "7" starts at x = 24*7+2 =
			// 170.
			mNumberAtlas.Add( i.ToString(), 24.0f * i + 2.0f, 0.0f, 20.0f, mNumberAtlas.texture.height );
		}
	}

	/// <summary>
	/// 非ページフラグ変更時のモーション処理.
	/// </summary>
	public void HideAnimation( bool flg, float delay ) {
		// 移動モーション.
		ZUIMotion tOpenMotion = ScriptableObject.CreateInstance<ZUIMotion>();

		tOpenMotion.duration = 0.4f;
		tOpenMotion.location.enabled = true;
		// true slides the view 220 units right of where it is now, and false slides it 220 units
		// left.
		if( flg ) {
			tOpenMotion.location.SetStart( 0.0f, 0.0f );
			tOpenMotion.location.SetEnd( 220.0f, 0.0f );
		} else {
			tOpenMotion.location.SetStart( 0.0f, 0.0f );
			tOpenMotion.location.SetEnd( -220.0f, 0.0f );
		}
		tOpenMotion.location.delay = delay;
		tOpenMotion.location.curve = ZUICurve.EaseOut;
		tOpenMotion.location.place = ZUIPlace.RelativeAndReplace;

		// モーションの再生.
		mBase.transition.Play( tOpenMotion );
	}

	/// <summary>
	/// チケット数の変更を行う.
	/// UIがにページしていても呼んで大丈夫.
	/// </summary>
	public void UpdateTicket() {
		// 値が違う場合は減算演出を行う.
		if( mPlayerTicket != PN_Player.gachaTicketNum ) {
			// 減ったら減算演出.
			if( mPlayerTicket > PN_Player.gachaTicketNum ) {
				// The coroutine runs on mBase, so it is tied to that view's lifetime.
				mBase.StartCoroutine( IE_DecTicket() );
			} else {
				// An increase only rewrites the label and leaves mPlayerTicket as it was.
				mTicketView.SetText( GetTicketString() );
			}
		}
	}

	/// <summary>
	/// 増減値の表示
	/// </summary>
	IEnumerator IE_DecTicket() {
		// 減算する値を表示
		ZUINumber tDecTicketView = mTicketView.AddView<ZUINumber>( "DelTicketNumber" );
		tDecTicketView.AlignmentRightCenter();
		tDecTicketView.AnchorRightCenter();
		tDecTicketView.SetLocation( 0, 0 );
		tDecTicketView.SetAtlas( mNumberAtlas );
		// The difference is negative, for example -3 when the count falls from 10 to 7, and is
		// drawn with the number atlas just behind the main label.
		tDecTicketView.SetNumber( PN_Player.gachaTicketNum - mPlayerTicket );
		tDecTicketView.depth = mTicketView.depth - 1;

		// 表示するチケット数をガバガバ上書き.
		mTicketView.SetText( GetTicketString() );
		// The label and mPlayerTicket are updated at once, before the floating number finishes its
		// motion.
		mPlayerTicket = PN_Player.gachaTicketNum;

		// 減算演算をして消す演出. y上に移動させてフェードアウトして消す.
		ZUIMotion tSlideMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tSlideMotion.duration = 0.4f;
		tSlideMotion.location.enabled = true;
		tSlideMotion.location.SetStart( 0.0f, 0.0f );
		tSlideMotion.location.SetEnd( 0.0f, -30.0f );
		tSlideMotion.location.delay = 0.0f;
		tSlideMotion.location.curve = ZUICurve.Linear;
		tSlideMotion.location.place = ZUIPlace.RelativeAndReplace;
		tSlideMotion.alpha.enabled =true;
		tSlideMotion.alpha.SetStart( 1.0f );
		tSlideMotion.alpha.SetEnd( 0.0f );
		tSlideMotion.alpha.delay = 0.0f;
		tSlideMotion.alpha.curve = ZUICurve.Linear;
		tSlideMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
		tDecTicketView.transition.Add( "Remove", tSlideMotion );
		tDecTicketView.transition.Play( "Remove" );
		// Polls once per frame until the 0.4-second rise and fade ends, then destroys the number
		// view.
		while ( true ) {
			if ( !tDecTicketView.transition.isPlaying ) {
				tDecTicketView.Destroy();
				break;
			}
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// チケット数をセットする.
	/// </summary>
	/// <param name="tTicket">T ticket.</param>
	public void SetTicket( int tTicket ) {
		// Both the stored value and the label use tTicket, not the player's count.
		mPlayerTicket = tTicket;
		mTicketView.text = GetTicketString(tTicket);
	}

	/// <summary>
	/// チケット数をセットする.
	/// </summary>
	/// <param name="tTicket">T ticket.</param>
	public void AddTicket( int tTicket ) {
		// The label is rebuilt from the updated UI-side total.
		mPlayerTicket += tTicket;
		mTicketView.text = GetTicketString( mPlayerTicket );
	}


    string GetTicketString()
    {
        string tTicket;
        // Clamping to 0 keeps minus signs out of the grouping step below.
        if (PN_Player.gachaTicketNum > mCounterStop)
        {
            tTicket = "" + mCounterStop;   //"9,999,999"
        }
        else if (PN_Player.gachaTicketNum < 0)
        {
            tTicket = "" + 0;
        }
        else
        {
            tTicket = "" + PN_Player.gachaTicketNum;   //"9,999,999"
        }

        string TempTicket = tTicket;
        // (length-1)/3 gives the number of separators: 7 digits give 2 and 3 digits give 0.
        for (int i = 0; i < (tTicket.Length - 1) / 3; i++)
        {
            // Positions are taken from the unmodified length and go from right to left, so earlier
            // inserts never shift later positions: 1234567 becomes 1234 567 and then 1 234 567.
            TempTicket = TempTicket.Insert(tTicket.Length - 3 * (i + 1), " ");
        }
        return TempTicket;
    }
    string GetTicketString( int tTicket )
    {
        // Same clamp and grouping as the overload above, applied to the given value rather than
        // the player's count.
        if (tTicket > mCounterStop)
        {
            tTicket = mCounterStop;
        }
        else if (tTicket < 0)
        {
            tTicket = 0;
        }

        string tDigits = ""+tTicket;
        string TempTicket = tDigits;
        for (int i = 0; i < (tDigits.Length - 1) / 3; i++)
        {
            TempTicket = TempTicket.Insert(tDigits.Length - 3 * (i + 1), " ");
        }
        return TempTicket;
    }
}
