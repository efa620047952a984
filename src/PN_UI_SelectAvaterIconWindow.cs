/*
 * The window is itself the view. Initialize stores the click callback, then adds a mask image the
 * size of the view and a centred frame image placed 500 depth units below the view's own depth.
 */
using UnityEngine;

/// <summary>
/// アバター選択用のウィンドウ
/// </summary>
public class PN_UI_SelectAvaterIconWindow : ZUIView {

	ZUIInteraction.OnClickDelegate mCallback;

	public PN_UI_SelectAvaterIconWindow () {
	}

    ZUIView mRoot
    {
        get {
            return this;
        }
    }

    public void Initialize(ZUIInteraction.OnClickDelegate tCallback,int[] tCharacters,int[] tMonsters)
    {
		mCallback = tCallback;
		ZUIImage mMask = mRoot.AddView<ZUIImage> ("BGMaskImage");
		mMask.AlignmentCenter ();
		mMask.AnchorCenter ();
		// The mask copies the view's size at the time of the call.
		mMask.SetSize (mRoot.size);
		mMask.SetColor (0x99000000);
		mMask.SetDepth (-10);
		ZUIImage mBase = mRoot.AddView<ZUIImage>("Frame");
		Texture2D tTexture = PN_Resources.Load("Textures/_Scene_01_MyPage/FortressDetail/status_base_4_1",typeof(Texture2D)) as Texture2D;
		mBase.SetTexture(tTexture);
		mBase.AlignmentCenter();
		mBase.AnchorCenter();
		mBase.SetDepth(mRoot.GetDepth()-500);

    }
}
