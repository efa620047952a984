/*
 * Version numbers and type codes for SpriteStudio data.
 */
using System;


public enum SsSceneFormatVersion
{
	/// <summary>
	/// Each version packs the major number times 65536 plus the minor number times 256, so later
	/// versions compare greater; V315 = 196608 + 0x15×256 = 201984.
	/// </summary>
	V300	= (3*65536 + 0*256 + 0*1),
	V315	= (3*65536 + 0x15*256 + 0*1),
	V320	= (3*65536 + 0x20*256 + 0*1),
	V332	= (3*65536 + 0x32*256 + 0*1),
}


public enum SsSourceObjectType
{
	Anim = 0,
	Root,
	Null,
	Num
}

/// <summary>
/// SpriteStudioソースの型定義
/// SpriteStudioの型定義とIndex値が同一である必要あり
/// 型を追加する場合は配列末尾に追加する事(順個にずれるとデータが壊れるぞ)
/// </summary>
public enum SsKeyCastType
{
	Int = 0,
	Float,
	Bool,
	Hex,
	Degree,
	Other,

	Num
}

[Flags]
public enum SsSoundKeyFlags
{
	Note		=0x0001 ,				//< 再生用ノートデータ(0～119:?)
	Volume		=0x0002 ,				//< 再生用ボリューム値(0～255:大きい方が大きい音)
	UserData	=0x0004 ,				//< 再生用ユーザーデータ

}
