/*
 * Shared helpers for notification rows: labels with a lazily loaded font, line-width rules,
 * buttons in ten colour and size types loaded from Sprites/99_Common, a row base with a tiled
 * divider line, button labels chosen from a friend status, the ID of the player a row refers to,
 * and a relative time string. The layout helpers read mainButton, subButton and contentLabel, so
 * those must be assigned before SetContentLabelLineWidth, SetSubButtonPos or SetButtonFontSize
 * run. The string constants name the button actions.
 */
using System;
using UnityEngine;

/// <summary>
/// ベースクラス
/// フレンド通知ダイアログのベースクラス
/// 派生クラス
/// フレンド通知ダイアログのベースクラスの 派生クラスになります
/// : いいね
/// : フレンド一覧
/// : 新着フレンド
/// : ギフトボックス
/// ・モデル
/// ・アイテム制作部分
/// </summary>
[Serializable]
public class PN_NewArrivalsWindowBase
{
	public int mainBtnCustomDlgId	= -1;
	public int subBtnCustomDlgId	= -1;
	public int mainBtnSceneNum		= -1;
	public int subBtnSceneNum		= -1;

	//見た目用の定数
	public const int NO_NICE_USER	= -1;
	//フォントサイズ
	protected const float FONT_SIZE   	= 22 ;

	//画像の相対パス
	public const string RESCORCE_DIR 		= "Sprites/99_Common/";

	//ボタンの種類
	//いいね用のボタン
	public const string ACTION_NICE					= "Nice";
	//プレゼント（アイテム）受け取りボタン
	public const string ACTION_GETPRECENT			= "Precent";
	//フレンドアプライ（フレンド申請 許諾）ボタン
	public const string ACTION_FRIEND_APPRY			= "FriendApply";
	//フレンドリファイル（フレンド申請 拒否）ボタン	
	public const string ACTION_FRIEND_REFUSE		= "FriendRefuse";
	//フレンドファーム（他プレイヤー農場に行く）ボタン
	public const string ACTION_FRIEND_FARM			= "FriendFarm";
	//フレンドリクエスト（フレンド申請）ボタン
	public const string ACTION_FRIEND_REQUEST		= "FriendRequest";
	//フレンド招待 完了ボタン
	public const string ACTION_FRIEND_INVITION		= "FriendInvitation";
	//仮登録 開始ボタン
	public const string ACTION_PRE_REGISTRATION		= "PreRegistration";
	//友達招待　開始ボタン
	public const string ACTION_FRIEND_INVITE		= "FriendInvite";
	//ソーシャルログのジャンプ
	public const string	ACTION_SCENE_SOCIALLOG		= "SocialLog";
	//ニュースのジャンプ
	public const string	ACTION_SCENE_NEWS			= "News";
	//ニース設定 開く
	public const string	ACTION_OPEN_NICE			= "NiceSet";
	//リクエスト設定 開く
	public const string	ACTION_OPEN_REQUEST			= "RequestSet";
	//アクセプト設定 開く
	public const string	ACTION_OPEN_ACCEPT			= "AcceptSet";

	//カスタムダイアログ
	public const string	ACTION_OPEN_USTOMIZEDIALOG		= "CustomizeNotify";
	//定めたシーン番号の移動
	public const string	ACTION_GOTO_OTHER_SCENE			= "GoToOhterScene";

	//テストフラグ
	public const string ACTION_TEST 			= "Test";		
	
	//背景ビュー
	public ZUIImage		rootView;

	//タイトルテキスト
	public ZUILabel   titleLable;
	//コンテンツテキスト
	public ZUILabel   contentLabel;
	//時間テキスト
	public ZUILabel createTimeLabel;
	//いいね　フレンド申請等のボタン
	public PN_Button mainButton;
	//キャンセルと拒否　ＯＫ　まで行くボタン
	public PN_Button subButton;

	// フォントデータ
	private ZUIFont tFont;
	//ステータスを参照している相手プレイヤーID
	protected int send_nice_player_id = -1;

	//playerIDのget
	public int nicePlayerID{
		// Returns -1 (NO_NICE_USER) until one of the SetSendNicePlayerID overloads stores an ID.
		get{ return send_nice_player_id; }
	}

