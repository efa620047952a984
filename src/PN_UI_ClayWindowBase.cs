/// <summary>
/// Gives windows a shared pop-in and pop-out animation on rootView, plus bottom-centred buttons
/// built from textures that are loaded once and cached. Create returns whatever rootView already
/// holds, so rootView must be assigned before WindowIn, WindowOut, IsAnimation or
/// CreateGenealButton are called. WindowIn scales and fades rootView from nothing to full over 0.4
/// s, WindowOut plays the reverse, and callers poll IsAnimation to learn when either has ended.
/// </summary>
public class PN_UI_ClayWindowBase
{
	public ZUIImage rootView;

	protected UnityEngine.Texture2D BaseImage;

	public ZUIImage topView;

	public UnityEngine.Texture2D buttonTex;

	private UnityEngine.Texture2D tBigBtn;

	private UnityEngine.Texture2D tSmallBtn;

	public float windwWidth => 800f;

	/// <summary>
	/// Loads the general button texture only while buttonTex is null, so a texture set beforehand
	/// or by an earlier call is kept; CreateGenealButton applies whatever buttonTex holds.
	/// </summary>
	protected virtual void LoadImage()
	{
		if (buttonTex == null)
		{
			buttonTex = PN_Resources.Load("Textures/_Scene_30_Game/btngeneral", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
		}
	}

	public virtual ZUIImage Create(ZUIView tParent, float tH, float tDepth, string tTitle)
	{
		return rootView;
	}

	public virtual ZUIMotion WindowIn()
	{
		// Defaults to the variant with ignoreTimeScale set to true.
		return WindowInForIgnoreTimeScale(tIgnoreTimeScale: true);
	}

	public virtual ZUIMotion WindowInForIgnoreTimeScale(bool tIgnoreTimeScale)
	{
		ZUIMotion tInMotion = UnityEngine.ScriptableObject.CreateInstance<ZUIMotion>();
		tInMotion.scale.enabled = true;
		tInMotion.scale.start = UnityEngine.Vector2.zero;
		tInMotion.scale.end = new UnityEngine.Vector2(1f, 1f);
		tInMotion.scale.curve = ZUICurve.EaseIn;
		tInMotion.scale.duration = 0.4f;
		tInMotion.alpha.enabled = true;
		tInMotion.alpha.start = 0f;
		tInMotion.alpha.end = 1f;
		tInMotion.alpha.curve = ZUICurve.EaseIn;
		tInMotion.alpha.duration = 0.4f;
		tInMotion.ignoreTimeScale = tIgnoreTimeScale;
		rootView.transition.Play(tInMotion);
		return tInMotion;
	}

	public virtual ZUIMotion WindowOut()
	{
		ZUIMotion tOutMotion = UnityEngine.ScriptableObject.CreateInstance<ZUIMotion>();
		tOutMotion.scale.enabled = true;
		tOutMotion.scale.start = new UnityEngine.Vector2(1f, 1f);
		tOutMotion.scale.end = UnityEngine.Vector2.zero;
		tOutMotion.scale.curve = ZUICurve.EaseIn;
		tOutMotion.scale.duration = 0.4f;
		tOutMotion.scale.place = ZUIPlace.RelativeAndReplace;
		tOutMotion.alpha.enabled = true;
		tOutMotion.alpha.start = 1f;
		tOutMotion.alpha.end = 0f;
		tOutMotion.alpha.curve = ZUICurve.EaseIn;
		tOutMotion.alpha.duration = 0.4f;
		tOutMotion.alpha.place = ZUIPlace.RelativeAndReplace;
		rootView.transition.Play(tOutMotion);
		// Input on rootView is switched off as the close starts, and nothing in this class
		// switches it back on.
		rootView.interaction.enabled = false;
		return tOutMotion;
	}

	public bool IsAnimation()
	{
		return rootView.transition.isPlaying;
	}

	public ZUIButton CreateGenealButton(ZUIView tParent, UnityEngine.Vector2 tSize)
	{
		ZUIButton tButton = rootView.AddView<ZUIButton>("Button");
		tButton.AlignmentCenterBottom();
		tButton.AnchorCenterBottom();
		tButton.SetTexture(buttonTex);
		tButton.SetSize(tSize);
		tButton.SetBorder(23, 40, 26, 32);
		return tButton;
	}

	public ZUIButton CreateGreenBtn(ZUIView tParent, int size)
	{
		UnityEngine.Texture2D tTexture = null;
		// Any positive size picks the large green texture; zero and negative sizes pick the medium
		// one. Each texture is loaded on first use and kept in its field.
		if (size > 0)
		{
			if (tBigBtn == null)
			{
				tBigBtn = (PN_Resources.Load("Textures/_Scene_30_Game/continue/btn_L_green", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			}
			tTexture = tBigBtn;
		}
		else
		{
			if (tSmallBtn == null)
			{
				tSmallBtn = (PN_Resources.Load("Textures/_Scene_30_Game/continue/btn_M_green", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
			}
			tTexture = tSmallBtn;
		}
		ZUIButton tButton = tParent.AddView<ZUIButton>("Button");
		tButton.AlignmentCenterBottom();
		tButton.AnchorCenterBottom();
		tButton.SetTexture(tTexture);
		return tButton;
	}
}
