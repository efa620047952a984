using UnityEngine;

/// <summary>
/// データ情報
/// </summary>
public class PN_Scene_1200_Information : PN_SceneController
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public PN_Scene_1200_Information()
	{
	}
}