	/// <summary>
	/// ラベルのインスタンス化
	/// </summary>
	/// <returns>The label.</returns>
	/// <param name="tParent">親ビュー</param>
	/// <param name="tSize">フォントサイズ</param>
	protected ZUILabel CreatLabel( ZUIView tParent, float tSize )
	{
		//フォントがなかったらゲット
		if( tFont == null )
		{
			// The font is loaded on the first call and reused for every later label of this
			// instance.
			tFont		= PN_Resources.Load("Fonts/", "PNFont_Seura",
		                                typeof(ZUIFont)) as ZUIFont;
		}
		ZUILabel label		= tParent.AddView<ZUILabel>();
		label.AlignmentLeftCenter();
		label.AnchorLeftCenter();

		//フォントの大きさ 色 と フォント自体
		label.SetFontSize(	tSize		);
		label.SetFont(	tFont			);
		label.SetColor( 4281928448u );
		return label;
	}
	/// <summary>
	/// ラベルのセット
	/// </summary>
	/// <param name="tParent">親ビュー</param>
	/// <param name="tMessage">メッセージテキスト</param>
	/// <param name="tSize">フォントサイズ</param>
	protected ZUILabel SetLabel( ZUIView tParent, string tMessage, float tSize )
    {
		ZUILabel label	= CreatLabel( tParent, tSize );
		if( label != null )
		{
			// Placed 20 units in from the left. A null message returns the label with no text or
			// line width; otherwise text wraps at 75% of the parent width, for example 450 for a
			// 600-wide parent.
			label.SetLocation( 20f,0f );
			if(tMessage == null )
			{
				return label;
			}
			label.text 		= tMessage;
			//lineWidth 文字を折り返す幅
			label.lineWidth	= tParent.GetSize().x * 0.75f;
        }
		return label;
	}

	/// <summary>
	/// LineWidthの設定
	/// </summary>
	/// <param name="tParent">親ビュー</param>
	protected void SetContentLabelLineWidth( ZUIView tParent ){
		//ボタンの制限を越えないための定数
		float tWidthRate = 1f;
		// With both buttons present, text gets 55% of the parent width, otherwise 75%; a 600-wide
		// row wraps at 330 or 450. The initial 1f is always replaced.
		if( mainButton != null && subButton != null ){
			//ボタンの分だけ下げる
			tWidthRate	= 0.55f;
		}else{
			tWidthRate = 0.75f;
		}
		if( contentLabel != null ){
			//文字がとまる幅を指定する
			contentLabel.lineWidth	= tParent.GetSize().x * tWidthRate;
		}
	}
	
	//ボタンの種類
	//緑のボタン
	public static int L_GREEN		= 	0;
	/// <summary>
	/// Types run 0 to 9 in this order, greens 0 to 4 then browns 5 to 9. Each value is an index
	/// into btnName in MakeCommonButton, so the two orders must match.
	/// </summary>
	public static int M_GREEN		=	L_GREEN	+ 1;
	public static int S_GREEN		=	M_GREEN	+ 1;
	public static int SS_GREEN		=	S_GREEN	+ 1;
	public static int SSS_GREEN		=	SS_GREEN	+ 1;
	
	//茶色のボタン
	public static int L_BROWN		=	SSS_GREEN + 1;
	public static int M_BROWN		=	L_BROWN	+ 1;
	public static int S_BROWN		=	M_BROWN	+ 1;
	public static int SS_BROWN		=	S_BROWN	+ 1;
	public static int SSS_BROWN		=	SS_BROWN	+ 1;

	//ボタンのタイプに応じたテクスチャでボタンを作る
	public static PN_Button MakeCommonButton( 	ZUIView tParent, int btnType ){
		//ボタンのタイプからテクスチャ名を取ってくる
		string[] btnName	= {"btn_L_green","btn_M_green", "btn_S_green",
							   "btn_SS_green","btn_SSS_green","btn_L_brown","btn_M_brown","btn_S_brown",
							   "btn_SS_brown","btn_SSS_brown"};
		// The button takes the parent's depth and the tap sound.
		PN_Button		btn			= tParent.AddView<PN_Button>();
		btn.depth					= tParent.GetDepth();
        btn.se						= (int)PN_SoundADX.SE.Button_tap_decision;
		// Negative types fall back to L_GREEN; after that btnType must be 0 to 9 to index btnName.
		if( btnType < 0 ) btnType = L_GREEN;
		// Types below L_BROWN (5) load from btn_green, the rest from btn_brown; S_BROWN = 7 loads
		// btn_S_brown from Sprites/99_Common/btn_brown.
		string folder				=	( btnType < L_BROWN )? "btn_green": "btn_brown";
		btn.SetTexture( ( PN_Resources.Load( RESCORCE_DIR + folder, 
		                                    btnName[ btnType ], typeof(Texture2D)) as Texture2D) );
		return btn;
	}
	
