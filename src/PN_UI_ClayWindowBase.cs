/// <summary>
/// Base for popup windows; subclasses build rootView in Create, and the animation methods assume it
/// is already set.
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

	protected virtual void LoadImage()
	{
		if (buttonTex == null)
		{
			buttonTex = PN_Resources.Load("Textures/_Scene_30_Game/btngeneral", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
		}
	}

	/// <summary>
	/// Base version builds nothing and returns rootView as is, which stays null until a subclass
	/// assigns it.
	/// </summary>
	public virtual ZUIImage Create(ZUIView tParent, float tH, float tDepth, string tTitle)
	{
		return rootView;
	}

	public virtual ZUIMotion WindowIn()
	{
		return WindowInForIgnoreTimeScale(tIgnoreTimeScale: true);
	}

	/// <summary>
	/// Scales from zero to full size while fading in over 0.4 seconds; with tIgnoreTimeScale true
	/// the motion still plays while the game is paused.
	/// </summary>
	public virtual ZUIMotion WindowInForIgnoreTimeScale(bool tIgnoreTimeScale)
	{
		ZUIMotion zUIMotion = UnityEngine.ScriptableObject.CreateInstance<ZUIMotion>();
		zUIMotion.scale.enabled = true;
		zUIMotion.scale.start = UnityEngine.Vector2.zero;
		zUIMotion.scale.end = new UnityEngine.Vector2(1f, 1f);
		zUIMotion.scale.curve = ZUICurve.EaseIn;
		zUIMotion.scale.duration = 0.4f;
		zUIMotion.alpha.enabled = true;
		zUIMotion.alpha.start = 0f;
		zUIMotion.alpha.end = 1f;
		zUIMotion.alpha.curve = ZUICurve.EaseIn;
		zUIMotion.alpha.duration = 0.4f;
		zUIMotion.ignoreTimeScale = tIgnoreTimeScale;
		rootView.transition.Play(zUIMotion);
		return zUIMotion;
	}

	/// <summary>
	/// Mirror of the opening motion, but it also turns off input on rootView, so the window cannot
	/// be clicked again while it closes.
	/// </summary>
	public virtual ZUIMotion WindowOut()
	{
		ZUIMotion zUIMotion = UnityEngine.ScriptableObject.CreateInstance<ZUIMotion>();
		zUIMotion.scale.enabled = true;
		zUIMotion.scale.start = new UnityEngine.Vector2(1f, 1f);
		zUIMotion.scale.end = UnityEngine.Vector2.zero;
		zUIMotion.scale.curve = ZUICurve.EaseIn;
		zUIMotion.scale.duration = 0.4f;
		zUIMotion.scale.place = ZUIPlace.RelativeAndReplace;
		zUIMotion.alpha.enabled = true;
		zUIMotion.alpha.start = 1f;
		zUIMotion.alpha.end = 0f;
		zUIMotion.alpha.curve = ZUICurve.EaseIn;
		zUIMotion.alpha.duration = 0.4f;
		zUIMotion.alpha.place = ZUIPlace.RelativeAndReplace;
		rootView.transition.Play(zUIMotion);
		rootView.interaction.enabled = false;
		return zUIMotion;
	}

	public bool IsAnimation()
	{
		return rootView.transition.isPlaying;
	}

	/// <summary>
	/// The button is added under rootView, not tParent, and uses buttonTex, so LoadImage must have
	/// run first.
	/// </summary>
	public ZUIButton CreateGenealButton(ZUIView tParent, UnityEngine.Vector2 tSize)
	{
		ZUIButton zUIButton = rootView.AddView<ZUIButton>("Button");
		zUIButton.AlignmentCenterBottom();
		zUIButton.AnchorCenterBottom();
		zUIButton.SetTexture(buttonTex);
		zUIButton.SetSize(tSize);
		zUIButton.SetBorder(23, 40, 26, 32);
		return zUIButton;
	}

	/// <summary>
	/// Any size above zero gives the large texture, zero or below the medium one; each texture is
	/// loaded once and then reused.
	/// </summary>
	public ZUIButton CreateGreenBtn(ZUIView tParent, int size)
	{
		UnityEngine.Texture2D tTexture = null;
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
		ZUIButton zUIButton = tParent.AddView<ZUIButton>("Button");
		zUIButton.AlignmentCenterBottom();
		zUIButton.AnchorCenterBottom();
		zUIButton.SetTexture(tTexture);
		return zUIButton;
	}
}
