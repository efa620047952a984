/*
 * Shows a loading screen: a background image sized to the parent when it is created, with an
 * animated sprite view near the bottom-right corner. Destroy removes both together, since the
 * sprite view is a child of the background.
 */
using UnityEngine;

/// <summary>
/// 短いローディング中に表示するキャラクター
/// </summary>
public class PN_UI_ShortLoadingCharacter {
	public ZUIView view;
	public ZUIImage mBGImage;

	public PN_UI_ShortLoadingCharacter(){}

	public ZUIView Create(ZUIView tParent){
		// Default depth is -10.
		return Create(tParent,-10);
	}
	public ZUIView Create(ZUIView tParent , float tDepth ){
		mBGImage = tParent.AddView<ZUIImage>("BG");
		mBGImage.SetSize(tParent.size);
		mBGImage.SetColor(0xff000000);
		mBGImage.SetDepth(tDepth);
		SsAnimation a = PN_Resources.Load("Sprites/NowLoading/", "Animations/NowLoading", typeof(SsAnimation)) as SsAnimation;
		
		view = mBGImage.AddView<ZUIView>("NowLoading");
		view.AlignmentRightBottom ();
		view.AnchorRightBottom ();
		view.SetSize (96, 96);
		view.SetCenter (0.5f, 0.5f);
		// The 96x96 view is centred on its midpoint and offset by (-170, -90) from the
		// bottom-right anchor.
		view.SetLocation (-170, -90);
		view.SetDepth (-1f);
		SsSprite sprite = view.AddComponent<SsSprite>();
		sprite.Animation = a;
		sprite.PlayAtStart = false;
		sprite.PlayCount = 0;
		sprite.Play();
		return view;
	}

	public void Destroy(){
		if (mBGImage != null) {
			// Once mBGImage is null, a second call does nothing.
			mBGImage.DestroyImmediate();
			mBGImage = null;
		}
	}
}
