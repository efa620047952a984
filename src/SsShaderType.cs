using UnityEngine;

[System.Flags]
public enum SsShaderType //Unityの制限としてFlag属性がないとエディタUIでビットマスク周りの表示がおかしくなる
{
	//色演算方式
	NonColor	= 0	,	///<カラー合成なし(頂点色なし)
	MixColor		,	///<カラー合成なし(頂点色あり)
	MulColor		,	///<カラー乗算
	AddColor		,	///<カラー加算
	SubColor		,	///<カラー減算
	/// <summary>
	/// The colour mode fills the low four bits and the alpha mode the next four, e.g. MulColor |
	/// AddAlpha = 0x02 | 0x30 = 0x32.
	/// </summary>
	ColorMask		=	0x000f ,

	//アルファ演算方式
	AlphaShift		=	4 ,

	NonAlpha	= 	NonColor << AlphaShift,			///<アルファ合成なし(頂点カラーなし)
	MixAlpha	= 	MixColor << AlphaShift,			///<アルファ合成なし(頂点カラーあり)
	MulAlpha	= 	MulColor << AlphaShift,			///<アルファ乗算
	AddAlpha	= 	AddColor << AlphaShift,			///<アルファ加算
	SubAlpha	= 	SubColor << AlphaShift,			///<アルファ減算
	AlphaMask	= 	ColorMask << AlphaShift ,

	//マテリアルカラー演算方式
	MatColShift	= AlphaShift + 4,

	NonMatColor		= 	NonColor << MatColShift,	///<マテリアルカラー演算なし
	MulMatColor		=	MixColor << MatColShift,	///<マテリアルカラー演算乗算

	/// <summary>
	/// Mask = 0x0f | 0xf0 | 0x100 = 0x1ff; material colour takes a single bit.
	/// </summary>
	Mask		=	ColorMask | AlphaMask | MulMatColor,
	Num			=	50,
}
