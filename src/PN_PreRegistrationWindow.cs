/*
 * Pre-registration variant of the friend-invitation window that replaces its title, its navi
 * character with a speech balloon, and its buttons. The balloon text joins four label pieces
 * around mAvaterName with no separators. The avatar icon sits at the balloon's right edge when
 * CreateAvaterIcon returns one.
 */
using UnityEngine;

public class PN_PreRegistrationWindow : PN_FriendInvitionWindow
{
	protected override void SetTopTitle(ZUIView tParent)
	{
		ZUILabel titleLabel = tParent.AddView<ZUILabel>();
		titleLabel.AlignmentCenterTop();
		titleLabel.AnchorCenterTop();
		titleLabel.SetLocation(0f, 23f);
		titleLabel.text = PN_M_Label.Label("pre_signup");
		titleLabel.SetColor(4294967015u);
		titleLabel.effectType = ZUIRenderer.ZUIEffectType.StrongOutline;
		titleLabel.SetFontSize(38f);
	}

	protected override void SetNaviImage(ZUIView tParent)
	{
		Texture2D naviTexture = this.LoadNavi("chara_020403");
		ZUIImage naviImage = tParent.AddView<ZUIImage>("navi char");
		naviImage.AlignmentLeftCenter();
		naviImage.AnchorLeftCenter();
		naviImage.SetLocation(-129f, 20f);
		naviImage.SetTexture(naviTexture);
		// The character and its balloon are both mirrored horizontally.
		naviImage.reverseX = true;
		Texture2D balloonTexture = PN_Resources.Load("Textures/_Scene_36_BulletinBoard/parts", "fuki1", typeof(Texture2D)) as Texture2D;
		ZUIImage balloonImage = naviImage.AddView<ZUIImage>("fuki img");
		balloonImage.AlignmentRightTop();
		balloonImage.AnchorLeftBottom();
		balloonImage.SetTexture(balloonTexture);
		balloonImage.SetLocation(-35f, 200f);
		balloonImage.reverseX = true;
		ZUILabel balloonLabel = balloonImage.AddView<ZUILabel>("fuki text");
		balloonLabel.AlignmentLeftTop();
		balloonLabel.AnchorLeftTop();
		balloonLabel.text = PN_M_Label.Label("pre_signup1") + this.mAvaterName + PN_M_Label.Label("pre_signup2") + PN_M_Label.Label("pre_signup3") + PN_M_Label.Label("pre_signup4");
		balloonLabel.SetFontSize(26f);
		balloonLabel.SetLocation(30f, 21f);
		balloonLabel.SetColor(4281928448u);
		ZUIImage avatarIcon = PN_CommonFactory.CreateAvaterIcon((eAvaterIconType)this.mAvaterIconType, this.mAvaterIconId, balloonImage);
		// A null icon is tolerated; the balloon and its text are kept without it.
		if (avatarIcon != null)
		{
			avatarIcon.AlignmentRightCenter();
			avatarIcon.AnchorRightCenter();
			avatarIcon.SetLocation(-10f, 0f);
			avatarIcon.depth -= 1f;
		}
	}

	/// <summary>
	/// Hides the item text and both item icons, then lays out three buttons 240 units apart: farm,
	/// like and friend request. Only the farm button is kept, in farmButton with identity "22222";
	/// the other two are reachable only through their click delegates.
	/// </summary>
	protected override void SetButtonUI(ZUIView tParent)
	{
		this.mItemText.SetActive(false);
		this.mItemIconA.SetActive(false);
		this.mItemIconB.SetActive(false);
		this.farmButton = base.MakeButton(tParent, new Vector2(-240f, -30f), BTN_FARM_LABEL, 26f, PN_NewArrivalsWindowBase.M_BROWN);
		this.farmButton.identity = "22222";
		this.farmButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClickFarm));
		ZUIButton niceButton = base.MakeButton(tParent, new Vector2(0f, -30f), BTN_NIE_LABEL, 26f, PN_NewArrivalsWindowBase.M_BROWN);
		niceButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClickNice));
		ZUIButton requestButton = base.MakeButton(tParent, new Vector2(240f, -30f), BTN_FRIEND_LABEL, 24f, PN_NewArrivalsWindowBase.M_GREEN);
		requestButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClickRequest));
	}
}
