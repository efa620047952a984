/*
 * Builds a top-left status block with the castle level number and the player's name, slides it in
 * from the left, and adds full-screen Root, Contents and Popup views under the same parent to host
 * windows and alerts. Create must run first, since every other method uses the views it stores.
 * Tapping the name area, when enabled, opens a change-name window. A separate text-input popup
 * checks a typed name and runs IE_Rename, which waits for the network call before updating
 * PN_Player and the label.
 */
using UnityEngine;
using System.Collections;

public class PN_UI_NameAndLevelAndExperience {

	private ZUIAtlas mNumberAtlas;

	private ZUIView mBase;
	private PN_Button mLevelPanel;
	private ZUIView mPopup;
	private ZUIView mPopupContentsBase;
	private ZUIView  mRoot;
	private ZUIView mContents;
	private ZUILabel mPlayerNameLabel;
	private ZUINumber mLevelNumber;
	public int mPlayerLevel;
	private string mPlayerName;
	public PN_UI_NameAndLevelAndExperience () {
	}
	/// <summary>
	/// tButtonEnable decides whether the name area gets a click handler, while tOnClick always goes
	/// to the level panel; tDepth applies to the whole block.
	/// </summary>
	public void Create (ZUIView tParent, float tDepth, bool tButtonEnable, ZUIInteraction.OnClickDelegate tOnClick) {
		CreateImageResources ();
		mBase = tParent.AddView<ZUIView> ("Player Name And Level And Experience");
		mBase.AlignmentLeftTop ();
		mBase.AnchorLeftTop ();
		mBase.SetDepth (tDepth);
		// Added as a PN_UI_HelpButton but held as PN_Button; SetNameAndLevel casts it back to
		// reach the help-button methods, and that cast works only after Create.
		mLevelPanel = mBase.AddView<PN_UI_HelpButton> ("Level Panel");
		mLevelPanel.SetTutorialThresold(eTutorialStatus.Start);
		
		mLevelPanel.AlignmentLeftTop ();
		mLevelPanel.AnchorLeftTop ();
		mLevelPanel.SetLocation (9f, 6f);
		mLevelPanel.SetTexture ((Texture)PN_Resources.Load ("Textures/_Scene_Common/UI_Player_Status/castle_lv_back", typeof(Texture2D)));
		mLevelPanel.name = "CastleIcon";
		mLevelPanel.identity = "Castle";
		mLevelPanel.SetOnClickDelegate (tOnClick);
		mLevelPanel.SetColliderScale (1f, 1.5f);
		ZUIImage mPlayerNameBackground = mBase.AddView<ZUIImage> ("Player Name Back");
		mPlayerNameBackground.AlignmentRightTop ();
		mPlayerNameBackground.AnchorLeftTop ();
		mPlayerNameBackground.SetLocation (62f, 21f);
		mPlayerNameBackground.SetTexture ((Texture)PN_Resources.Load ("Textures/_Scene_Common/UI_Value_Base", typeof(Texture2D)));
		mPlayerNameBackground.SetDepth (0f);
		mPlayerNameBackground.SetBorder (14, 14, 0, 0);
		mPlayerNameBackground.SetSize (182f, 32f);
		mPlayerNameBackground.SetSize (300f, 44f);
		// The identity set here must match the string OnClick compares against, or taps on the
		// name are ignored.
		if (tButtonEnable) {
			mPlayerNameBackground.SetIdentity ("Player Name");
			mPlayerNameBackground.SetOnClickDelegate (OnClick);
		}
		mPlayerNameBackground.SetColliderScale (1f, 2f);
		mPlayerNameLabel = mPlayerNameBackground.AddView<ZUILabel> ("Player Name");
		mPlayerNameLabel.AlignmentLeftCenter ();
		mPlayerNameLabel.AnchorLeftCenter ();
		mPlayerNameLabel.SetLocation (30f, 3f);
		mPlayerNameLabel.SetFontSize (26f);
		mPlayerNameLabel.SetColor (0xfffffee7);
		mPlayerNameLabel.SetEffectType (ZUIRenderer.ZUIEffectType.StrongOutline);
		mPlayerNameLabel.SetShadowScale (2f, 2f);
		mPlayerNameLabel.SetEffectColor (0xff390b00);
		mPlayerNameLabel.SetDepth (-5f);
		mPlayerNameLabel.SetText (PN_Player.playerName);
		mPlayerNameLabel.interaction.throwToParent = true;
		mLevelNumber = mLevelPanel.AddView<ZUINumber> ("Level Number");
		mLevelNumber.AlignmentCenter ();
		mLevelNumber.AnchorCenter ();
		mLevelNumber.SetLocation (0f, 15f);
		mLevelNumber.SetAtlas (mNumberAtlas);
		mLevelNumber.SetTextSpace (-6f);
		mLevelNumber.SetNumber (PN_Player.playerLevel);
		mPlayerLevel = PN_Player.playerLevel;
		// Slide-in: the block starts 370 units left of its place and eases to its laid-out
		// position over 0.4 seconds; HideAnimation moves it by the same 370.
		ZUIMotion motion = ScriptableObject.CreateInstance<ZUIMotion>();
		motion.duration = 0.4f;
		motion.location.enabled = true;
		motion.location.SetStart(-370f, 0f);
		motion.location.SetEnd(0f, 0f);
		motion.location.delay = 0f;
		motion.location.curve = ZUICurve.EaseOut;
		motion.location.place = ZUIPlace.RelativeAndReplace;
		mBase.transition.Play(motion);

		// mRoot hosts the change-name window and the rename coroutine; mContents and mPopup, both
		// 960x640 and centred, are where the alert dialogs open.
		mRoot = tParent.AddView<ZUIView>("Root");
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(960f, 640f);
		mContents = tParent.AddView<ZUIView>("Contents");
		mContents.AlignmentCenter();
		mContents.AnchorCenter();
		mContents.SetSize(960f, 640f);
		mContents.SetLocation(0f, 0f);
		mContents.interaction.enabled = true;
		mPopup = mContents.AddView<ZUIView>("Popup");
		mPopup.AlignmentCenter();
		mPopup.AnchorCenter();
		mPopup.SetSize(960f, 640f);
	}

