/*
 * Reuses the monster viewer for the fortress: it starts at image 0, maps the first three animation
 * buttons to Idle, Down and Move with matching labels, hides the fourth, and builds sprites
 * through PN_FortressSprite.
 */
using UnityEngine;

public class PN_Scene_8301_Fortress : PN_Scene_8305_Monster
{
	protected override int INITIAL_IMAGE_ID
	{
		get { return 0; }
	}

	protected override void RemoveSubSceneController() { PN_Scene_83_Controller.RemoveScene(); }
	protected override void ChangeSubScene(int subSceneId) { PN_Scene_83_Controller.ChangeScene((PN_Scene_83_Controller.SCENE)subSceneId); }
	
	protected override void SetupAnimNameDict()
	{
		mAnimNameDict.Add("anim_01btn" , "Idle");
		mAnimNameDict.Add("anim_02btn" , "Down");
		mAnimNameDict.Add("anim_03btn" , "Move");
		
		ZUIButton button = mViewDict["anim_01btn"] as ZUIButton;
		button.AddLabel("IDLE");
		button = mViewDict["anim_02btn"] as ZUIButton;
		button.AddLabel("DOWN");
		button = mViewDict["anim_03btn"] as ZUIButton;
		button.AddLabel("MOVE");
         
		// anim_04btn gets no animation mapping here, so it is hidden rather than labelled.
		button = mViewDict["anim_04btn"] as ZUIButton;
		button.visible = false;
	}
	
	protected override ZUIView CreateSpriteView(ZUIView tParent, float tDepth, SsAnimation tAnimation, int tRepeat, bool tHFlip, bool tVFlip)
	{
		return PN_FortressSprite.CreateSpriteView(tParent, tDepth, tAnimation, tRepeat, tHFlip, tVFlip);
	}
}
