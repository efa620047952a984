/*
 * Builds a display-only monster thumbnail for a master ID. It places a base image at (x, y) under
 * the parent and adds the monster's icon texture, a highlight, and a frame carrying a battle-type
 * icon and a rarity badge. Create loads its three atlases on every call. It reads name, id, battle
 * type and rarity from a new monster data object given only masterId. Create assigns only the
 * base, shape, highlight, frame, type and rarity views.
 */
using UnityEngine;

/**
 * @class PN_UI_UnitIcon
 * @brief 合成素材モンスター表示用-UIアトラス利用
 */
public class PN_UI_UnitIcon
{
	int mIndex;
	
	//ボタン情報
	public ZUIImage buttonView;

	//ユニーク情報
	public ZUIImage shapeView;				///< ユニークアイコン
	public ZUIImage highlightView;			///< 自分
	public ZUIImage costPointView;			///< コスト画像
	public ZUINumber costValueView;			///< コスト値
	
	//再使用待機情報
	public ZUIImage waitFrameView;			///< 再使用待機フレーム画像
	public ZUIMesh waitThumbView;			///< 再使用待機サムネイル
	public ZUIArc waitArcView;				///< 再使用待機メーター
	
	// ----追加要素----
	public ZUIImage reraIcon;
	public ZUIImage frameImage;
	public ZUIImage typeIcon;
	public ZUIAtlas mAtlas;
	public ZUIAtlas mRareAtlas;
	public ZUIAtlas mNumberAtlas;
	
	public PN_UI_UnitIcon() {}
	
	public void Create( ZUIView tParent, float x, float y, int tIndex, float tScale, int masterID )
	{
		mAtlas = PN_Resources.Load( "TextureNew/00.common/UI/thumb_monster/", "UnitProducerAtlas", typeof(ZUIAtlas) ) as ZUIAtlas;
		mRareAtlas = PN_Resources.Load( "TextureNew/00.common/UI/rarity/rarity_small", "rarity_small", typeof(ZUIAtlas) ) as ZUIAtlas;
		mNumberAtlas = PN_Resources.Load( "Textures/_Scene_30_Game/", "number_default", typeof(ZUIAtlas) ) as ZUIAtlas;

		PN_P_MonsterData data = new PN_P_MonsterData();
		data.masterId = masterID;

		//■ボタン
		buttonView = tParent.AddView<ZUIImage>( "Image_" + data.name );
		buttonView.AlignmentLeftCenter();
		buttonView.AnchorLeftCenter();
		buttonView.SetCenter( 0.5f, 0.5f );
		buttonView.SetScale( tScale );
		int element = data.element;
		if( element > 3 ) element = 3;
		buttonView.SetAtlas( mAtlas, "base1", true );
		buttonView.SetLocation( x, y );
		// The index is stored on the base image as its identity string, so 3 becomes "3".
		buttonView.identity = "" + tIndex;

			//■image
			shapeView = buttonView.AddView<ZUIImage>( "Shape_" + data.id );
			shapeView.AlignmentCenter();
			shapeView.AnchorCenter();
			// The texture comes from the monster sprite loader by master ID, not from an atlas.
			shapeView.SetTexture( PN_MonsterSprite.LoadIconTexture(data.masterId) );

			//■highlight
			highlightView = buttonView.AddView<ZUIImage>( "Highlight" );
			highlightView.AlignmentCenter();
			highlightView.AnchorCenter();
			highlightView.SetLocation( -5f, -5f );
			highlightView.SetAtlas( mAtlas, "unit_highlight", true );
			highlightView.SetDepth( -3f );

		//■コスト
		int tElement = data.element;
		if( tElement > 3 )
		{
			tElement = 3;
		}
		
		// モンスターフレーム.
		ZUIImage image = buttonView.AddView<ZUIImage>( "IconFrame" );
		image.SetAtlas( mAtlas, "frame", true );
		image.SetDepth( -15f );
		image.SetLocationY (-1);
		
		frameImage = image;
		
		// アイコン
		ZUIImage icon = image.AddView<ZUIImage>( "Icon" );
		// The sprite name is "type" followed by the battle type number.
		icon.SetAtlas( mAtlas, "type" + data.battleType, true );
		icon.AlignmentRightTop ();
		icon.AnchorRightTop ();
		icon.SetLocation( -4, 5 );
		
		typeIcon = icon;
		
		// レアリティ.
		reraIcon = image.AddView<ZUIImage>( "Rera" );
		// Rarity is zero-padded to two digits, so rarity 5 selects "rarity_small_05".
		reraIcon.SetAtlas( mRareAtlas, "rarity_small_" + string.Format( "{0:D2}", data.rarity ), true );
		reraIcon.AlignmentLeftTop ();
		reraIcon.AnchorLeftTop ();
		reraIcon.SetLocation( 6, 6 );
	}
}
