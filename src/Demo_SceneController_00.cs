/*
 * Sets up scene 00's buttons to load scene 01 on a single click. Start finds the ZUIScreen on the
 * "Screen2D" object, then looks up an existing button and adds a second one from a prefab,
 * attaching OnClick to each that is found.
 */
using UnityEngine;

public class Demo_SceneController_00 : MonoBehaviour {
	private ZUIScreen mScreen;
	
    private void Awake()
    {
    }
    
    private void Start()
    {
		GameObject go = GameObject.Find("Screen2D");
		this.mScreen = go.GetComponent<ZUIScreen>();
		
		// シーン切り替えボタンへの所属関数
		{
			ZUIButton button = this.mScreen.FindView<ZUIButton>("SceneChangeButton");
			if (button != null) {
				button.SetOnClickDelegate(this.OnClick);
			}
		}
		
		// シーン切り替えボタンへの所属関数
		{
			ZUIButton button = this.mScreen.AddPrefab<ZUIButton>("Prefabs/Demo_PrefabButton");
			if (button != null) {
				button.SetOnClickDelegate(this.OnClick);
			}
		}
    }
    
    private void Update()
    {
    }
    
    private void OnClick(ZUIPointer p)
    {
        // Only a single click changes the scene. Any other click state is ignored.
        if (p.state == (int)ZUIClickType.Single) {
            Demo_SceneManager.ChangeScene(Demo_SceneManager.SCENE._01);
        }
    }
}
