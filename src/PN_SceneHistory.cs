/// <summary>
/// PN_SceneHistory.cs
/// シーン履歴
/// Create 2012/1/26
/// </summary>
using System;
using UnityEngine;

/// <summary>
/// シーン履歴用レコードデータ.
/// </summary>
[Serializable]
public class PN_SceneHistoryRecordData {

	/// <summary>
	/// 指定シーン.
	/// </summary>
	public PN_SceneManager.SCENE nextScene;

	/// <summary>
	/// 指定シーンのさらに下層の指定シーン.
	/// </summary>
	public eSceneHistoryChildScene nextChildScene;

	/// <summary>
	/// 引き渡したいパラメータ.
	/// </summary>
	public int parameter1;
}

/// <summary>
/// シーン履歴管理クラス.
/// </summary>
public class PN_SceneHistory : MonoBehaviour {

	/// <summary>
	/// シーン管理クラスのインスタンスを取得.
	/// </summary>
	public static PN_SceneHistory Instance;

	/// <summary>
	/// 移動シーンレコードデータ.
	/// </summary>
	public PN_SceneHistoryRecordData recordData;

	// Use this for initialization
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start() {
		// Instance is set only in Start, so it stays null during other objects' Awake and on the
		// first frame before Start runs.
		Instance = this;
	}

	/// <summary>
	/// 履歴レコードデータ型一件を記録する.
	/// </summary>
	/// <param name="tRecordData">記録する履歴データ</param>
	public void Record(PN_SceneHistoryRecordData tRecordData) {
		// レコードを登録
		recordData = tRecordData;
	}
}
