/*
 * Shows a dialog that explains push notifications, with a picture and two buttons, cancel and
 * push. CreateInstance adds the window to the play screen and calls Initialize. Initialize builds
 * an inner screen, the dialog, the picture and both buttons, then stores PushPhone as 1 in the
 * save data. Every button routes to OnClicked, which starts the push setup coroutine only for the
 * push button and destroys the window in every case.
 */
#define USE_ORIENTATION
using UnityEngine;

using System.Collections.Generic;





/// <summary>
/// Push通知説明ウインドウ
/// </summary>
public class PN_PushInformationWindow : ZUIView
{
/*************************/
/*							Lebel文字変換		 */
/*************************/
private static System.Collections.Generic.Dictionary< string, int>		zc = null;

/// <summary>
/// Gives the layout code a root name that is simply this view itself.
/// </summary>
private ZUIView mRoot { get { return this; } } 



/// <summary>
/// Creates an instance of Class PN_PushInformationWindow 
/// </summary>
public static PN_PushInformationWindow CreateInstance()
{
	PN_PushInformationWindow t = PN_SceneManager.GetPlayScreen().AddView<PN_PushInformationWindow>("PushInformationWindow");
	t.Initialize();
	
	return t;
}

/// <summary>
/// Initializes the instance of Class PN_PushInformationWindow
/// </summary>
public void Initialize()
{
	ZUIImage tmpImage;
	
	
	mRoot.AnchorCenter();
	mRoot.AlignmentCenter();
	mRoot.SetDepth(0);
	
	
	// screen
    ZUIScreen screen = mRoot.AddView<ZUIScreen>("TutorialScreen");
    // The inner screen covers the full play screen size, with a fully transparent background and
    // its own camera depth of 50.
    screen.SetSize(PN_SceneManager.GetPlayScreenSize());
   	screen.cameraDepth = 50.0f;
    screen.targetLayerEnabled = true;
    screen.SetBackgroundColor(0x00000000);
    screen.interaction.throwToParent = false;
    screen.AnchorCenter();
    screen.AlignmentCenter();
	
	//
	//　ベース画像
	//
	tmpImage = PN_CommonUI.CreateDialogView(screen, new UnityEngine.Vector2(776f, 494f), PN_M_Label.Label("push_title"), "Close", OnClicked, true);
	
	tmpImage.AnchorCenter();
	tmpImage.AlignmentCenter();
	tmpImage.SetDepth(-600);
	
	//
	// Texture
	//
	UnityEngine.Texture2D t = PN_Resources.Load("TextureNew/00.common/UI/push/", "push_notify_tutorial", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
	ZUIImage p = tmpImage.AddView<ZUIImage>("Texture");
    p.SetTexture(t);
	p.AnchorCenter();
	p.AlignmentCenter();
	p.SetLocation(0.0f, -40.0f);
	
	//	
	// Cancel Button
	//	
	PN_Button ret = PN_CommonUI.CreateDefaultButton(tmpImage, "cancel", PN_M_Label.Label("push_cancel"), OnClicked);
	ret.AnchorLeftBottom();
	ret.AlignmentLeftBottom();
	// OnClicked switches on the identity set here; the decision button below uses "push".
	ret.SetIdentity("close");
	// Positive x from the left-bottom anchor and negative x from the right-bottom anchor put the
	// two buttons 150 units in from opposite edges.
	ret.SetLocation(150.0f,-25.0f);
	ret.SetDepth(-30);
	ret.SetSize(220.0f, 98.0f);
	
	ret = PN_CommonUI.CreateDecisionButton(tmpImage, "push", PN_M_Label.Label("push_ok"), OnClicked);
	ret.AnchorRightBottom();
	ret.AlignmentRightBottom();
	ret.SetIdentity("push");
	ret.SetLocation(-150.0f,-25.0f);
	ret.SetSize(220.0f, 98.0f);	
	ret.SetDepth(-30);
	
	// Written as soon as the window is built, before any button is pressed and whichever one is
	// chosen.
	PN_SaveManager.Instance.SetData<int>(eSaveType.PushPhone, 1);
}

/// <summary>
///  Button動作  呼ばれるようにしないと動きません
/// </summary>
/// <param name="p"></param>
private void OnClicked(ZUIPointer p) {
	// Any identity other than these two skips both cases and only reaches the destroy call below.
	switch( p.identity) {	
		
		case "close":
			// プッシュしない
			break;
		case "push":
            // プッシュ情報送信
            PN_SceneManager.GetInstance().StartCoroutine(PN_TutorialManager.Instance.IE_SetupPushPhone());
			break;
	}
	
	// 消す
	DestroyImmediate();
}
}
