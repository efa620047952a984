/*
 * Shows the current and maximum wave as "now/max", built from sprites of a number atlas and scaled
 * by the owner's uiScale. Create chains round image, current number, slash and max number, each a
 * child of the one before, and Refresh swaps the two number sprites.
 */
using UnityEngine;

public class PN_UI_Wave
{
	public PN_Battle owner;

	public ZUIImage waveView;

	public ZUIImage waveNumberCView;

	public ZUIImage waveNumberMView;

	private ZUIAtlas mWaveAtlas;

	public void Create(PN_Battle tOwner, ZUIView tParent)
	{
		float tScale = tOwner.uiScale;
		this.owner = tOwner;
		this.CreateImageResources();
		this.waveView = tParent.AddView<ZUIImage>("round image");
		this.waveView.SetAtlas(this.mWaveAtlas, "round", true);
		// Offsets are multiplied by uiScale, so with uiScale 0.5 the round image sits at (35.5,
		// 2.5).
		this.waveView.SetLocation(71f * tScale, 5f * tScale);
		this.waveView.SetDepth(-1f);
		this.waveView.SetScale(tScale);
		this.waveView.SetCenter(0f, 0f);
		// The round image stays hidden until the tutorial reaches the StartBattle stage; its
		// children hide with it.
		if (PN_TutorialManager.Instance.currentStatus < eTutorialStatus.StartBattle)
		{
			this.waveView.SetActive(false);
		}
		this.waveNumberCView = this.waveView.AddView<ZUIImage>();
		this.waveNumberCView.AlignmentRightCenter();
		this.waveNumberCView.AnchorLeftCenter();
		this.waveNumberCView.SetAtlas(this.mWaveAtlas, "0", true);
		this.waveNumberCView.SetDepth(0f);
		this.waveNumberCView.SetLocation(14f * tScale, 0f);
		ZUIImage tSlashImage = this.waveNumberCView.AddView<ZUIImage>("round surash");
		tSlashImage.AlignmentRightCenter();
		tSlashImage.AnchorLeftCenter();
		tSlashImage.SetAtlas(this.mWaveAtlas, "/", true);
		tSlashImage.SetDepth(0f);
		tSlashImage.SetLocation(-2f * tScale, 0f);
		this.waveNumberMView = tSlashImage.AddView<ZUIImage>();
		this.waveNumberMView.AlignmentRightCenter();
		this.waveNumberMView.AnchorLeftCenter();
		this.waveNumberMView.SetAtlas(this.mWaveAtlas, "0", true);
		this.waveNumberMView.SetDepth(0f);
		this.waveNumberMView.SetLocation(-2f * tScale, 0f);
	}

	private void CreateImageResources()
	{
		this.mWaveAtlas = (PN_Resources.Load("Textures/_Scene_30_Game/", "number_default", typeof(ZUIAtlas)) as ZUIAtlas);
	}

	public void Refresh(int tNow, int tMax)
	{
		// Sprites are looked up by the whole decimal string, so the atlas needs an entry for each
		// value shown: wave 12 needs one named "12".
		this.waveNumberCView.SetSourceName(tNow.ToString(), true);
		this.waveNumberMView.SetSourceName(tMax.ToString(), true);
	}
}
