/// <summary>
/// A key, value and label, all stored as strings.
/// </summary>
public class PN_SollevikParamData
{
	public string key;		//!< キー
	public string value;		//!< 値
	public string label;		//!< ラベル
}
