/*
 * Runs one sub-scene controller at a time, under a singleton. Awake stores the instance, and Start
 * builds the Download controller. Callers queue a switch with the static ChangeScene. FixedUpdate
 * then runs the switch over several ticks: it destroys the current controller first and builds the
 * next one later.
 */
using UnityEngine;

public class PN_Scene_90_Controller : MonoBehaviour
{
	public enum SCENE
	{
		Download = 0,
		Unknown = -1
	}

	private const SCENE mDefaultScene = SCENE.Download;

	/// <summary>
	/// Set in Awake to the most recently awakened component. Every static method below reads it, so
	/// none of them can be called before an Awake has run.
	/// </summary>
	private static PN_Scene_90_Controller mInstance;

	private int mChangeStep;

	/// <summary>
	/// The tick count that RestoreController waits before building the next controller. It resets
	/// to 1 after each switch, so SetChangeWait affects only the next change.
	/// </summary>
	private int mChangeWait = 1;

	private GameObject mSceneController;

	protected internal SCENE nextScene = SCENE.Unknown;

	protected internal SCENE currentScene = SCENE.Unknown;

	protected internal SCENE exitScene = SCENE.Unknown;

	public static PN_Scene_90_Controller GetInstance()
	{
		return mInstance;
	}

	private void Awake()
	{
		mInstance = this;
	}

	private void Start()
	{
		RefreshController(SCENE.Download);
	}

	private void Update()
	{
	}

	private void FixedUpdate()
	{
		RestoreController();
	}

	/// <summary>
	/// Destroys any current controller before creating the new object. Only Download adds a
	/// component, so any other value leaves an empty GameObject.
	/// </summary>
	public void RefreshController(SCENE tScene)
	{
		DestroyController();
		GameObject gameObject = new GameObject("SubSceneController");
		switch (tScene)
		{
		case SCENE.Download:
			gameObject.AddComponent<PN_Scene_9000_Download>();
			break;
		}
		mSceneController = gameObject;
		ZUIAudioManager.SetMasterVolume(1f);
	}

	/// <summary>
	/// Example with mChangeWait 3. Tick one destroys the old controller and sets the step to 1.
	/// Ticks two and three count it up to 3. Tick four builds the new controller and clears
	/// nextScene, which stops the sequence.
	/// </summary>
	private void RestoreController()
	{
		if (nextScene == SCENE.Unknown)
		{
			return;
		}
		if (mChangeStep == 0)
		{
			DestroyController();
			mChangeStep++;
		}
		else if (mChangeStep == mChangeWait)
		{
			RefreshController(nextScene);
			currentScene = nextScene;
			nextScene = SCENE.Unknown;
			mChangeWait = 1;
		}
		else
		{
			mChangeStep++;
		}
	}

	private void DestroyController()
	{
		if (mSceneController)
		{
			Object.DestroyImmediate(mSceneController);
			mSceneController = null;
			System.GC.Collect();
			// Unlike RemoveScene, this path also forces a GC and unloads unused assets.
			PN_Resources.UnloadUnusedAssets();
		}
	}

	public static void ChangeScene(SCENE tNextScene)
	{
		ChangeScene(tNextScene, SCENE.Unknown);
	}

	public static void ChangeScene(SCENE tNextScene, SCENE tExitScene)
	{
		GetInstance().nextScene = tNextScene;
		GetInstance().exitScene = tExitScene;
		// Resetting the step makes any switch already in progress start again from its destroy
		// phase.
		GetInstance().mChangeStep = 0;
	}

	public static void SetChangeWait(int tChangeWait)
	{
		GetInstance().mChangeWait = tChangeWait;
	}

	public static void RemoveScene()
	{
		if (GetInstance().mSceneController)
		{
			Object.DestroyImmediate(GetInstance().mSceneController);
			GetInstance().mSceneController = null;
		}
	}
}
