/// <summary>
/// PN_SceneController.cs
/// シーンコントローラ
/// Create 2012/1/26
/// </summary>
using UnityEngine;

/// <summary>
/// シーンコントローラクラス.
/// </summary>
public class PN_SceneController : MonoBehaviour {
	
	/// <summary>
	/// プレイヤースクリーン.
	/// </summary>
	protected ZUIScreen mPlayScreen;

	/// <summary>
	/// ルート.
	/// </summary>
	public ZUIView mRoot;

	// =========================================
	// for unity3D
	// =========================================

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake() {
		// A subclass that declares its own private Awake hides this one and OnAwake is never
		// called; the same applies to the other hooks.
		OnAwake();
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected virtual void OnAwake() {
	}

	// Use this for initialization
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start() {
		OnStart();
	}

	// Use this for initialization
	/// <summary>
	/// Start this instance.
	/// </summary>
	protected virtual void OnStart() {
	}

	// Update is called once per frame

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update() {
		OnUpdate();
	}

	// Update is called once per frame
	/// <summary>
	/// Update this instance.
	/// </summary>
	protected virtual void OnUpdate() {
	}

	/// <summary>
	/// LateUpdate this instance.
	/// </summary>
	private void LateUpdate() {
		OnLateUpdate();
	}

	/// <summary>
	/// LateUpdate this instance.
	/// </summary>
	protected virtual void OnLateUpdate() {
	}

	/// <summary>
	/// FixedUpdate this instance.
	/// </summary>
	private void FixedUpdate() {
		OnFixedUpdate();
	}

	/// <summary>
	/// FixedUpdate this instance.
	/// </summary>
	protected virtual void OnFixedUpdate() {
	}

	/// <summary>
	/// OnDestroy this instance.
	/// </summary>
	private void OnDestroy() {
		OnOnDestroy();
	}

	/// <summary>
	/// OnDestroy this instance.
	/// </summary>
	protected virtual void OnOnDestroy() {
	}
}
