/*
 * Opens a user-information popup with one OK button inside the play screen's root view. InitForm
 * stores the callback, finds the screen, adds a 960 x 640 container and opens a PN_AlertDialog in
 * it. The dialog builds its body through OnPopupUserInformationContentDelegate, which adds a name
 * input, a random button and an invitation ID input. When the dialog reports result 0, the stored
 * callback runs.
 */
using UnityEngine;

public class PN_UserInformationPopup
{
	private System.Action mCallBack;

	private ZUIScreen mPlayScreen;

	private ZUIView mRoot;

	private ZUIView mPopup;

	public void InitForm(System.Action tCallBack)
	{
		mCallBack = tCallBack;
		// GameObject.Find only returns active objects. If PlayScreen2D is missing or inactive, or
		// Root has no ZUIView, the lines below throw before any popup exists.
		GameObject gameObject = GameObject.Find("PlayScreen2D");
		mPlayScreen = gameObject.GetComponent<ZUIScreen>();
		mRoot = mPlayScreen.transform.Find("Root").GetComponent<ZUIView>();
		mPopup = mRoot.AddView<ZUIView>("UserInformationPopup");
		mPopup.AlignmentCenter();
		mPopup.AnchorCenter();
		mPopup.SetSize(960f, 640f);
		ShowPopupUserInformation();
	}

	private void ShowPopupUserInformation()
	{
		string[] btnStrings = new string[1]
		{
			"OK"
		};
		// The form itself comes from OnPopupUserInformationContentDelegate.
		PN_AlertDialog.Open(mPopup, 100, string.Empty, string.Empty, btnStrings, OnPopupUserInformationDelegate, OnPopupUserInformationContentDelegate);
	}

	public void OnPopupUserInformationDelegate(string tIdentity, int tResult)
	{
		// Only result 0 runs the InitForm callback, which must be non-null by then; any other
		// result returns without calling it.
		if (tResult == 0)
		{
			mCallBack();
		}
	}

	public ZUIView OnPopupUserInformationContentDelegate(ZUIView tParent, float y)
	{
		// Grows the parent by a fixed 610 x 397 from whatever size it arrives with.
		tParent.SetSize(tParent.size.x + 610f, tParent.size.y + 397f);
		ZUILabel nameLabel = tParent.AddView<ZUILabel>("NameLabel");
		// Texts here are fixed Japanese literals, unlike the PN_M_Label lookups in the transfer
		// screen.
		nameLabel.SetText("あなたの名前を入力して下さい");
		nameLabel.SetFontSize(26f);
		nameLabel.AlignmentLeftTop();
		nameLabel.AnchorLeftTop();
		nameLabel.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
		nameLabel.SetEffectColor(4278190080u);
		nameLabel.SetLocation(60f, 115f);
		nameLabel.SetDepth(-1f);
		// Each note label is a child of its heading and sits 30 below it.
		ZUILabel nameNoteLabel = nameLabel.AddView<ZUILabel>("NoteLabel");
		nameNoteLabel.SetText("(あとで変更できます)");
		nameNoteLabel.SetFontSize(20f);
		nameNoteLabel.AlignmentLeftTop();
		nameNoteLabel.AnchorLeftTop();
		nameNoteLabel.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
		nameNoteLabel.SetEffectColor(4278190080u);
		nameNoteLabel.SetLocation(0f, 30f);
		nameNoteLabel.SetDepth(-1f);
		// Each input is a 500 x 55 image at x 60 with a field of the same size on top, at depth -2
		// over the image's -1. The name row is at y 175 and the invitation row at y 320.
		ZUIImage nameBG = tParent.AddView<ZUIImage>("NameBG");
		nameBG.AlignmentLeftTop();
		nameBG.AnchorLeftTop();
		nameBG.SetTexture((Texture)(PN_Resources.Load("Textures/_Scene_00_Title/", "name", typeof(Texture2D)) as Texture2D));
		nameBG.SetSize(500f, 55f);
		nameBG.SetLocation(60f, 175f);
		nameBG.SetDepth(-1f);
		ZUITextField name = nameBG.AddView<ZUITextField>("Name");
		name.AlignmentLeftTop();
		name.AnchorLeftTop();
		name.SetSize(500f, 55f);
		name.SetLocation(0f, 0f);
		name.SetDepth(-2f);
		// Anchored at the parent's right top: 115 in from the right edge and 110 down.
		ZUIButton randomButton = tParent.AddView<ZUIButton>("RandomButton");
		randomButton.SetTexture((Texture)(PN_Resources.Load("Textures/_Scene_00_Title/", "takingOver", typeof(Texture2D)) as Texture2D));
		randomButton.AlignmentRightTop();
		randomButton.AnchorRightTop();
		randomButton.SetSize(55f, 55f);
		randomButton.SetLocation(-115f, 110f);
		randomButton.SetDepth(-1f);
		randomButton.SetOnClickDelegate(OnClick);
		ZUILabel random = randomButton.AddView<ZUILabel>("Random");
		random.AlignmentCenter();
		random.AnchorCenter();
		random.SetText("ランダム");
		random.SetFontSize(20f);
		random.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
		random.SetEffectColor(4278190080u);
		random.SetLocation(0f, 0f);
		random.SetDepth(-2f);
		ZUILabel invitationLabel = tParent.AddView<ZUILabel>("InvitationLabel");
		invitationLabel.SetText("招待IDを入力して下さい");
		invitationLabel.SetFontSize(26f);
		invitationLabel.AlignmentLeftTop();
		invitationLabel.AnchorLeftTop();
		invitationLabel.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
		invitationLabel.SetEffectColor(4278190080u);
		invitationLabel.SetLocation(60f, 260f);
		invitationLabel.SetDepth(-1f);
		ZUILabel invitationNoteLabel = invitationLabel.AddView<ZUILabel>("NoteLabel");
		invitationNoteLabel.SetText("(あとで変更できます)");
		invitationNoteLabel.SetFontSize(20f);
		invitationNoteLabel.AlignmentLeftTop();
		invitationNoteLabel.AnchorLeftTop();
		invitationNoteLabel.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
		invitationNoteLabel.SetEffectColor(4278190080u);
		invitationNoteLabel.SetLocation(0f, 30f);
		invitationNoteLabel.SetDepth(-1f);
		ZUIImage invitationBG = tParent.AddView<ZUIImage>("InvitationBG");
		invitationBG.AlignmentLeftTop();
		invitationBG.AnchorLeftTop();
		invitationBG.SetTexture((Texture)(PN_Resources.Load("Textures/_Scene_00_Title/", "invitation", typeof(Texture2D)) as Texture2D));
		invitationBG.SetSize(500f, 55f);
		invitationBG.SetLocation(60f, 320f);
		invitationBG.SetDepth(-1f);
		ZUITextField invitation = invitationBG.AddView<ZUITextField>("Invitation");
		invitation.AlignmentLeftTop();
		invitation.AnchorLeftTop();
		invitation.SetSize(500f, 55f);
		invitation.SetLocation(0f, 0f);
		invitation.SetDepth(-2f);
		// Returns the parent it was given, now holding the form.
		return tParent;
	}

	public void OnClick(ZUIPointer p)
	{
		if (p.name.Equals("RandomButton") && p.state == (int)ZUIClickType.Always)
		{
		}
	}
}
