/*
 * Sets up scene 01 so that a single click on its "SceneChangeButton" loads scene 00. The button is
 * found through the non-generic FindView with an `as` cast, so a view of another type yields null
 * and gets no handler.
 */
using UnityEngine;

public class Demo_SceneController_01 : MonoBehaviour {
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
			ZUIButton button = this.mScreen.FindView("SceneChangeButton") as ZUIButton;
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
        if (p.state == (int)ZUIClickType.Single) {
            Demo_SceneManager.ChangeScene(Demo_SceneManager.SCENE._00);
        }
    }
}
