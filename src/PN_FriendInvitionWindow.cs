/*
 * Shows a friend-invitation news dialog. Create stores the news data and starts IE_InitUserData on
 * a helper child view. That coroutine looks up the player named in the news, then builds the
 * window: a navi character with a speech bubble naming that player, a count line with up to two
 * reward icons taken from PN_M_FriendInviteReward.list, and four buttons along the bottom. The
 * farm, nice and request buttons act on mNicePlayerID, which Create reads from the news. The get
 * button closes the dialog through OnClickCancel, and OnFinishEndMotion destroys mRoot once the
 * farm button's closing motion ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
///  招けよ、さらば与えられん
/// </summary>
public class PN_FriendInvitionWindow : PN_NewsDialogBase
{
	/// <summary>
	/// Holds the green get button made in SetButtonUI; IE_GetPrecent later relabels and disables it
	/// through this field.
	/// </summary>
	protected ZUIButton mGetButton;

	//アイテムテキスト
	protected ZUILabel mItemText;
	//アイテムアイコンA
	protected ZUIImage mItemIconA;
	//アイテムアイコンB
	protected ZUIImage mItemIconB;

	//ニュースのデータ（そのまま）
	protected object mDataObject;
	//親ビュー
	protected ZUIView mParentView;
	//親ビューのデプス
	protected float mViewDepth;
	//コルーチン用のビュー
	protected ZUIView mCorutineView;
	//ニュースのデータ
	protected PN_NetNewsDetailData mNewsDetail;

	//ダイアログのボタンラベル
	protected string BTN_FARM_LABEL		= PN_M_Label.Label( "friend_invitation_farm" );
	/// <summary>
	/// Like the line above, these label lookups are field initializers, so PN_M_Label is read when
	/// the window object is constructed, not when Create runs.
	/// </summary>
	protected string BTN_NIE_LABEL		= PN_M_Label.Label( "common_nice" );
	protected string BTN_FRIEND_LABEL	= PN_M_Label.Label( "friend_invitation_friend" );
	protected string BTN_GET_LABEL		= PN_M_Label.Label( "friend_invitation_get" );

	//ニュースから設定されるプレイヤーID
	protected int mNicePlayerID 		= 222222;
	
	//アバター用　アイコン種族ID
	protected int mAvaterIconId			= 1;
	//アバター用　アイコン種族タイプ
	protected int mAvaterIconType		= 1;
	//アバター用　名前
	protected string mAvaterName		= string.Empty;

	//報酬が設定されているリスト
	private List<PN_M_FriendInviteReward> inviteRewardList = new List<PN_M_FriendInviteReward>();

	/// <summary>
	/// データ等の初期化とダイアログの生成
	/// </summary>
	/// <param name="tParent">親ビュー。</param>
	/// <param name="tData">ニュースのデータ。</param>
	/// <param name="tDepth">親ビューのデプス。</param>
	public override void Create( ZUIView tParent, object tData, float tDepth , string tTopString )
	{
		// Created first because the root window is only built later inside IE_InitUserData, so the
		// coroutine needs a host that already exists.
		mCorutineView = tParent.AddView<ZUIView>( "corutin view" );
		//パラメータのデータ構造をニュースのデータ形式に変える
		mNewsDetail		= (PN_NetNewsDetailData)tData;
		//デプスを保存
		mViewDepth		= tDepth;
		// The parent and depth are kept because the window is built after the search finishes, not
		// inside Create.
		mParentView		= tParent;

		// The explicit cast above throws InvalidCastException if tData is not a
		// PN_NetNewsDetailData; the raw object is kept as well.
		mDataObject		= tData;
		//ニュースのデータからプレイヤーIDを取ってくる
		mNicePlayerID	= mNewsDetail.news_options.player.id;
		//コルーチンの開始
		mCorutineView.StartCoroutine( IE_InitUserData( mNicePlayerID ) );
	}

	/// <summary>
	/// 招待数から条件を満たす報酬をリストに入れる
	/// </summary>
	/// <param name="invite_count">Invite_count.</param>
	private void SetInviteReward( int invite_count ){
		// Adds every entry of the master list that matches. inviteRewardList is not cleared here,
		// so a second call would append the same rewards again, and list order decides which two
		// icons CreateUI shows.
		foreach( PN_M_FriendInviteReward reward in PN_M_FriendInviteReward.list ){
			// A repeat reward matches whenever the count reaches its invite_count, by integer
			// division: a count of 5 with invite_count 2 gives 5 / 2 = 2, a match, while 1 with 2
			// gives 0, no match. A one-time reward matches only on an exact count.
			if( reward != null ){
				//末尾のフラグで処理ロジックを変える
				//一回条件を満たしたら終了するのか
				if( reward.repeat_flag == true ){
					//条件を満たす限りすべて表示
					if( invite_count / reward.invite_count >= 1 )
						inviteRewardList.Add( reward );
				}else{
					//ぴったりなら一つ表示
					if( invite_count == reward.invite_count )
						inviteRewardList.Add( reward );
				}
			}
		}
	}
	
	/// <summary>
	/// フレンド情報の取得とUIの構築
	/// </summary>
	/// <returns>The in it user data.</returns>
	private IEnumerator IE_InitUserData( int serch_uesr_id ){
		// Waits one frame before preparing the search.
		yield return null;
		// データ取得
		PN_NetFriendAPI friendApi = new PN_NetFriendAPI();
		// Search prepares the lookup; the coroutine then waits for PN_Network.IE_ConnectNetwork to
		// finish before reading netFriendAllData.
		friendApi.Search( serch_uesr_id.ToString(), 1 );
		//通信
		yield return mCorutineView.StartCoroutine( PN_Network.IE_ConnectNetwork() );
		if( PN_Network.isSuccess == false )
		{
			// On a failed connection the coroutine ends here, so no window, buttons or opening
			// motion are created.
			yield break;
		}
		// With no results the avatar fields keep their defaults: icon type 1, icon id 1 and an
		// empty name, which the bubble text then shows.
		if( friendApi.netFriendAllData.search_players != null && friendApi.netFriendAllData.search_players.Length > 0 ) {
			// Reads only the first search result.
			if( friendApi.netFriendAllData.search_players[0].player_icon != null ) {
				mAvaterIconType	= friendApi.netFriendAllData.search_players[0].player_icon.icon_graphic_type;
				mAvaterIconId	= friendApi.netFriendAllData.search_players[0].player_icon.icon_graphic_id;
			}
			if( friendApi.netFriendAllData.search_players[0].player != null ) {
				mAvaterName		= friendApi.netFriendAllData.search_players[0].player.name;
			}
		}
		// Building the UI only after the search lets SetNaviImage put the fetched name and icon
		// into the speech bubble.
		CreateRootWindow( mParentView, mViewDepth, 15f, this.GetType().Name );
		//共通の見た目
		CreateCommonUI( mContents, OnClickCancel );
		//全体の制作
		CreateUI( mFrameView );
		//シーン切り替えのモーション
		if( mContents != null )
		{
			// The same helper is called with false, true in OnClickFarm for the closing motion.
			mContents.transition.Play( GetStartAndEndMotion(true) );
		}
	}
	
	/// <summary>
	/// タイトルラベルをセットする
	/// </summary>
	/// <param name="tParent"> タイトルラベルの 親になる </param>
	protected virtual void SetTopTitle( ZUIView tParent ){
		// Virtual, so a subclass can replace the title; this one sits 23 units below the top
		// centre with fixed text.
		ZUILabel label = tParent.AddView<ZUILabel>();
		label.AlignmentCenterTop();
		label.AnchorCenterTop();
		label.SetLocation( 0, 23 );
		label.text	= "友だち招待";
		label.SetColor( 4294967015u );
		//StrongOutline　は字を見やすくするため
		label.effectType = ZUIRenderer.ZUIEffectType.StrongOutline;
		label.SetFontSize( 38 );
	}

	/// <summary>
	/// NaviImageをセットする
	/// </summary>
	/// <param name="tParent"> ナビ画像の 親になる </param>
	protected virtual void SetNaviImage( ZUIView tParent ){
		//navi 画像を取ってくる
		Texture2D 	tex_navi	= LoadNavi( "chara_020101" );
		// The navi character is flipped horizontally and offset to the left of the frame.
		ZUIImage	navi_img	= tParent.AddView<ZUIImage>("navi char");
		navi_img.AlignmentLeftCenter();
		navi_img.AnchorLeftCenter();
		navi_img.SetLocation( -111, -41 );
		navi_img.SetTexture( tex_navi );
		navi_img.reverseX 		= true;
		//フキダシの制作
		Texture2D tex_fuki 		= PN_Resources.Load("Textures/_Scene_36_BulletinBoard/parts", 
		                                "fuki1",
		                               typeof(Texture2D)) as Texture2D;
		// The bubble is a child of the navi image, so it moves with it; its right-top corner is
		// placed relative to the navi's left-bottom anchor.
		ZUIImage fuki_img 		= navi_img.AddView<ZUIImage>("fuki img");
		fuki_img.AlignmentRightTop();
		fuki_img.AnchorLeftBottom();
		fuki_img.SetTexture		( tex_fuki );
		fuki_img.SetLocation	( -35, 200 );
		fuki_img.reverseX		= true;
		//フキダシのテキスト
		ZUILabel fuki_label		= fuki_img.AddView<ZUILabel>("fuki text");
		fuki_label.AlignmentLeftTop();
		fuki_label.AnchorLeftTop();
		// The text is four label pieces with the searched player's name after the first one; if no
		// name came back, an empty string sits there.
		fuki_label.text	= PN_M_Label.Label( "friend_invitation_avatar1" ) + mAvaterName 
			+ PN_M_Label.Label( "friend_invitation_avatar2" ) 
			+ PN_M_Label.Label( "friend_invitation_avatar3" ) 
			+ PN_M_Label.Label( "friend_invitation_avatar4" ) ;
		fuki_label.SetFontSize( 26 );
		fuki_label.SetLocation( 30, 21);
		fuki_label.SetColor( 4281928448u );
		//アバターアイコンの制作
		ZUIImage avater_icon	= PN_CommonFactory.CreateAvaterIcon( (eAvaterIconType)mAvaterIconType, mAvaterIconId, fuki_img );
		if( avater_icon != null )
		{
			avater_icon.AlignmentRightCenter();
			avater_icon.AnchorRightCenter();
			avater_icon.SetLocation( -10, 0 );
			//アバターアイコンを後ろに表示する
			avater_icon.depth--;
		}
	}
	
	/// <summary>
	/// 全部のViewを制作する
	/// </summary>
	/// <param name="tParent"> 親View </param>
	private void CreateUI ( ZUIView tParent ) {
		// Title and navi come first; the navi reads mAvaterName, which IE_InitUserData has already
		// filled.
		SetTopTitle( tParent );
		SetNaviImage( tParent );
		//招待数
		int invite_count	= 1;
		// With a count of 1, one-time rewards with invite_count 1 and repeat rewards with
		// invite_count 1 match (1 / 1 = 1); a repeat reward with invite_count 2 gives 1 / 2 = 0
		// and is skipped.
		SetInviteReward( invite_count );
	//招いた数をアイテムテキストに表記
		//ラベルの制作
		ZUILabel item_text		= tParent.AddView<ZUILabel>("item text");
		item_text.AlignmentCenterBottom();
		item_text.AnchorCenterBottom();
		item_text.SetFontSize	( 26 );
		// Shows the same count used for reward selection, followed by the item label.
		item_text.text			= invite_count.ToString() + PN_M_Label.Label( "friend_invitation_item" );
		item_text.SetLocation	( -110, -155 );
		item_text.SetColor		( 4281928448u );
		//メンバ変更
		mItemText		= item_text;
		//アイテムアイコンのセット
		//報酬リストに入っていたら
		if( inviteRewardList.Count > 0 )
		{
			// Only the first two matches get icons, the first at x 230 and the second at x 90;
			// later matches are not shown, and a null icon leaves mItemIconA or mItemIconB unset.
			ZUIImage item_icon_A	= SetItemIcon( tParent, inviteRewardList[ 0 ] );
			if( item_icon_A != null )
			{
				item_icon_A.SetLocation( 230, 55 );
				//メンバ変更
				mItemIconA		= item_icon_A;
			}
		}
		if( inviteRewardList.Count > 1 )
		{
			ZUIImage item_icon_B	= SetItemIcon( tParent, inviteRewardList[ 1 ] );
			if( item_icon_B != null )
			{
				item_icon_B.SetLocation( 90, 55 );
				//メンバ変更
				mItemIconB		= item_icon_B;
			}
		}
		//ボタン制作
		SetButtonUI( tParent );
	}
	
	//アイテムアイコンを作る
	private ZUIImage SetItemIcon( ZUIView tParent, PN_M_FriendInviteReward tReward ) {
		// A null reward returns null. Type 1 builds a monster avatar icon, types 2 to 4 go to
		// CreateRewardIcon with content and value, and any other type shows the None item icon so
		// the slot still holds an image.
		if( tReward != null ){
			switch (tReward.resource_type){
			//種族（モンスター）
			case 1:		//アバターアイコンの作成
				// For this case the icon ID passed is the reward content.
				ZUIImage avater_icon = PN_CommonFactory.CreateAvaterIcon( 
																		eAvaterIconType.Monster, 
																		tReward.resource_content,
																		tParent );
				if( avater_icon != null )
				{
	                avater_icon.AlignmentCenter();
	                avater_icon.AnchorCenter();
					//アバターアイコンを後ろに表示する
					avater_icon.depth--;
				}
				return avater_icon;
		    case 2:
			case 3:
			case 4:
				ZUIImage item_icon	= PN_UI_Item.CreateRewardIcon( tParent, tReward.resource_type, 
				                                       	tReward.resource_content, tReward.resource_value );
				item_icon.AlignmentCenter ();
				item_icon.AnchorCenter    ();
				return item_icon;
			default:
					//エラー回避
					ZUIImage item_icon_error 	= PN_UI_Item.CreateIcon( tParent, (int)eItemType.None);
					item_icon_error.AlignmentCenter ();
					item_icon_error.AnchorCenter    ();
					return item_icon_error;
            }
		}
		return null;
    }
	
	/// <summary>
	/// ボタンを４つ作る
	/// </summary>
	/// <param name="tParent"> 親になるView </param>
    protected virtual void SetButtonUI( ZUIView tParent )
    {
//farmへのボタン
		farmButton				= MakeButton(
										tParent,
										new Vector2(-280,-30),
										BTN_FARM_LABEL,
										26,
										PN_NewArrivalsWindowBase.S_BROWN );
		//playerIDを見る必要ある
		farmButton.identity 	= mNicePlayerID.ToString();
		// The four buttons sit in one row at y -30 and x -280, -105, 70 and 260. identity carries
		// the player ID as text, and OnClickFarm sets it again on the pressed button before
		// calling farmbuttonDelegate.
		farmButton.SetOnClickDelegate( OnClickFarm );
		
		//いいねするボタン
		ZUIButton niceButton	= MakeButton(
										tParent,
										new Vector2(-105,-30),
										BTN_NIE_LABEL,
										26,
										PN_NewArrivalsWindowBase.S_BROWN );
        // クリックイベント
		niceButton.SetOnClickDelegate( OnClickNice );
		//フレンドリクエストボタン
		ZUIButton requestButton	= MakeButton(
											 	tParent,
												new Vector2(70,-30),
												BTN_FRIEND_LABEL,
												24,
												PN_NewArrivalsWindowBase.S_BROWN	);
        // クリックイベント
		requestButton.SetOnClickDelegate( OnClickRequest );
		//閉じるボタン（アイテムゲット）	
		ZUIButton closeButton	= MakeButton(
											 	tParent,
												new Vector2(260,-30),
												BTN_GET_LABEL,
												26,
												PN_NewArrivalsWindowBase.M_GREEN	);
        // クリックイベント
        closeButton.SetOnClickDelegate(OnClickCancel);
		// The get button runs OnClickCancel, not OnClickGet; it is kept in mGetButton for
		// IE_GetPrecent.
		mGetButton				= closeButton;
    }

	/// <summary>
	/// ボタンのセットする
	/// </summary>
	/// <param name="tParent">親になるビュー</param>
	/// <param name="tPos">表示位置</param>
	/// <param name="tTitle">ボタンのラベル</param>
	/// <param name="tFontSize">フォントサイズ</param>
    protected ZUIButton MakeButton(
									ZUIView tParent,
                                    Vector2 tPos,
                                    string tTitle,
									float tFontSize,
									int  btnType )
    {
        // The two-argument overload makes the button of btnType; this one re-anchors it to the
        // bottom centre at tPos, adds the label and sets its size.
        ZUIButton btn = MakeButton(tParent, btnType);
        btn.AlignmentCenterBottom();
        btn.AnchorCenterBottom();
        btn.SetLocation(tPos);

        ZUILabel label = btn.AddLabel(tTitle);
        // The object is named after its label text.
        btn.name = tTitle;
        label.SetFontSize(tFontSize);
        return btn;
    }

	/// <summary>
	/// ボタンのイベント初期化
	/// </summary>
	/// <returns>押されたボタン</returns>
	/// <param name="p">ポインタ</param>
    protected ZUIButton OnClickCommon(ZUIPointer p)
    {
        // Returns null when the pointer's object has no ZUIButton, and callers then skip their
        // action. Otherwise the press is aborted and the component disabled, leaving that button
        // disabled after one use.
        ZUIButton btn = p.gameObject.GetComponent<ZUIButton>();
        if (btn != null)
        {
            btn.abort = true;
            btn.enabled = false;
        }
        return btn;
    }

	/// <summary>
	/// クリック時のイベント
	/// </summary>
	/// <param name="p">ポインタ</param>
	protected void OnClickFarm( ZUIPointer p )
    {
        // Acts only on the plain click (state 0); other pointer states are ignored.
        if( p.state == (int)ZUIClickType.Always ){
			ZUIButton btn = OnClickCommon( p );
			if( btn != null){
				btn.identity = mNicePlayerID.ToString();
				// If farmbuttonDelegate is null, the button stays disabled and the dialog stays
				// open.
				if(farmbuttonDelegate != null){
					farmbuttonDelegate(p);
					if( mContents != null )
					{
						mContents.transition.Play(GetStartAndEndMotion(false,true));
						// After the closing motion, OnFinishEndMotion destroys mRoot.
						mContents.transition.SetOnFinishDelegate(OnFinishEndMotion);
					}
				}
			}
		}
    }
	/// <summary>
	/// クリック時のイベント
	/// </summary>
	/// <param name="p">ポインタ</param>
	protected void OnClickNice( ZUIPointer p )
	{
		if( p.state == (int)ZUIClickType.Always )
		{
			ZUIButton btn = OnClickCommon( p );
			if( btn != null){
				//ニースリクエスト
				int id = mNicePlayerID;
				// Unlike the farm button, nice and request leave the dialog open; only the pressed
				// button is disabled.
				mRoot.StartCoroutine( IE_Nice( id, 4 ) );
			}
		}
	}
	/// <summary>
	/// クリック時のイベント
	/// </summary>
	/// <param name="p">ポインタ</param>
	protected void OnClickRequest( ZUIPointer p )
	{
		if( p.state == (int)ZUIClickType.Always ){
			ZUIButton btn = OnClickCommon( p );
			if( btn != null){
				//フレンドリクエスト
				int id = mNicePlayerID;
				mRoot.StartCoroutine( IE_FrendRequestSend( id ) );
			}
		}
	}
	/// <summary>
	/// クリック時のイベント
	/// </summary>
	/// <param name="p">ポインタ</param>
	private void OnClickGet( ZUIPointer p )
	{
		if( p.state == (int)ZUIClickType.Always )
		{
			ZUIButton btn = OnClickCommon( p );
			if( btn != null){
				mRoot.StartCoroutine( IE_GetPrecent() );
			}
		}
	}

	//ボタン用のコルーチン
	private IEnumerator IE_GetPrecent () {
		// After three seconds the get button gets its standard label back, and both its
		// interaction and the button itself are disabled.
		yield return new WaitForSeconds(	3.0f );
		if( mGetButton != null )
		{
			mGetButton.GetLabel().text = PN_M_Label.Label( "friend_invitation_get" );
			mGetButton.interaction.abort = true;
			mGetButton.interaction.enabled = false;
			mGetButton.enabled = false;
		}
	}

	/// <summary>
	/// シーン終了時のモーションの終了イベント
	/// </summary>
	/// <param name="t"></param>
	protected override void OnFinishEndMotion( ZUITransition t )
	{
		// Base handling runs first, then the whole window under mRoot is destroyed.
		base.OnFinishEndMotion( t );
		mRoot.Destroy();
	}
}