	/// <summary>
	/// 通知行のボタン作成
	/// </summary>
	/// <returns>The button.</returns>
	/// <param name="tParent">Parent.</param>
	/// int btnType ベースクラスでstatic int で定義してあるボタンの色
	protected PN_Button MakeButton(ZUIView tParent, int btnType)
	{
		//共通メソッドを通ってレイアウト調整
		PN_Button btn		= MakeCommonButton( tParent,btnType );
		//ボタンの配置場所　右の中央
		btn.AlignmentRightCenter();
		// Row buttons sit at the right centre, 5 units in from the right edge.
		btn.AnchorRightCenter();
		btn.SetLocationX(-5);
		return btn;
	}

	/// <summary>
	/// サブボタンのポジションをセットする
	/// </summary>
	protected void SetSubButtonPos()
	{
		if( subButton == null ) return;
		// The sub button sits left of the main with a 10-unit gap, so a 120-wide main button puts
		// it at x -130. Without a main button it takes the main button's spot at x -5.
		if( mainButton != null )
        {
			//subBtnはmainBtnの左に置く
			subButton.SetLocationX(-(mainButton.GetSize().x + 10));
		}
		else
        {
			subButton.SetLocationX(-5);
		}
	}

	/// <summary>
	/// 背景ビューを制作する
	/// </summary>
	/// <param name="tParent">親ビューのView</param>
	/// <param name="tSize">描くＵＩのサイズ</param>
	protected void MakeRootView(ZUIView tParent, Vector2 tSize)
	{
		//背景View
		rootView = tParent.AddView<ZUIImage>("Base");
		// The row base has size tSize and is anchored top-left.
		rootView.AlignmentLeftTop();
		rootView.AnchorLeftTop();
		rootView.SetSize(tSize);
		rootView.SetColor(0u);
		//線の画像を取ってくる
		Texture2D line_tex = PN_Resources.Load("Textures/_Scene_09_Present",
		                                       "line_02",
		                                       typeof(Texture2D)) as Texture2D;
		ZUIImage line_image = rootView.AddView<ZUIImage>("line image");
		line_image.AlignmentCenterBottom();
		line_image.AnchorCenterBottom();
		line_image.SetTexture(line_tex);
		// Repeat wrap mode lets the line texture tile across the full row width set on the next
		// line.
		line_image.texture.wrapMode = TextureWrapMode.Repeat;
		line_image.SetSize( tSize.x, line_tex.height );
		line_image.SetRegion (0 , 0 ,463, 4 );
	}

	//フレンド状態列挙
	protected enum FRIEND_STATE{
		//見知らぬ相手
		STRANGER            = 0,
		//フレンド申請中
		FRIEND_APPLICATION  = 1,
		//フレンド
		FRIEND              = 2,
		//ブロック
		BLOCK               = 3,
		//あなたのフレンド申請が受理されました
		FRIEND_WAS_FILED    = 4
	};

	/// <summary>
	/// フレンドメインボタンの分岐
	/// </summary>
	/// <returns>ボタンラベル</returns>
	/// <param name="tData">フレンドのデータもらう</param>
	protected string GetFriendMainButtonLabel( PN_Net_FriendInfoData tData )
	{
		//渡すデータの中身によって ボタンのテキストラベルを作る
		if( tData == null ) return "NULL FRIEND LABEL";
		//レスポンスから取ってきた状態
		FRIEND_STATE State = ( FRIEND_STATE ) tData.status;
		//フレンド状態で分岐
		switch( State ){
			// Strangers, pending applications and friends all get the nice label, FRIEND_WAS_FILED
			// gets the accept label, and BLOCK or any status outside the enum falls to the OK
			// label. Null data gets a fixed placeholder string.
			case FRIEND_STATE.STRANGER :
				return PN_M_Label.Label( "common_nice" );
			case FRIEND_STATE.FRIEND_APPLICATION :
				return PN_M_Label.Label( "common_nice" );
			case FRIEND_STATE.FRIEND :
				return PN_M_Label.Label( "common_nice" );
			case FRIEND_STATE.FRIEND_WAS_FILED :
				//あなたのフレンド申請が受理されました
				return PN_M_Label.Label( "newarrivals_accept" );
			default:
				return PN_M_Label.Label( "common_ok" );
		}
	}

	/// <summary>
	/// フレンドサブボタンのラベル
	/// </summary>
	/// <returns>サブボタンのラベル</returns>
	/// <param name="tData">フレンド情報データ</param>
	protected string GetFriendSubButtonLabel( PN_Net_FriendInfoData tData )
	{
		// Every defined status, BLOCK included, returns the same text; only values outside 0 to 4
		// return "OK".
		if( tData == null ) return "null sub friend label";
		//レスポンスから見た状態
		FRIEND_STATE State = (FRIEND_STATE) tData.status;
		switch( State )
        {
			//見知らぬ相手
			case FRIEND_STATE.STRANGER:
			//フレンド申請中
			case FRIEND_STATE.FRIEND_APPLICATION:
			//フレンド
			case FRIEND_STATE.FRIEND:
            //ブロック
			case FRIEND_STATE.BLOCK:
			//あなたのフレンド申請が受理されました
			case FRIEND_STATE.FRIEND_WAS_FILED:
				return "伺う";
			default:
				return "OK";

		}
	}
	
