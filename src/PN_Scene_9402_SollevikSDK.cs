using UnityEngine;

/// <summary>
/// SollevikSDK実験用
/// </summary>
public class PN_Scene_9402_SollevikSDK : PN_SceneController
{
	private ZUIImage mRootBG;
	private PN_SollevikAuthorizationAPI mCommand;

	// Use this for initialization
	protected override void OnAwake()
	{
		mPlayScreen = PN_SceneManager.GetPlayScreen ();
		mRootBG = mPlayScreen.AddView<ZUIImage> ("Root");
		mRootBG.AlignmentCenter ();
		mRootBG.AnchorCenter ();
		mRootBG.SetSize (960, 640);
		mRootBG.SetColor (0xff001f00);
		
		ZUIButton tButton;
		
		tButton = mRootBG.AddView<ZUIButton>();
		tButton.SetOnClickDelegate(OnClick);

	}
	private void OnClick(ZUIPointer p)
	{
		// Acts on RELEASE, and each click replaces any request still in flight with a new one.
		if(p.state == (int)ZUIClickType.Always){
			mCommand = new PN_SollevikAuthorizationAPI();
			mCommand.AuthorizeWithDevice();
			Debug.Log("ほげ");
		}
	}


	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The result is polled every frame. The reference is dropped once the result leaves Doing,
		// so each outcome is logged only once.
		if(mCommand != null){
			if(mCommand.result == PN_SollevikResult.Succeed){
				Debug.Log("成功");
			}
			else if(mCommand.result == PN_SollevikResult.Cancel){
				Debug.Log("中断");
			}
			else if(mCommand.result == PN_SollevikResult.Error){
				Debug.Log("失敗:" + mCommand.errorMessage);
			}
			
			if(mCommand.result != PN_SollevikResult.Doing){
				mCommand = null;
			}
		}
	}
	
}
