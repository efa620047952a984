/// <summary>
/// Builds a textured plate with a right-aligned outlined label from a PN_UI_GeneralNumberDisc, then
/// updates or removes it. vf_Create makes the base view, image and label in that order;
/// vf_UpdateText changes the text and Destroy removes the base.
/// </summary>
public class PN_UI_GeneralStringData
{
	/// <summary>
	/// Settings read by vf_Create and vf_CreateLabel; the four border values go to SetBorder in L,
	/// R, T, B order.
	/// </summary>
	public class PN_UI_GeneralNumberDisc
	{
		public string Text;

		public int BoderSizeL;

		public int BoderSizeR;

		public int BoderSizeT;

		public int BoderSizeB;

		public ZUIView ParentView;

		public string BaseTextureFullName;

		public UnityEngine.Vector2 Location;

		public UnityEngine.Vector2 Size;

		public uint Color;
	}

	private ZUIView mBase;

	private ZUIImage mBaseImage;

	private UnityEngine.Texture2D mBaseTexture;

	private ZUILabel mLabel;

	private UnityEngine.Vector2 mLocation;

	public ZUIView GetBase()
	{
		return mBase;
	}

	public virtual ZUIImage vf_Create(PN_UI_GeneralNumberDisc tDisc)
	{
		// A null disc, missing parent or unloadable texture ends creation early; in the texture
		// case the base view already exists.
		if (tDisc == null)
		{
			return null;
		}
		if (tDisc.ParentView == null)
		{
			return null;
		}
		mBase = tDisc.ParentView.AddView<ZUIView>("ApRecoverTimeBase");
		mBase.AlignmentLeftTop();
		mBase.AnchorLeftTop();
		mBase.SetLocation(tDisc.Location);
		mBaseTexture = (PN_Resources.Load(tDisc.BaseTextureFullName, typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
		if (mBaseTexture == null)
		{
			return null;
		}
		mBaseImage = mBase.AddView<ZUIImage>("ApRecoverTimeImage");
		if (mBaseImage == null)
		{
			return null;
		}
		mBaseImage.AlignmentLeftTop();
		mBaseImage.AnchorLeftTop();
		mBaseImage.SetTexture(mBaseTexture);
		mBaseImage.SetBorder(tDisc.BoderSizeL, tDisc.BoderSizeR, tDisc.BoderSizeT, tDisc.BoderSizeB);
		mBaseImage.SetSize(tDisc.Size);
		mBaseImage.SetColor(tDisc.Color);
		// The image is placed one depth unit below the parent's depth value.
		mBaseImage.SetDepth(tDisc.ParentView.depth - 1f);
		vf_CreateLabel(mBaseImage, tDisc);
		return null;
	}

	protected virtual bool vf_CreateLabel(ZUIView tParent, PN_UI_GeneralNumberDisc tDisc)
	{
		if (tParent == null)
		{
			return false;
		}
		if (tDisc == null)
		{
			return false;
		}
		mLabel = tParent.AddView<ZUILabel>("ApRecoverTimeBaseLabel");
		mLabel.AlignmentRightCenter();
		mLabel.AnchorRightCenter();
		mLabel.SetFontSize(24f);
		mLabel.SetLocation(-13f, 2f);
		// The starting position is kept so vf_UpdateText can restore it after a special-text
		// offset.
		mLocation = mLabel.location;
		mLabel.SetColor(4294967015u);
		mLabel.SetEffectColor(4281928448u);
		mLabel.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
		mLabel.SetShadowScale(2f, 2f);
		mLabel.SetText(tDisc.Text);
		return true;
	}

	protected virtual bool IsIllegalText(string tText)
	{
		if (tText == PN_Player.ApFullTimeString)
		{
			return true;
		}
		return false;
	}

	public virtual bool vf_UpdateText(string tText)
	{
		if (mLabel == null)
		{
			return false;
		}
		// Returns false and changes nothing when the label is missing or already shows this text;
		// text equal to PN_Player.ApFullTimeString moves the label to its own fixed offset.
		if (mLabel.text == tText)
		{
			return false;
		}
		if (IsIllegalText(tText))
		{
			mLabel.SetLocation(-17.66558f, 1.3001099f);
		}
		else
		{
			mLabel.SetLocation(mLocation);
		}
		mLabel.SetText(tText);
		return true;
	}

	public virtual bool Destroy()
	{
		// Returns false when nothing was created or Destroy already ran, since mBase is nulled
		// after removal.
		if (mBase == null)
		{
			return false;
		}
		mBase.Destroy();
		mBase = null;
		return true;
	}
}