	/// <summary>
	/// ボタンのフォントサイズをセットする
	/// </summary>
	protected void SetButtonFontSize()
	{
		if( mainButton != null && mainButton.GetLabel() != null )
		{
			// Both buttons use FONT_SIZE 22; a missing button or label is skipped.
			mainButton.GetLabel().SetFontSize( FONT_SIZE );
		}
		if (subButton != null && subButton.GetLabel() != null)
		{
			subButton.GetLabel().SetFontSize(FONT_SIZE);
		}
	}

	// いいねリクエストや承認系の 送り主のIDを 
	// PlayerTableのフレンドのステータスを見るときに必要になる

	/// <summary>
	/// 送る側のニースプレイヤーのIDをセットする
	/// </summary>
	/// <param name="tData">通知したプレイヤーのデータ</param>
	protected void SetSendNicePlayerID( PN_NetPlayerSocialLogModel tData )
	{
		//nullは入らないようにブロックする
		if( tData == null )return;
		// Only the first non-null data sets the ID: once it differs from NO_NICE_USER, later calls
		// return early, so a row keeps the first player it was given.
		if( send_nice_player_id != NO_NICE_USER )return;
		// Social log rows store the sender's ID.
		send_nice_player_id = tData.from_player_id;
	}

	/// <summary>
	/// 送る側のニースプレイヤーのIDをセットする
	/// </summary>
	/// <param name="tData">通知したプレイヤーのデータ</param>
	protected void SetSendNicePlayerID(PN_Net_FriendInfoData tData)
	{
		//nullは入らないようにブロックする
		if( tData == null )return;
		if( send_nice_player_id != NO_NICE_USER )return;
		// Friend info rows store the friend's own player ID.
		send_nice_player_id = tData.friend_player_id;
	}

	/// <summary>
	/// 時間ラベルの文字列を取得する
	/// </summary>
	/// <param name="tUnixTime">通知のUNIXTIME</param>
	public string GetTimeLabel( int tUnixTime ){
		//今 現在時刻を取ってくる
		DateTime  now = DateTime.Now ;
		//送られてきたUNIXTIMEを標準時刻に変更
		DateTime standardTime = PN_CommonUtility.
			GetStandardDateTimeInstance( tUnixTime );
		//差を算出する
		TimeSpan ts = now - standardTime;
		//未来の時刻の場合
		if( ts.Days < 0 ){
			// TimeSpan.Days truncates toward zero, so this branch runs only for times at least one
			// full day ahead and gives a negative number such as -2. A future time less than a day
			// away goes to the else branch, where Abs turns its hours and minutes positive.
			return ts.Days.ToString() + PN_M_Label.Label( "newarrivals_timespan" );
		}else{
			//差が最大で二日前まで表記にしたいので
			//１日以内の時 時間指定をする
			int time_before_day	= Mathf.Abs( ts.Days );
			//二日以上前の差分が来たら
			if( time_before_day >= 2 ){
				//2を限界値と定める
				return 2.ToString() + PN_M_Label.Label( "newarrivals_before_maxday" );
			//一日より少ないか
			}else if( time_before_day != 0 ){
				//1日以上たっていたら
				return time_before_day.ToString() + PN_M_Label.Label( "newarrivals_before_day" );
			}else{
				//一日が経っていない時
				//時間と分の差分を求める
				int hour		= Mathf.Abs( ts.Hours );
				// Examples: 3 days ago gives 2 with the max-day label; 1 day 5 hours gives 1 with
				// the day label; 0 days 3 hours 10 minutes gives 3, the hour label, then 10
				// minutes.
				int minute		= Mathf.Abs( ts.Minutes );
				//今時刻との差分が０分なら１（分）を指定する
				if( minute == 0 ) minute = 1;
				// A zero-minute difference shows as 1 minute, so exactly 3 hours reads as 3 hours
				// 1 minute and 20 seconds reads as 1 minute.
				if( hour != 0 ){
					//１時間以上なら時間と分を表記する
					return hour.ToString() + PN_M_Label.Label( "newarrivals_hour" ) + minute.ToString() +
						PN_M_Label.Label( "newarrivals_before_minute" );
				}else{
					//一時間経っていないとき
					return minute.ToString() + PN_M_Label.Label( "newarrivals_before_minute" );
				}
			}
		}
	}
	
	protected void SetTimeLabel( ZUIView tParent, int tUnixTime )
	{
	}
	
}
