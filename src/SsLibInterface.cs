// __ssupro_ignore_issue__

//************************************************************
/// <summary>
/// ライブラリから抜けるための属性型インターフェイス
/// </summary>
public interface SsAttrValueInterface
{
	/// <summary>
	/// Returns a copy so the caller can change it without altering the library's value.
	/// </summary>
	SsAttrValueInterface Clone(); //クローンを作成して返す
}

/// <summary>
/// AnimationPlayのバインドを介して動的な値書き換えができるパーツが使用する属性の値
/// </summary>
public interface SsAttrValue
{
	/// <summary>
	/// RefKeyIndex can be both read and written. SetValue takes an untyped object.
	/// </summary>
	bool HasValue { get; }
	int RefKeyIndex { set; get; }
	void SetValue( object v );
}
