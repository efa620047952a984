/*
 * Adds a small dialog background at the given depth, centred in the parent; the height argument
 * only picks the texture.
 */
using UnityEngine;

public class PN_UI_SmallClayWindo : PN_UI_ClayWindowBase{
	public override ZUIImage Create(ZUIView tParent, float tH, float tDepth, string tTitle)
	{
		LoadImage();
		// Any positive tH picks baseL; zero or negative picks base.
		if(tH > 0) {
			BaseImage = PN_Resources.Load("Textures/_Scene_30_Game/continue/baseL", typeof(Texture2D)) as Texture2D;
		}
		else
		{
			BaseImage = PN_Resources.Load("Textures/_Scene_30_Game/continue/base", typeof(Texture2D)) as Texture2D;
		}
		rootView = tParent.AddView<ZUIImage>("small clay windo");

		rootView.AlignmentCenter();
		rootView.AnchorCenter();

		rootView.SetTexture( (Texture) BaseImage );
		rootView.SetDepth( tDepth );
		
		return rootView;
	}
}
