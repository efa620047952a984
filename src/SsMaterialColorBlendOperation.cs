/// <summary>
/// Non and Mul equal SsShaderType's material-colour bit after shifting it down by MatColShift.
/// </summary>
public enum SsMaterialColorBlendOperation
{
	Non = 0,			///<カラーブレンドなし
	Mul = 1,			///<カラーブレンド乗算

	Num					///<列挙用カウンタ
};
