/*
 * Shows a short SpriteStudio text animation, loaded by file name from "Animation/UI/Txt_new", on
 * the view itself. AppearAnim then fades it in from alpha 0 to 1 while shrinking it from 1.5 to 1
 * scale.
 */
using UnityEngine;

public class PN_CampaignTextIcon : ZUIView
{	
	/// <summary>
	/// Stage icon coroutines wait this same time after AppearAnim, so the motion and the wait stay
	/// in step.
	/// </summary>
	public static float APPEAR_DURATION_TIME = 1f;

	private ZUIView mRoot {
		get { return this; }
	}

	public void Initialize(
		string tFileName
	)
	{
		SsAnimation Anim = (SsAnimation) PN_Resources.Load(
			"Animation/UI/Txt_new", tFileName, 
			typeof(SsAnimation)
		);         

		SsSprite tAnimTex = mRoot.AddComponent<SsSprite> ();         
			
		tAnimTex.name = tFileName;   
		tAnimTex.Animation = Anim;         
		tAnimTex.PlayAtStart = false;         
		tAnimTex.PlayCount = 0;         
			
		tAnimTex.Rotation.Set(0,180,0);         

		//アニメーションを再生         
		tAnimTex.Play (); 
	}

	//フェードインと縮小をしながら表示する
	public void AppearAnim()
	{
		ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion> ();
		
		//alpha
		tMotion.alpha.enabled = true;
		tMotion.alpha.duration = APPEAR_DURATION_TIME;
		tMotion.alpha.repeat = 0;
		tMotion.alpha.curve = ZUICurve.Linear;
		tMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
		tMotion.alpha.start = 0;
		tMotion.alpha.end = 1;
		
		//layout
		tMotion.duration = APPEAR_DURATION_TIME;
		
		//scale
		tMotion.scale.enabled = true;
		// The scale eases out from 1.5 to 1, so the text shrinks fast at first and settles as it
		// finishes fading in.
		tMotion.scale.start = new Vector2 (1.5f, 1.5f);
		tMotion.scale.end = new Vector2 (1f, 1f);
		tMotion.scale.curve = ZUICurve.EaseOut;
		tMotion.scale.place = ZUIPlace.AbsoluteAndReplace;
		
		//再生する
		transition.Play (tMotion);
	}
	


}
