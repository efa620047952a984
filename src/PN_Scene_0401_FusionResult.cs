/*
 * Plays the fusion result sequence. It builds a full-screen root with a skip button and a one-pass
 * sprite animation, whose parts show the chosen materials and base monster, then opens the fusion
 * result window and a next button. A coroutine on the root drives these steps and polls the flag
 * the skip button sets. After the next button is clicked, a second coroutine on the scene manager
 * runs a network check, tears the root down and asks the controller to return to Fusion.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 合成する
/// </summary>
[Serializable]
public class PN_Scene_0401_FusionResult : PN_SceneController
{
	/// <summary>
	/// Set by the skip button and never cleared; the result coroutine reads it while the animation
	/// is still playing.
	/// </summary>
	private bool 					mShortCutEnable				=	false;
    private ZUIView                 mAnimationView              =   null;
    private PN_UI_MonsterFusionWindow mMonsterFusionWindow;
    private ZUIAtlas				mAtlas;
	private PN_NetSaveFuseData      mSaveResource;

    private SsSprite mSpriteAnimation;

    protected override void OnAwake() {
		mSaveResource = PN_Scene_04_Controller.GetInstance().mResponseParameter;
        mAtlas = PN_Resources.Load("Textures/_Scene_30_Game/", "result_atlas", typeof(ZUIAtlas)) as ZUIAtlas;
		
		mPlayScreen = PN_SceneManager.GetPlayScreen();
		
        
		SsAnimation tAnimationController	=	UnityEngine.Object.Instantiate(PN_Resources.Load("Animation/Comosit", "composit_animation_ssa", typeof(SsAnimation))) as SsAnimation;

        mRoot = mPlayScreen.AddView<ZUIView>("ResultRoot");
        mRoot.AlignmentCenter();
        mRoot.AnchorCenter();
        mRoot.SetSize(mPlayScreen.size);
        mRoot.SetDepth(-100.0f);

        Texture2D tSkipTexture = PN_Resources.Load("TextureNew/00.common/UI/btn/", "skip", typeof(Texture2D)) as Texture2D;
        PN_Button tSkipButton = mRoot.AddView<PN_Button>();
        tSkipButton.depth = -20.0f;
        tSkipButton.SetOnClickDelegate(OnClickShortCutCallBack);
        tSkipButton.AlignmentRightBottom();
        tSkipButton.AnchorRightBottom();
        tSkipButton.SetTexture(tSkipTexture);
        tSkipButton.SetLocation(0.0f, 0.0f);
        
		mAnimationView              = mRoot.AddView<ZUIView>("Animation");
        mAnimationView.AlignmentCenter();
        mAnimationView.AnchorCenter();
        mAnimationView.SetSize(mRoot.size);

        mSpriteAnimation            = mAnimationView.gameObject.AddComponent<SsSprite>();
		mSpriteAnimation.Animation	= null;
		mSpriteAnimation.Animation  = tAnimationController;
        // Playback starts with the explicit Play call further down, after every part texture is
        // set, and runs a single pass.
        mSpriteAnimation.PlayAtStart        = false;
        mSpriteAnimation.RevertAllChangedMaterial();
        mSpriteAnimation.PlayCount          = 1;

		List<PN_P_MonsterData> tMaterialList		= PN_Scene_04_Controller.GetInstance().mMaterialList;

		// Slots mob01 to mob04 take material textures in list order: with two materials, mob01 and
		// mob02 get their icons and mob03 and mob04 get the common dummy texture. Materials after
		// the fourth are not shown.
		for(int tLoop=1; tLoop<=4; tLoop++) {
			if(tLoop <= tMaterialList.Count) {
				SsPart tSsPart	=	mSpriteAnimation.GetPart("mob0" + tLoop);
				Material tMaterial	=	tSsPart.GetMaterial();
				
				Texture2D tSetTexture	=	GetTexture2D(tMaterialList[tLoop-1]);		
				tMaterial.SetTexture("_MainTex", tSetTexture);
			}
			else {
				SsPart tSsPart	=	mSpriteAnimation.GetPart("mob0" + tLoop);
				Material tMaterial	=	tSsPart.GetMaterial();
				
				Texture2D tEmpTexture = PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(Texture2D)) as Texture2D;	
				if(tMaterial != null) {
					tMaterial.SetTexture("_MainTex", tEmpTexture);
				}
			}
		}

        {
        // Slot mob05 always shows the base monster's full icon.
        SsPart tSsPart	=	mSpriteAnimation.GetPart("mob05");
        Material tMaterial	=	tSsPart.GetMaterial();
        Texture2D tSetTexture	=	PN_MonsterSprite.LoadFullIconTexture(PN_Scene_04_Controller.GetInstance().mBaseData.masterId);
        tMaterial.SetTexture("_MainTex", tSetTexture);
        }



        // On the sound part, a keyframe key whose string is SE and whose number is zero or more
        // plays the sound effect with that number as its ID; any other key does nothing.
        Action<SsPart, SsAttrValueInterface>	tSetUserData	=	delegate(SsPart part, SsAttrValueInterface value) {
			SsUserDataKeyValue	tUserDataKeyValue	= (SsUserDataKeyValue)value;
            if(0 <= tUserDataKeyValue.Num  && tUserDataKeyValue.String == "SE") {
                int tSeID = tUserDataKeyValue.Num;
                PN_SoundADX.PlaySE(tSeID);
			}
		};

		SsPart tSoundPart	=	mSpriteAnimation.GetPart("sound");
		tSoundPart.OnUserDataKey 	+= new SsPart.KeyframeCallback(tSetUserData);

        mSpriteAnimation.Play();
				
		mRoot.StartCoroutine(IE_FusionResult());
    }

	/// <summary>
	/// Chooses the icon by runtime type: an item entry uses its item icon by item ID, and any other
	/// entry uses the monster full icon by master ID.
	/// </summary>
	private Texture2D GetTexture2D(PN_P_MonsterData tData) {
		bool tIsItem	=	tData is PN_ItemDataToFusion;
		
		if(!tIsItem) {
			return PN_MonsterSprite.LoadFullIconTexture(tData.masterId);
		}
		else {
			PN_ItemDataToFusion tItemData	= (PN_ItemDataToFusion)tData;		
			return PN_ItemIcon.GetItemIconTexture(tItemData.ItemData.id);
		}
		
	}	

	/// <summary>
	/// Only records the skip request; taps after the first change nothing.
	/// </summary>
	private void OnClickShortCutCallBack(ZUIPointer p) {
		if(mShortCutEnable) {
			return;
		}

		mShortCutEnable		=	true;
	}

    public void Create(ZUIView tRoot, PN_P_MonsterData mBaseData, List<PN_P_MonsterData> mMaterialList) {
    }

    /// <summary>
    /// The first loop waits a frame at a time until the animation stops or a skip is requested;
    /// either way it opens the same result window. The second loop pumps the window until Update
    /// returns true, then adds the next button and waits for its click.
    /// </summary>
    IEnumerator IE_FusionResult() {
        
        SsSprite tSsSprite = mAnimationView.gameObject.GetComponent<SsSprite>();
        while (true) {
            if (!tSsSprite.IsPlaying()) {
                mMonsterFusionWindow = new PN_UI_MonsterFusionWindow();
                mMonsterFusionWindow.Create(mRoot, -50.0f, mSaveResource, 1, mAtlas, 0);
                mMonsterFusionWindow.WindowIn(0.4f);
                break;
            }
			
			if(mShortCutEnable) {
				// Skipping runs the remaining frames at very high speed while the window opens on
				// top.
				mSpriteAnimation.Speed	=	 1000f;

				mMonsterFusionWindow = new PN_UI_MonsterFusionWindow();
            	mMonsterFusionWindow.Create(mRoot, -50.0f, mSaveResource, 1, mAtlas, 0);
            	mMonsterFusionWindow.WindowIn(0.4f);
				break;
			}
			
            yield return false;
        }
		
		while(true) {

			if(mMonsterFusionWindow != null) {
				if(!mMonsterFusionWindow.Update()) {
					yield return null;
				}
				else {
					if (mMonsterFusionWindow.IsWhiteOutEnd()) {
					}
					PN_Battle_ResultNextButton tButton	= mRoot.AddView<PN_Battle_ResultNextButton>();
					tButton.Initialize();

					while(!tButton.isClicked ) {
						yield return null;
					}

					EndSceneProcessing();
					break;
				}
			}
			
			yield return null;
		}
		
    }

    private bool EndSceneProcessing() {
		PN_SceneManager.GetInstance().StartCoroutine(IE_EndSceneProcessing());
 		return true;
    }

    private IEnumerator IE_EndSceneProcessing() {
		
        PN_NetPlayerAPI tAPI = new PN_NetPlayerAPI();

		tAPI.CheckMasterUpdate();
        yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());

        // The window and the animation are released before the request result is checked, so they
        // are gone even when the request fails.
        if (mMonsterFusionWindow != null) {
            mMonsterFusionWindow.Destroy();
            mMonsterFusionWindow = null;
        }
        if (mSpriteAnimation.Animation != null) {
            mSpriteAnimation.Animation = null;
        }

        // On failure the coroutine stops here, and the root view and sub-scene controller stay in
        // place.
        if (!PN_Network.isSuccess) {
			yield break;
		}

		
		mRoot.DestroyImmediate();
		// RemoveScene clears the controller reference at once, so the destroy step of the queued
		// change finds nothing and skips the garbage collection and asset unload.
		PN_Scene_04_Controller.RemoveScene();
		
		PN_Scene_04_Controller.ChangeScene(PN_Scene_04_Controller.SCENE.Fusion);
    }
}