	private void CreateImageResources () {
		mNumberAtlas = PN_Resources.Load ("TextureNew/00.common/UI/text/number_yellow", "NumberYellowAtlas", typeof(ZUIAtlas)) as ZUIAtlas;
	}

	private void OnClick (ZUIPointer p) {
		// Reacts only when the pointer state is Always and the identity is the one given to the
		// name area.
		if (p.state == (int)ZUIClickType.Always && p.identity.Equals ("Player Name")) {
            PN_UI_MyDataWindow my = new PN_UI_MyDataWindow(mPlayerNameLabel, mRoot);
            my.CreateChangeNameWindow();
            PN_SoundADX.PlaySE(PN_SoundADX.OK);
            
        }
	}

	private void ShowPopup_InputPlayerName () {
		string[] tButton = new string[1]{ "OK" };
		PN_AlertDialog.Open (mPopup, 100, string.Empty, "ユーザー名を入力してください。", tButton, ShowPopup_InputPlayerNameDelegate, ShowPopup_InputPlayerNameContentsDelegate);		
	}

	public void ShowPopup_InputPlayerNameDelegate (string tIdentity, int tResult) {
		// tResult is the index of the pressed button, so 0 is the single OK entry; any other
		// result does nothing.
		if (tResult == 0) { // OK
			// Reads the typed text through the child path of the text field built by the contents
			// delegate, so that hierarchy and these names must stay in step; surrounding
			// whitespace is dropped.
			mPlayerName = mPopupContentsBase.transform.Find ("PlayerNameBG/PlayerName/- Clipper/- ContentView/- Text").GetComponent<ZUILabel> ().text.Trim ();
			// A blank or whitespace-only entry ends with mPlayerName null and no rename request.
			if (mPlayerName == string.Empty) {
				mPlayerName = null;
			} else {
				// Names are limited to 8 characters: a 9-character name opens an alert and returns
				// before any rename.
				if (8 < mPlayerName.Length) {
					PN_AlertDialog.Open (mPopup, "8文字以内にしてください", "OK");
					return;
				}
				// The rename goes ahead only when PN_CommonUtility.IsInvalidName returns true;
				// otherwise an alert opens and the method returns.
				if (!PN_CommonUtility.IsInvalidName (mPlayerName)) {
					PN_AlertDialog.Open (mPopup, "使用できない文字が含まれています", "OK");
					return;
				}
				mRoot.StartCoroutine (IE_Rename ());
			}
		}
	}

