/*
 * Builds a dialog body 800 wide, with the caller's height and depth, and adds a header bar with an
 * outlined title when a title is given.
 */
using UnityEngine;

public class PN_UI_ClayWindow: PN_UI_ClayWindowBase{

	public override ZUIImage Create(ZUIView tParent, float tH, float tDepth, string tTitle)
	{
		LoadImage();
		float w = 800;

		BaseImage = PN_Resources.Load("Textures/_Scene_30_Game/dialogbase", typeof(Texture2D)) as Texture2D;
		
		ZUIImage bgImage = tParent.AddView<ZUIImage>( "ClayWindowRoot" );
		
		bgImage.AlignmentCenter();
		bgImage.AnchorCenter();
		bgImage.SetTexture( (Texture) BaseImage );
		bgImage.SetSize(w,tH);
		bgImage.SetBorder(89,88,170,133);
		bgImage.SetDepth( tDepth );
		rootView = bgImage;
		// With a null or empty title no header is built, and topView is not assigned here.
		if(string.IsNullOrEmpty(tTitle) == false)
		{
			Texture2D topImage = PN_Resources.Load("Textures/_Scene_30_Game/dialogtitlebase", typeof(Texture2D)) as Texture2D;
			

			topView = bgImage.AddView<ZUIImage>();
			
			topView.SetTexture( (Texture) topImage );
			
			topView.AlignmentCenterTop();
			topView.AnchorCenterTop();
			
			topView.SetBorder (149,149, 0 ,0);
			// The header is 800 * 1.07515, about 860 wide, so it overhangs the body; its height
			// follows the texture.
			topView.SetSize( w*1.07515f, topImage.height);
			
			ZUILabel txtTitle = topView.AddView<ZUILabel>("Title");
			
			txtTitle.AlignmentCenter();
			txtTitle.AnchorCenter();
			txtTitle.text = tTitle;
			txtTitle.SetFontSize(44f);
			txtTitle.effectType = ZUIRenderer.ZUIEffectType.Outline;
		}
		return rootView;
	}
}
