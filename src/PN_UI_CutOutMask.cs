/// <summary>
/// Shows a texture that grows from zero to lastScale with the cut-out shader applied. Create must
/// run before Unity calls Start, which plays the scale motion only if rootImage exists, and before
/// the first Update, which reads rootImage with no null check.
/// </summary>
public class PN_UI_CutOutMask : UnityEngine.MonoBehaviour
{
	private const string SHADER_NAME = "Unlit/Depth Cutout";

	private UnityEngine.Shader mCutOutShader;

	private ZUIImage rootImage;

	public UnityEngine.Vector2 lastScale = new UnityEngine.Vector2(32f, 32f);

	public float scaleTime = 0.5f;

	private void Awake()
	{
		mCutOutShader = UnityEngine.Shader.Find("Unlit/Depth Cutout");
	}

	private void Update()
	{
		// The shader is compared and reassigned every frame, so any other shader set on the
		// material is replaced again on the next frame.
		if (rootImage.renderer.material.shader != mCutOutShader)
		{
			rootImage.renderer.material.shader = mCutOutShader;
		}
	}

	public void Create(ZUIView tParent, UnityEngine.Texture2D tTex, float tDepth)
	{
		rootImage = tParent.AddView<ZUIImage>("cut out image");
		rootImage.AlignmentCenter();
		rootImage.AnchorCenter();
		rootImage.SetTexture(tTex);
		rootImage.SetScale(0f);
		rootImage.SetDepth(tDepth);
	}

	public void Start()
	{
		ZUIMotion tScaleMotion = UnityEngine.ScriptableObject.CreateInstance<ZUIMotion>();
		tScaleMotion.scale.enabled = true;
		tScaleMotion.scale.start = UnityEngine.Vector2.zero;
		tScaleMotion.scale.end = lastScale;
		// With the defaults the image reaches a scale of 32 by 32 in 0.5 s.
		tScaleMotion.scale.duration = scaleTime;
		tScaleMotion.scale.place = ZUIPlace.AbsoluteAndReplace;
		tScaleMotion.scale.curve = ZUICurve.EaseIn;
		if (rootImage != null)
		{
			rootImage.transition.Play(tScaleMotion);
		}
	}

	public bool IsAnimation()
	{
		if (rootImage != null)
		{
			return rootImage.transition.isPlaying;
		}
		return false;
	}

	private void Destroy()
	{
		if (rootImage.transition.isPlaying)
		{
			rootImage.transition.Stop();
		}
		rootImage.Destroy();
	}
}