	/// <summary>
	/// Enlarges the dialog by 500 x 100 and keeps the new content base in mPopupContentsBase for
	/// the OK handler to search. It adds a 400x30 text field 125 units from the top and returns the
	/// same parent.
	/// </summary>
	public ZUIView ShowPopup_InputPlayerNameContentsDelegate (ZUIView tParent, float y) {
		tParent.SetSize (tParent.size.x + 500f, tParent.size.y + 100f);
		mPopupContentsBase = tParent.AddView<ZUILabel> ("PopupContentsBase");
		mPopupContentsBase.AlignmentCenterTop ();
		mPopupContentsBase.AnchorCenterTop ();
		mPopupContentsBase.SetSize (tParent.size.x, tParent.size.y);
		mPopupContentsBase.SetLocation (0f, 0f);
		ZUIImage image = mPopupContentsBase.AddView<ZUIImage> ("PlayerNameBG");
		image.AlignmentCenterTop ();
		image.AnchorCenterTop ();
		image.SetColor (Color.white);
		image.SetSize (400f, 30f);
		image.SetLocation (0f, 125f);
		ZUITextField textField = image.AddView<ZUITextField> ("PlayerName");
		textField.AlignmentCenterTop ();
		textField.AnchorCenterTop ();
		textField.SetSize (400f, 30f);
		textField.SetLocation (0f, 0f);
		textField.softwareKeyboardNoWait = true;
		textField.SetDepth (-3f);
		textField.transform.Find ("- Clipper/- ContentView/- Placeholder").GetComponent<ZUILabel> ().text = string.Empty;
	
		return tParent;
	}

	//HIDE ANIMATION
	public void HideAnimation (bool flg, float delay) {
		// flg true moves the block 370 units left of where it is, and false moves it 370 units
		// right, both relative to its current place, over 0.4 seconds after delay seconds.
		ZUIMotion motion = ScriptableObject.CreateInstance<ZUIMotion>();
		motion.duration = 0.4f;
		motion.location.enabled = true;
		if (flg)
		{
			motion.location.SetStart(0f, 0f);
			motion.location.SetEnd(-370f, 0f);
		}
		else
		{
			motion.location.SetStart(0f, 0f);
			motion.location.SetEnd(370f, 0f);
		}
		motion.location.delay = delay;
		motion.location.curve = ZUICurve.EaseOut;
		motion.location.place = ZUIPlace.RelativeAndReplace;
		mBase.transition.Play(motion);
	}

	public void UpdateLevel () {
		// Only a rise above the level cached in Create refreshes the number; an equal or lower
		// value leaves it untouched.
		if (mPlayerLevel != PN_Player.playerLevel && mPlayerLevel < PN_Player.playerLevel) {
			mLevelNumber.SetNumber (PN_Player.playerLevel);
		}
	}

	/// <summary>
	/// Turns the block into a display for another player: it fills in the name and level, renames
	/// the level panel and registers the three values on the help button under bracketed keys.
	/// </summary>
	public void SetNameAndLevel (string tName, int tLevel, string tFortressName) {
		mPlayerNameLabel.text = tName;
		mLevelNumber.SetNumber (tLevel);
		PN_UI_HelpButton b = mLevelPanel as PN_UI_HelpButton;
		b.name ="Friend_Level";
		b.AddChangeWord ("[Friend_Name]",tName);
		b.AddChangeWord ("[Friend_Castle_LV]",tLevel.ToString());
		b.AddChangeWord ("[Friend_Fortress]",tFortressName);
	}

	/// <summary>
	/// The rename is requested on a new API object, and PN_Player and the label change only after
	/// PN_Network.IE_ConnectNetwork has finished on mRoot.
	/// </summary>
	private IEnumerator IE_Rename () {
		PN_NetCastleAPI tNetCastle = new PN_NetCastleAPI ();
		tNetCastle.Rename (mPlayerName);
		yield return mRoot.StartCoroutine (PN_Network.IE_ConnectNetwork (mRoot));
		PN_Player.playerName = mPlayerName;
		mPlayerNameLabel.SetText (mPlayerName);
	}
	
	public void Interaction(bool tFlg)
	{
		mBase.interaction.SetEnabled(tFlg);
		mLevelPanel.interaction.SetEnabled(tFlg);
		mPlayerNameLabel.interaction.SetEnabled(tFlg);

	}
}
