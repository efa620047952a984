using UnityEngine;

/// <summary>
/// ラベルの設定
/// </summary>
[System.Serializable]
public class TA_LabelInfo {
	/// <summary>
	/// ラベルを生成した時の名称
	/// </summary>
	public string name;

	/// <summary>
	/// X基点位置からのX軸上の位置
	/// </summary>
	public float x;

	/// <summary>
	/// Y基点位置からのY軸上の位置
	/// </summary>
	public float y;

	/// <summary>
	/// フォントサイズ
	/// </summary>
	public float fontSize;

	/// <summary>
	/// テキスト
	/// </summary>
	public string text;

	/// <summary>
	/// ラベルの色
	/// </summary>
	public uint rgb;

	/// <summary>
	/// ラベルの縁取りタイプ
	/// </summary>
	public ZUIRenderer.ZUIEffectType effectType;

	/// <summary>
	/// ラベルの縁取りの色
	/// </summary>
	public uint effectRgb;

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
	/// <param name="name">ラベル生成時の名称</param>
	/// <param name="x">X基点位置からのX軸上の位置</param>
	/// <param name="y">Y基点位置からのY軸上の位置</param>
	/// <param name="fontSize">フォントサイズ</param>
	/// <param name="text">テキスト</param>
	/// <param name="rgb">ラベルの色</param>
	/// <param name="effectType">ラベルの縁取りタイプ</param>
	/// <param name="effectRgb">ラベルの縁取りの色</param>
	/// <param name="alignmentAnchorType">アラインされるアンカーの位置</param>
	/// <param name="anchorType">アラインするアンカーの位置</param>
	public TA_LabelInfo( string _name, float _x, float _y, float _fontSize, string _text, uint _rgb, ZUIRenderer.ZUIEffectType _effectType, uint _effectRgb, eTA_AnchorType _alignmentAnchorType, eTA_AnchorType _anchorType ) {
		// Colors are packed into a uint; here "warning" uses 0xffffffff for text and 0xff0000ff
		// for the outline.
		name		= _name;
		x			= _x;
		y			= _y;
		fontSize	= _fontSize;
		text		= _text;
		rgb			= _rgb;
		effectType	= _effectType;
		effectRgb	= _effectRgb;
		alignmentAnchorType	= _alignmentAnchorType;
		anchorType			= _anchorType;
	}

}
