using UnityEngine;

/// <summary>
/// ボタンの設定
/// </summary>
[System.Serializable]
public class TA_ButtonInfo {
	/// <summary>
	/// ボタンを生成した時の名称
	/// </summary>
	public string name;

	/// <summary>
	/// ボタンに表示するテキスト文字列
	/// </summary>
	public string text;

	/// <summary>
	/// ボタンに表示する画像のパス
	/// </summary>
	public string atlasPath = string.Empty;

	/// <summary>
	/// ボタンに表示する画像の透過なし画像名
	/// </summary>
	public string texName = string.Empty;

	/// <summary>
	/// X基点位置からのX軸上の位置
	/// </summary>
	public float x;

	/// <summary>
	/// Y基点位置からのY軸上の位置
	/// </summary>
	public float y;

	/// <summary>
	/// X軸上のサイズ
	/// </summary>
	public float sizeX;

	/// <summary>
	/// Y軸上のサイズ
	/// </summary>
	public float sizeY;

	/// <summary>
	/// アラインされるアンカーの位置
	/// </summary>
	public eTA_AnchorType alignmentAnchorType;

	/// <summary>
	/// アラインするアンカーの位置
	/// </summary>
	public eTA_AnchorType anchorType;


	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="name">ボタン生成時の名称</param>
	/// <param name="text">ボタンに表示するテキスト文字列</param>
	/// <param name="x">X基点位置からのX軸上の位置</param>
	/// <param name="y">Y基点位置からのY軸上の位置</param>
	/// <param name="sizeX">X軸上のサイズ</param>
	/// <param name="sizeY">Y軸上のサイズ</param>
	/// <param name="alignmentAnchorType">アラインされるアンカーの位置</param>
	/// <param name="anchorType">アラインするアンカーの位置</param>
	public TA_ButtonInfo( string _name, string _text, float _x, float _y, float _sizeX, float _sizeY, eTA_AnchorType _alignmentAnchorType, eTA_AnchorType _anchorType ) {
		// This overload leaves atlasPath and texName empty, so no atlas is applied to the button.
		name		= _name;
		text		= _text;
		x			= _x;
		y			= _y;
		sizeX		= _sizeX;
		sizeY		= _sizeY;
		alignmentAnchorType = _alignmentAnchorType;
		anchorType			= _anchorType;
	}

	/// <summary>
	/// デフォルトコンストラクタ
	/// </summary>
	public TA_ButtonInfo() {
	}

	/// <summary>
	/// ボタンに画像を表示する場合のコンストラクタ
	/// </summary>
	/// <param name="name">ボタン生成時の名称</param>
	/// <param name="text">ボタンに表示するテキスト文字列</param>
	/// <param name="x">X基点位置からのX軸上の位置</param>
	/// <param name="y">Y基点位置からのY軸上の位置</param>
	/// <param name="sizeX">X軸上のサイズ</param>
	/// <param name="sizeY">Y軸上のサイズ</param>
	/// <param name="alignmentAnchorType">アラインされるアンカーの位置</param>
	/// <param name="anchorType">アラインするアンカーの位置</param>
	/// <param name="atlasPath">ボタンに表示する画像のパス</param>
	/// <param name="texName">ボタンに表示する画像の透過なし画像名</param>
	public TA_ButtonInfo( string _name, string _text, float _x, float _y, float _sizeX, float _sizeY, eTA_AnchorType _alignmentAnchorType, eTA_AnchorType _anchorType, string _atlasPath, string _texName):
						this(_name, _text, _x, _y, _sizeX, _sizeY, _alignmentAnchorType, _anchorType) {
		// The image overload sets the atlas after chaining, so both fields are set only when this
		// constructor is used.
		atlasPath	= _atlasPath;
		texName	= _texName;
	}

}
