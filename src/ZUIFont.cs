/*
 * Wraps a Unity Font as an asset and converts its glyph data into ZUICode records for text
 * drawing. GetCode falls back to a substitute character when a glyph is missing, and for dynamic
 * fonts it requests glyphs at the stored size or at the caller's size. RebuildDynamicTexture
 * requests characters into the font texture. If the font reports a texture rebuild during that
 * request, it flags every active ZUILabel to rebuild its mesh.
 */
using UnityEngine;

//----------------------------------------------------------
// ZUIFont ZUIで使用するフォントクラス
//----------------------------------------------------------
public class ZUIFont : ScriptableObject
{
	//////////////////////////////////////////////////////////////
	// インスペクター項目用変数
	//////////////////////////////////////////////////////////////
	[SerializeField][HideInInspector]	private Font mFont; // フォント本体
	[SerializeField][HideInInspector]	private float mOffset; // 表示位置調整用
	[SerializeField][HideInInspector]	private int mQuantity; // ダイナミックの時の密度
	[SerializeField][HideInInspector]	private bool mDynamic; // ダイナミックフォントか？
	[SerializeField][HideInInspector]	private FontStyle mStyle; // ダイナミックフォントのスタイル
	[SerializeField][HideInInspector]	private float mSize = 12f; // ダイナミックの時の文字サイズ

	//////////////////////////////////////////////////////////////
	// プロパティ
	//////////////////////////////////////////////////////////////
	// フォントデータ
	public Font font{
		get{ return mFont; }
		set{ mFont = value; }
	}

	// フォントのテクスチャ
	public Texture texture{
		get{
			if( mFont != null && mFont.material != null ){
				return mFont.material.mainTexture;
			}else{
				return null;
			}
		}
	}

	// フォントサイズ
	public float size{
		get{ return mSize; }
		set{ mSize = value; }
	}

	// フォントのオフセット
	public float offset{
		get{ return mOffset; }
		set{ mOffset = value; }
	}

	// ダイナミックフォントの場合の文字出力密度
	public int quantity{
		get{ return mQuantity; }
		set{ mQuantity = value; }
	}

	// ダイナミックフォントかどうか
	public bool dynamic{
		get{ return mDynamic; }
		set{ mDynamic = value; }
	}

	// ダイナミックフォントの場合のフォントスタイル
	public FontStyle style{
		get{ return mStyle; }
		set{ mStyle = value; }
	}


	//----------------------------------------------------------
	// UnityFont用コード（文字）情報取得処理
	//----------------------------------------------------------
	public ZUICode GetCode( int tIndex, float tFontSize, int tSubstituteCode )
	{
		// フォントがなければ識別失敗
		if( mFont == null ){ return null; }
		CharacterInfo tInfo;
		// Codes are cast to char, so only the low 16 bits count; a missing glyph is replaced by
		// the substitute, and null is returned when the substitute is missing too.
		if( ! mFont.HasCharacter( (char)tIndex ) ){
			if( ! mFont.HasCharacter( (char)tSubstituteCode ) ){ return null; }
			tIndex = tSubstituteCode;
		}
		// ダイナミックフォント
		if( ! mDynamic ){
			mFont.GetCharacterInfo( (char)tIndex, out tInfo );
		}else{
			float tS=mSize;
			// A stored size of zero or less defers to tFontSize, and the chosen size is truncated
			// to int, e.g. 12.7 becomes 12.
			if( tS <= 0f ){ tS = tFontSize; }
			mFont.GetCharacterInfo( (char)tIndex, out tInfo, (int)tS, mStyle );
		}

		// 変換して返す
		ZUICode tCode = new ZUICode();
		// Copies the glyph's UV rect, vertex rect, width, flip flag and size from CharacterInfo
		// into the record.
		tCode.UV = tInfo.uv;
		tCode.VP = tInfo.vert;
		tCode.FW = tInfo.width;
		tCode.RF = tInfo.flipped;
		tCode.FS = tInfo.size;
		return tCode;
	}


	//----------------------------------------------------------
	// ダイナミックフォントの再構築
	//----------------------------------------------------------
	public void RebuildDynamicTexture( string tText, int tSize ){
		if( mFont == null ){ return; }
		// The callback is attached only for the duration of the request, so only rebuilds reported
		// during this call mark labels dirty.
		mFont.textureRebuildCallback = new Font.FontTextureRebuildCallback( OnFontChanged );
		mFont.RequestCharactersInTexture( tText, tSize, mStyle );
		mFont.textureRebuildCallback = null;
	}


	// 再構築の呼び出し関数
	private void OnFontChanged(){
		Debug.Log("ダイナミックフォントのテクスチャの作り直しが行われました");
		MarkAsDirty();
	}

	// 全ラベルリフレッシュ処理
	private void MarkAsDirty(){
		// 全ラベルの強制リフレッシュ処理
		ZUILabel[] tLabel = ZUIUtility.FindActive<ZUILabel>();
		// Every active label is flagged, because a rebuilt font texture can move glyph UVs that
		// existing label meshes still use.
		for( int i=0; i<tLabel.Length; ++i ){ tLabel[i].refreshMesh = true; }
	}




	// フォントの文字情報定義
	public class ZUICode{
		// テクスチャ座標
		public Rect UV;
		// 描画座標
		public Rect VP;
		// テクスチャ幅
		public float FW;
		// UnityFontのフラグ情報
		public bool RF;
		// UnityFont用の情報
		public int FS;
	}
}
