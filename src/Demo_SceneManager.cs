/*
 * Persistent scene switcher. Awake records the static instance, keeps the object alive across
 * scene loads and starts the audio manager. Start then loads the scene chosen in startScene, and
 * both controllers call the static ChangeScene, which maps each enum value to a scene name.
 */
using UnityEngine;

public class Demo_SceneManager : MonoBehaviour {
	public enum SCENE {
		_00 = 0,
		_01,
	};
	
	public SCENE startScene;
	
	private static Demo_SceneManager mInstance = null;
	
	public static Demo_SceneManager GetInstance()
	{
		// Returns null until some instance has run Awake.
		return Demo_SceneManager.mInstance;
	}
    
    private void Awake()
    {
		Demo_SceneManager.mInstance = this;
		
		Object.DontDestroyOnLoad(this.gameObject);
		
		// AudioManager起動
		ZUIAudioManager.Create();
    }
	
    private void Start()
    {
        Demo_SceneManager.ChangeScene(this.startScene);
    }

    private void Update()
    {
    }
	
	public static void ChangeScene(SCENE tNextScene)
	{
		// Only the two listed values load a scene. Any other value falls through and nothing is
		// loaded.
		switch (tNextScene) {
			case SCENE._00: {
					Application.LoadLevel("Demo_Scene_00");
					break;
				}
			case SCENE._01: {
					Application.LoadLevel("Demo_Scene_01");
					break;
				}
		}
	}
}
