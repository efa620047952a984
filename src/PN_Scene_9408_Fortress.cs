/*
 * Test scene with one button at the top centre. Each Always click loads the Walk animation and
 * adds another playing copy at the centre, so repeated clicks stack views on the same spot.
 * OpenIcon1 and OpenIcon2 each load a texture from their own resource path. They place it 200
 * units left or right of centre, and skip without any output when the load returns null.
 */
using UnityEngine;

/// <summary>
/// お城
/// </summary>
public class PN_Scene_9408_Fortress : PN_SceneController
{
	// Use this for initialization
	protected override void OnAwake()
	{
		mPlayScreen = PN_SceneManager.GetPlayScreen ();
		mRoot = mPlayScreen.AddView<ZUIView> ("Root");
		mRoot.AlignmentCenter ();
		mRoot.AnchorCenter ();
		mRoot.SetSize (960, 640);
		
		ZUIButton tButton;
		
		tButton = mRoot.AddView<ZUIButton>();
		tButton.AlignmentCenterTop();
		tButton.AnchorCenterTop();
		tButton.SetOnClickDelegate(OnClick);

	}
	private void OnClick(ZUIPointer p)
	{
		if(p.state == (int)ZUIClickType.Always){
			SsAnimation tAnimation;

			tAnimation = PN_Resources.Load("Sprites/@Monster" , "@0001/Animations/Walk" , typeof( SsAnimation )) as SsAnimation;
			ShowMonster(tAnimation , 0f);
		}
	}

	private void OpenIcon1()
	{
		Texture2D tTexture = ( Texture2D)PN_Resources.Load( "Sprites/Monster/@0001" , "Textures/full" , typeof( Texture2D ));
		if(tTexture != null){
	        ZUIImage tO = mRoot.AddView<ZUIImage>();
    	    tO.AlignmentCenter();
        	tO.AnchorCenter();
			tO.SetTexture(tTexture);
			tO.SetLocation(-200f,0f);
		}
	}
	private void OpenIcon2()
	{
		Texture2D tTexture = ( Texture2D)PN_Resources.Load( "Textures/@MonsterIcon" , "@0001/Textures/full" , typeof( Texture2D ));
		if(tTexture != null){
	        ZUIImage tO = mRoot.AddView<ZUIImage>();
    	    tO.AlignmentCenter();
        	tO.AnchorCenter();
			tO.SetTexture(tTexture);
			tO.SetLocation(200f,0f);
		}
	}

	/// <summary>
	/// Builds a centred view at (x, 0) with an SsSprite that plays the given animation.
	/// </summary>
	private void ShowMonster(SsAnimation tAnimation ,float x)
	{
		ZUIView o = mRoot.AddView<ZUIView>();
        o.AlignmentCenter();
        o.AnchorCenter();
        o.SetLocation(x, 0f);
		
        SsSprite o4 = o.gameObject.AddComponent<SsSprite>();
        o4.Animation = null;
        o4.Animation = tAnimation;
        o4.PlayAtStart = false;
        o4.PlayCount = 0;
        o4.hFlip = false;
        o4.vFlip = false;
        o4.Play();

	}

}
