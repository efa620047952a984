/*
 * Shows another player's farm: it loads that player's profile, deck and fortress from the server,
 * then builds the background, castle, fortress, deck monsters and the button strips at the top,
 * left and bottom. A small state machine drives the steps in order. OnAwake enters Network,
 * IE_NetworkAPI fills friendBaseData, friendDeck and friendFortress and enters Prepare, Prepare
 * builds every view and enters FadeIn, and the fade-in coroutine ends in MyFarm, the only state in
 * which OnClick acts. The player being viewed is shared through PN_NetFriendOutput.selectedFriend,
 * which SetupFirendFarmInfo seeds before the scene starts and the friend-request coroutines
 * update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Scripts/Game/Scene/Scene_32_FriendFarm")]
public class PN_Scene_0700_FriendFarm : PN_SceneController
{
	/// <summary>
	/// The values 1 to 4 match the int course argument that SlideInAnimation, SlideInAnimation2 and
	/// SlideOutAnimation branch on; the top strip is passed 1, the bottom strip 2 and the left
	/// strip 3.
	/// </summary>
	private enum UI_SLIDE_ANIM_COURSE
	{
		UP = 1,
		BOTTOM,
		LEFT,
		RIGHT
	}

	/// <summary>
	/// IE_ShowBalloonAnimation casts this value to an index into mBalloonPaths, so the first three
	/// members must stay in the same order as the three paths, and Max equals that path count.
	/// </summary>
	private enum eBallonType
	{
		WelcomeBack,
		Funny,
		Sleepy,
		Max
	}

	/// <summary>
	/// SwitchState sets these states. OnEnterState has an entry action for Network, Prepare,
	/// FadeIn, PlayReturnedAnimation, FadeOut and SpecialFadeOut; Wait and MyFarm have none. MyFarm
	/// is the one state in which isButtonEnabled is true.
	/// </summary>
	private enum eMyFarmPageState
	{
		Wait,
		Network,
		Prepare,
		FadeIn,
		PlayReturnedAnimation,
		MyFarm,
		FadeOut,
		SpecialFadeOut
	}

	/// <summary>
	/// Equals the size of the largest monster layout table in MakeUnit; that method's switch has
	/// cases only for deck sizes 1 to 8.
	/// </summary>
	private const int MONSTER_MAXVALUE = 8;

	private const float GENERAL_TAP_SCALE = 1.1f;

	private const string mPath = "Textures/_Scene_07_Friend";

	/// <summary>
	/// Serialized, so the inspector can replace these paths. Entries are picked by casting an
	/// eBallonType value, so index 0 is WelcomeBack, 1 Funny and 2 Sleepy.
	/// </summary>
	[SerializeField]
	private string[] mBalloonPaths = new string[]
	{
		"Sprites/MyHome/Fukidashi/hukidashi_home__01_ssa",
		"Sprites/MyHome/Fukidashi/hukidashi_home__02_ssa",
		"Sprites/MyHome/Fukidashi/hukidashi_home__03_ssa"
	};

	/// <summary>
	/// Non makes IE_ChangeScene stop before fading; GoToNextScene sets a real target before it
	/// enters a fade-out state.
	/// </summary>
	private PN_SceneManager.SCENE mNextScene = PN_SceneManager.SCENE.Non;

	private const float PARABORA_DURATION = 0.5f;

	private const float PARABORA_WAIT = 0.05f;

	private const int RANDOM_MIN = -100;

	private const int RANDOM_MAX = -500;

	/// <summary>
	/// Set only after a like request succeeds; from then on, taps on the Like button send nothing
	/// for the rest of the scene.
	/// </summary>
	private bool mLikePushed;

	/// <summary>
	/// Relationship code from IsFriendStatus (0, 1, 2 or 4). It chooses the Friend button art and
	/// which request FriendDialogOpen and OnFriendRequestDelegate start, and each successful friend
	/// request coroutine rewrites it.
	/// </summary>
	private int mFriendStatus;

	/// <summary>
	/// Holds the farm content that the castle and fortress transitions zoom and shift. Like
	/// mOverrayRoot, it is a full-screen child of mRoot.
	/// </summary>
	private ZUIView mBaseRoot;

	/// <summary>
	/// Parent for the name panel and for the castle and fortress detail views, so those views are
	/// left out of mBaseRoot's zoom motion.
	/// </summary>
	private ZUIView mOverrayRoot;

	private ZUIAtlas mUIAtlas;

	/// <summary>
	/// Built at runtime in CreateImageResources from one digit strip texture, with ten regions
	/// named "0" to "9".
	/// </summary>
	private ZUIAtlas mNumberAtlas;

	private ZUINumber mMonsterLevel;

	private Texture2D mValueBase;

	private ZUIAtlas mRareAtlas;

	private PN_Button mFriendButton;

	/// <summary>
	/// Parent of every deck monster view. DisappearAnimation and AppearAnimation slide it off
	/// screen and back as one piece.
	/// </summary>
	private ZUIView mMonsterView;

	/// <summary>
	/// The bottom, left and top strips are each moved with a fixed course: 2, 3 and 1.
	/// </summary>
	private ZUIView mViewBottomBase;

	private ZUIView mViewLeftBase;

	private ZUIView mViewTopBase;

	private PN_Button mCastleButton;

	private PN_UI_NameAndLevelAndExperience mNameAndLevelAndExperience;

	private PN_0103_Fortress mFortressDetailView;

	private PN_Scene_3500_Castle mCastleView;

	/// <summary>
	/// Full-size mask at depth -4 that starts at alpha 0. The castle and fortress transitions fade
	/// it to 0.7 while a detail view is open, and back to 0 when it closes.
	/// </summary>
	private ZUIImage mBGMask;

	private PN_Button mLikeButton;

	/// <summary>
	/// DisappearAnimation and AppearAnimation both flip it, so it is true while a detail view is
	/// open. The Fortress branch of OnClick uses it to choose between opening and closing.
	/// </summary>
	private bool mSceneChange;

	/// <summary>
	/// While true, Castle and Fortress taps do nothing. It is set when a detail view is created or
	/// its close callback runs, and cleared at the end of ChangeCastleScene and
	/// ChangeFortressScene.
	/// </summary>
	private bool isAnimation;

	/// <summary>
	/// Built in Prepare from friendFortress, with its status field set to 2. The fortress detail
	/// view receives it as FortressDataForFriend.
	/// </summary>
	private PN_P_FortressData mFortressData;

	private PN_Button mFortressButton;

	private PN_UI_UnitFortress mFortress;

	/// <summary>
	/// One slot for each friendDeck entry. A slot stays null when PN_P_MonsterData.GetData returns
	/// null, which is why most loops over this array skip null entries.
	/// </summary>
	private PN_UI_UnitMonster[] mMonsters;

	private PN_NetFriendPlayerData mNetFriendPlayerData;

	/// <summary>
	/// These public fields are filled by IE_NetworkAPI before it enters Prepare. Prepare and
	/// MakeUnit read them, so they must be set before that state is entered.
	/// </summary>
	public PN_NetFortressData friendFortress;

	public PN_NetPlayerMonsterData[] friendDeck;

	public PN_NetPlayerData friendBaseData;

	public PN_NetPlayerStatusData friendStatus;

	public int friendStatusIndex;

	public PN_NetFriendAllPlayerData selectedFriend;

	private PN_NetCastleAPI tCastleAPI;

	private SsSprite mSprite;

	/// <summary>
	/// Starts in Wait, so OnClick ignores all taps until the fade-in has finished and MyFarm is
	/// entered.
	/// </summary>
	private PN_Scene_0700_FriendFarm.eMyFarmPageState mCurrentState = PN_Scene_0700_FriendFarm.eMyFarmPageState.Wait;

	/// <summary>
	/// Replaces the shared selectedFriend with a minimal record that holds only the given id, in
	/// both player.id and player_friend.friend_player_id, and then asks the scene controller to
	/// start the farm. IE_NetworkAPI reads player.id from this record, and IE_FriendSerch later
	/// replaces the whole record with server data.
	/// </summary>
	public static void SetupFirendFarmInfo(int tPlayerId)
	{
		PN_NetFriendOutput.selectedFriend = new PN_NetFriendAllPlayerData();
		PN_NetFriendOutput.selectedFriend.player = new PN_NetPlayerData();
		PN_NetFriendOutput.selectedFriend.player.id = tPlayerId;
		PN_NetFriendOutput.selectedFriend.player_friend = new PN_Net_FriendInfoData();
		PN_NetFriendOutput.selectedFriend.player_friend.friend_player_id = tPlayerId;
		PN_Scene_07_Controller.SetFriendFarmStart();
	}

	/// <summary>
	/// OnClick checks this first, so taps during loading, fades and scripted animations are
	/// dropped. OnPress and CreateMonsterDetailWindow do not check it.
	/// </summary>
	private bool isButtonEnabled
	{
		get
		{
			return this.mCurrentState == PN_Scene_0700_FriendFarm.eMyFarmPageState.MyFarm;
		}
	}

	/// <summary>
	/// Creates only the full-screen root and its two child layers here. Everything else waits for
	/// the network data, which the Network state starts fetching.
	/// </summary>
	protected override void OnAwake()
	{
		this.CreateImageResources();
		this.mPlayScreen = PN_SceneManager.GetPlayScreen();
		this.mRoot = this.mPlayScreen.AddView<ZUIView>("Root");
		this.mRoot.AlignmentCenter();
		this.mRoot.AnchorCenter();
		this.mRoot.SetSize(this.mPlayScreen.GetSize());
		this.mOverrayRoot = this.mRoot.AddView<ZUIView>("OverrayRoot");
		this.mOverrayRoot.AlignmentCenter();
		this.mOverrayRoot.AnchorCenter();
		this.mOverrayRoot.SetSize(this.mPlayScreen.GetSize());
		this.mBaseRoot = this.mRoot.AddView<ZUIView>("BaseRoot");
		this.mBaseRoot.AlignmentCenter();
		this.mBaseRoot.AnchorCenter();
		this.mBaseRoot.SetSize(this.mPlayScreen.GetSize());
		this.SwitchState(PN_Scene_0700_FriendFarm.eMyFarmPageState.Network);
	}

	/// <summary>
	/// The x position is half the play screen width times the table fraction. For example, a width
	/// of 960 and a fraction of 0.22 give 480 × 0.22 = 105.6. The y value is used as given. Each
	/// table must have at least mMonsters.Length entries.
	/// </summary>
	private void SetMonsterLocation(float[] xPos, float[] yPos, float[] depth)
	{
		for (int i = 0; i < this.mMonsters.Length; i++)
		{
			PN_UI_UnitMonster tMonster = this.mMonsters[i];
			if (!(tMonster == null))
			{
				float x = PN_SceneManager.GetPlayScreenWidth() / 2 * xPos[i];
				float y = yPos[i];
				this.mMonsters[i].root.SetLocation(x, y);
				// A monster whose battleType is 3 gets its table depth plus 3; for example, -20
				// becomes -17.
				if (tMonster.monsterData.battleType == 3)
				{
					this.mMonsters[i].root.SetDepth(depth[i] + 3f);
				}
				else
				{
					this.mMonsters[i].root.SetDepth(depth[i]);
				}
			}
		}
	}

	/// <summary>
	/// The state is stored before the entry action runs, so coroutines started there see the new
	/// state. An entry action can call SwitchState again; Prepare does this to enter FadeIn.
	/// </summary>
	private void SwitchState(PN_Scene_0700_FriendFarm.eMyFarmPageState tNewState)
	{
		this.mCurrentState = tNewState;
		this.OnEnterState(tNewState);
	}

	private void OnEnterState(PN_Scene_0700_FriendFarm.eMyFarmPageState tNewState)
	{
		switch (tNewState)
		{
		case PN_Scene_0700_FriendFarm.eMyFarmPageState.Network:
			this.StartNetworkAPI();
			break;
		case PN_Scene_0700_FriendFarm.eMyFarmPageState.Prepare:
			PN_SceneManager.PlaySceneBGM();
			PN_UI_NetworkLoadingIcon.Show();
			this.Prepare();
			break;
		// Units and status panels are made visible just before the fade starts. The loading icon
		// is hidden once the fade has been started.
		case PN_Scene_0700_FriendFarm.eMyFarmPageState.FadeIn:
		{
			this.ShowPlayerUnit();
			for (int i = 0; i < this.mMonsters.Length; i++)
			{
				PN_UI_UnitMonster tMonster = this.mMonsters[i];
				if (!(tMonster == null))
				{
					tMonster.statusPanel.SetActive(true);
				}
			}
			this.mRoot.StartCoroutine(this.IE_FadeIn());
			PN_UI_NetworkLoadingIcon.Hide();
			break;
		}
		case PN_Scene_0700_FriendFarm.eMyFarmPageState.PlayReturnedAnimation:
			this.mRoot.StartCoroutine(this.IE_PlayReturnedAnimation());
			break;
		// IE_ChangeScene destroys mRoot partway through, so it is started on this component
		// instead of on mRoot, whose coroutines would end with that object.
		case PN_Scene_0700_FriendFarm.eMyFarmPageState.FadeOut:
			base.StartCoroutine(this.IE_ChangeScene(false));
			break;
		case PN_Scene_0700_FriendFarm.eMyFarmPageState.SpecialFadeOut:
			base.StartCoroutine(this.IE_ChangeScene(true));
			break;
		}
	}

	/// <summary>
	/// Waits briefly in IE_PopSOSIcon, then returns the page to MyFarm.
	/// </summary>
	public void OnHelpAnimationFinished()
	{
		this.mRoot.StartCoroutine(this.IE_PopSOSIcon());
	}

	public void OnHelpButtonPushed()
	{
		this.mRoot.StartCoroutine(this.IE_PlayRunningLeaderAnimation());
	}

	/// <summary>
	/// Needs a non-null first deck slot. A second figure of the leader is built, jumps from (-200,
	/// -400) to the leader's spot over 0.4 s with a height of 400, then eases out to x = 1200 over
	/// 0.8 s. After that the page returns to MyFarm.
	/// </summary>
	private IEnumerator IE_PlayRunningLeaderAnimation()
	{
		PN_P_MonsterData tMonsterData = this.mMonsters[0].monsterData;
		PN_UI_UnitMonster tMonster = new PN_UI_UnitMonster();
		tMonster.Setup(this.mMonsterView, tMonsterData.sprite);
		tMonster.root.AlignmentCenterBottom();
		tMonster.root.AnchorCenterBottom();
		// The negative x scale mirrors the figure horizontally, as MakeUnit does for the deck
		// figures.
		tMonster.figureView.SetScale(-tMonsterData.scale, tMonsterData.scale, 0.1f);
		tMonster.figureView.SetLocation(0f, -tMonsterData.height * 0.25f);
		tMonster.CreateShadow(96f, 16f, 0.7f * (tMonsterData.collision.x / 96f), 0.7f);
		tMonster.root.SetDepth(-400f);
		yield return this.mRoot.StartCoroutine(tMonster.IE_PlayHighJumpMoveAnim(new Vector2(-200f, -400f), this.mMonsters[0].root.location, 0.4f, 400f));
		ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotion.duration = 0.8f;
		tMotion.location.enabled = true;
		tMotion.location.SetStart(this.mMonsters[0].root.location.x, this.mMonsters[0].root.location.y);
		tMotion.location.SetEnd(1200f, this.mMonsters[0].root.location.y);
		tMotion.location.curve = ZUICurve.EaseIn;
		tMotion.location.place = ZUIPlace.AbsoluteAndReplace;
		tMonster.root.transition.Play(tMotion);
		yield return new WaitForSeconds(tMotion.duration);
		this.SwitchState(PN_Scene_0700_FriendFarm.eMyFarmPageState.MyFarm);
		yield break;
	}

	/// <summary>
	/// Counts frame time until more than 0.2 s has passed (the loop runs while elapsed &lt;= 0.2),
	/// then enables the buttons again by entering MyFarm.
	/// </summary>
	private IEnumerator IE_PopSOSIcon()
	{
		float tElapsedTime = 0f;
		float tTime = 0.2f;
		while (tElapsedTime <= tTime)
		{
			yield return null;
			tElapsedTime += Time.deltaTime;
		}
		this.SwitchState(PN_Scene_0700_FriendFarm.eMyFarmPageState.MyFarm);
		yield break;
	}

	/// <summary>
	/// The left strip is 1 unit wide, full height and placed at x = 10. It holds the Chat button,
	/// created inactive, and slides in from 150 to the left using course 3.
	/// </summary>
	private void MakeLeftUI()
	{
		this.mViewLeftBase = this.mBaseRoot.AddView<ZUIView>("ViewLeftBase");
		this.mViewLeftBase.AlignmentLeftTop();
		this.mViewLeftBase.AnchorLeftTop();
		this.mViewLeftBase.SetSize(1f, this.mBaseRoot.size.y);
		this.mViewLeftBase.SetLocation(10f, 0f);
		PN_Button tChatButton = this.mViewLeftBase.AddView<PN_Button>(string.Empty);
		tChatButton.depth = -20f;
		tChatButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClick));
		tChatButton.AlignmentLeftTop();
		tChatButton.AnchorLeftTop();
		tChatButton.SetLocation(10f, 110f);
		tChatButton.SetTexture(PN_Resources.Load("Textures/_Scene_01_MyPage/message_icon", typeof(Texture2D)) as Texture2D);
		tChatButton.SetColor(4294967295u);
		tChatButton.SetIdentity("Chat");
		// State index 2 of the button gets a 1.1 scale, the same value as GENERAL_TAP_SCALE.
		tChatButton.state[2].SetScale(1.1f, 1.1f);
		tChatButton.SetActive(false);
		tChatButton.se = PN_SoundADX.OK;
		this.SlideInAnimation(this.mViewLeftBase, 3, 0f);
	}

	/// <summary>
	/// The top strip holds only the Friend button. Its atlas image comes from the relationship
	/// code: 0, 1 and 2 each get their own art, and 4 hides the button.
	/// </summary>
	private void MakeTopUI()
	{
		this.mViewTopBase = this.mBaseRoot.AddView<ZUIView>("ViewTopBase");
		this.mViewTopBase.AlignmentCenterTop();
		this.mViewTopBase.AnchorCenterTop();
		this.mViewTopBase.SetSize(this.mRoot.size.x, 1f);
		this.mViewTopBase.SetLocation(0f, 0f);
		this.mFriendButton = this.mViewTopBase.AddView<PN_Button>(string.Empty);
		this.mFriendButton.depth = -20f;
		this.mFriendButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClick));
		this.mFriendButton.AlignmentRightTop();
		this.mFriendButton.AnchorRightTop();
		this.mFriendButton.SetLocation(-10f, 10f);
		this.mFriendButton.SetIdentity("Friend");
		this.mFriendButton.name = "Friend Button";
		switch (this.IsFriendStatus(ref PN_NetFriendOutput.selectedFriend))
		{
		case 0:
			this.mFriendButton.SetAtlas(this.mUIAtlas, "btn_Friend_demand", true);
			break;
		case 1:
			this.mFriendButton.SetAtlas(this.mUIAtlas, "btn_demand_remove", true);
			break;
		case 2:
			this.mFriendButton.SetAtlas(this.mUIAtlas, "btn_friend_remove", true);
			break;
		case 4:
			this.mFriendButton.SetActive(false);
			break;
		// IsFriendStatus returns only 0, 1, 2 or 4. Any other code would return here before the
		// sound and slide-in are set.
		default:
			return;
		}
		this.mFriendButton.se = PN_SoundADX.OK;
		this.SlideInAnimation(this.mViewTopBase, 1, 0f);
	}

	/// <summary>
	/// The bottom strip holds Back at its left corner and Like at its right. Like has both a click
	/// handler, which sends the like, and a press handler, which shows the social point popup.
	/// </summary>
	private void MakeBottomUI()
	{
		this.mViewBottomBase = this.mBaseRoot.AddView<ZUIView>("ViewRightBase");
		this.mViewBottomBase.AlignmentCenterBottom();
		this.mViewBottomBase.AnchorCenterBottom();
		this.mViewBottomBase.SetSize(this.mRoot.size.x, 1f);
		this.mViewBottomBase.SetLocation(0f, 0f);
		PN_Button tBackButton = this.mViewBottomBase.AddView<PN_Button>(string.Empty);
		tBackButton.depth = -50f;
		tBackButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClick));
		tBackButton.AlignmentLeftBottom();
		tBackButton.AnchorLeftBottom();
		tBackButton.SetLocation(40f, -20f);
		tBackButton.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/btn/", "back_btn", typeof(Texture2D)) as Texture2D);
		tBackButton.SetDepth(-50f);
		tBackButton.SetIdentity("Back");
		this.mLikeButton = this.mViewBottomBase.AddView<PN_Button>(string.Empty);
		this.mLikeButton.depth = -50f;
		this.mLikeButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClick));
		// OnPress fires on every press, separately from the click. The popup therefore appears
		// even when the click is later ignored.
		this.mLikeButton.SetOnPressDelegate(new ZUIInteraction.OnPressDelegate(this.OnPress));
		this.mLikeButton.AlignmentRightBottom();
		this.mLikeButton.AnchorRightBottom();
		this.mLikeButton.SetLocation(-35f, -20f);
		this.mLikeButton.SetTexture(null);
		this.mLikeButton.SetDepth(-50f);
		this.mLikeButton.SetIdentity("Like");
		this.mLikeButton.SetAtlas(this.mUIAtlas, "btn_nice", true);
		this.SlideInAnimation(this.mViewBottomBase, 2, 0f);
	}

	/// <summary>
	/// Returns the stored status unchanged when it is 0, 1, 2 or 4. A null friend, a null
	/// player_friend or any other status gives 0; for example, a status of 3 gives 0, which means
	/// "no relation" for the Friend button.
	/// </summary>
	private int IsFriendStatus(ref PN_NetFriendAllPlayerData _tSelectedFriend)
	{
		if (_tSelectedFriend == null)
		{
			return 0;
		}
		PN_Net_FriendInfoData player_friend = _tSelectedFriend.player_friend;
		if (player_friend == null)
		{
			return 0;
		}
		if (player_friend.status == 0)
		{
			return 0;
		}
		if (player_friend.status == 1)
		{
			return 1;
		}
		if (player_friend.status == 2)
		{
			return 2;
		}
		if (player_friend.status == 4)
		{
			return 4;
		}
		return 0;
	}

	/// <summary>
	/// Loads the scene atlas, rarity atlas and status panel background, and builds the digit atlas.
	/// Both OnAwake and Prepare call it, and each call reassigns every field.
	/// </summary>
	private void CreateImageResources()
	{
		this.mUIAtlas = (PN_Resources.Load("Textures/_Scene_07_Friend/Farm", "FriendFarm", typeof(ZUIAtlas)) as ZUIAtlas);
		this.mNumberAtlas = ScriptableObject.CreateInstance<ZUIAtlas>();
		this.mNumberAtlas.name = "Number";
		this.mNumberAtlas.SetTexture(PN_Resources.Load("Textures/_Scene_Common/", "UI_Orb_Money_Number", typeof(Texture2D)) as Texture2D);
		float tGlyphW = 24f;
		float tGlyphH = (float)this.mNumberAtlas.texture.height;
		for (int i = 0; i < 10; i++)
		{
			// Each digit cell is 24 wide and is trimmed by 2 on each side. Digit 3, for example,
			// starts at x = 3 × 24 + 2 = 74 and is 20 wide, at the full texture height.
			this.mNumberAtlas.Add(i.ToString(), (float)i * tGlyphW + 2f, 0f, tGlyphW - 4f, tGlyphH);
		}
		this.mValueBase = (PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/raid_status_back", typeof(Texture2D)) as Texture2D);
		this.mRareAtlas = (PN_Resources.Load("TextureNew/00.common/UI/rarity/rarity_middle", "rarity_middle", typeof(ZUIAtlas)) as ZUIAtlas);
	}

	/// <summary>
	/// Builds one figure and status panel per deck entry under a new MonsterView, hides them until
	/// FadeIn, places them with the layout table that matches the deck size, and finally adds the
	/// invisible tap buttons.
	/// </summary>
	private void MakeUnit()
	{
		int tIndex = 0;
		int tCount = this.friendDeck.Length;
		int[] tMonsterIds = new int[tCount];
		foreach (PN_NetPlayerMonsterData tDeckMonster in this.friendDeck)
		{
			tMonsterIds[tIndex] = tDeckMonster.monster_id;
			tIndex++;
		}
		this.mMonsters = new PN_UI_UnitMonster[tCount];
		this.mMonsterView = this.mBaseRoot.AddView<ZUIView>("MonsterView");
		this.mMonsterView.AlignmentCenter();
		this.mMonsterView.AnchorCenter();
		this.mMonsterView.SetSize(this.mBaseRoot.size);
		for (int j = 0; j < tCount; j++)
		{
			// Looks up the data by monster id and level. A null result leaves the slot null and
			// creates no view for it.
			PN_P_MonsterData data = PN_P_MonsterData.GetData(this.friendDeck[j].monster_id, this.friendDeck[j].level);
			if (!(data == null))
			{
				this.mMonsters[j] = new PN_UI_UnitMonster();
				this.mMonsters[j].SetMonsterData(data);
				this.mMonsters[j].Setup(this.mMonsterView, data.sprite);
				this.mMonsters[j].root.AlignmentCenterBottom();
				this.mMonsters[j].root.AnchorCenterBottom();
				// The depth comes from the slot index through GetFigureDepth and is negated.
				// SetMonsterLocation later overwrites it with the table depth when the deck size
				// has a layout.
				this.mMonsters[j].root.SetDepth(-data.GetFigureDepth(j));
				float tScale = data.scale * this.mMonsters[j].monsterData.GetHomeFigureScale();
				// The scale is the data scale times the home figure scale. The x value is negated
				// to mirror the figure, which is why IE_ShowBalloonAnimation negates the balloon
				// x.
				this.mMonsters[j].figureView.SetScale(-tScale, tScale, 0.01f);
				this.mMonsters[j].figureView.SetLocation(0f, -data.height * 0.25f);
				// The shadow width follows the collision width relative to 96. A collision x of
				// 120 gives 0.7 × 120 / 96 = 0.875.
				this.mMonsters[j].CreateShadow(96f, 16f, 0.7f * (data.collision.x / 96f), 0.7f);
				ZUIView tStatusPanel = this.mMonsters[j].root.AddView<ZUIView>("Monster status");
				tStatusPanel.AlignmentCenterBottom();
				tStatusPanel.AnchorCenterBottom();
				tStatusPanel.SetDepth(-20f);
				// The status panel sits 15 units up from the unit's bottom-centre anchor and holds
				// the background, the "Lv" label, the level number and the rarity image.
				tStatusPanel.SetLocationY(15f);
				this.mMonsters[j].statusPanel = tStatusPanel;
				ZUIImage tBgImage = tStatusPanel.AddView<ZUIImage>("bg image");
				tBgImage.AlignmentCenter();
				tBgImage.AnchorCenter();
				tBgImage.SetTexture(this.mValueBase);
				tBgImage.SetColor(4278190080u);
				tBgImage.SetBorder(8, 8, 0, 0);
				tBgImage.SetSize(76f, 25f);
				ZUILabel tLvLabel = tBgImage.AddView<ZUILabel>("level");
				tLvLabel.AlignmentLeftCenter();
				tLvLabel.AnchorLeftCenter();
				tLvLabel.SetShadowScale(2f, 2f);
				tLvLabel.SetFontSize(19f);
				tLvLabel.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
				tLvLabel.SetColor(4294967015u);
				tLvLabel.SetEffectColor(4281928448u);
				tLvLabel.SetLocation(6f, 1f);
				tLvLabel.SetColor(4294956408u);
				tLvLabel.SetText("Lv");
				ZUILabel tLevelLabel = tBgImage.AddView<ZUILabel>("level");
				tLevelLabel.AlignmentRightCenter();
				tLevelLabel.AnchorRightCenter();
				tLevelLabel.SetShadowScale(2f, 2f);
				tLevelLabel.SetFontSize(19f);
				tLevelLabel.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
				// A monster at its limitMaxLevel gets a different level colour from one below it.
				if (data.level != data.limitMaxLevel)
				{
					tLevelLabel.SetColor(4294967015u);
				}
				else
				{
					tLevelLabel.SetColor(4294955779u);
				}
				tLevelLabel.SetEffectColor(4281928448u);
				tLevelLabel.SetLocation(-6f, 1f);
				tLevelLabel.SetText(string.Empty + data.level);
				ZUIImage tRarityImage = tBgImage.AddView<ZUIImage>("rarity");
				tRarityImage.AlignmentCenterTop();
				tRarityImage.AnchorCenterBottom();
				// The rarity is zero-padded to two digits, so rarity 3 picks the sprite
				// "rarity_middle_03".
				tRarityImage.SetAtlas(this.mRareAtlas, "rarity_middle_" + string.Format("{0:D2}", data.rarity), true);
				tRarityImage.SetLocation(0f, 0f);
				// Units start hidden with their panel off. The FadeIn entry action shows them and
				// turns the panels on.
				this.mMonsters[j].Hide();
				this.mMonsters[j].statusPanel.SetActive(false);
			}
		}
		// The tables for 1 to 8 monsters are symmetric about the centre. x values are fractions of
		// half the screen width, and for five or more monsters the outer slots reach lower y
		// values than the centre.
		float[] xPos = new float[]
		{
			0f
		};
		float[] xPos2 = new float[]
		{
			-0.22f,
			0.22f
		};
		float[] xPos3 = new float[]
		{
			-0.36f,
			0f,
			0.36f
		};
		float[] xPos4 = new float[]
		{
			-0.51f,
			-0.19f,
			0.19f,
			0.51f
		};
		float[] xPos5 = new float[]
		{
			-0.57394f,
			-0.2816f,
			0f,
			0.2816f,
			0.57394f
		};
		float[] xPos6 = new float[]
		{
			-0.74f,
			-0.45f,
			-0.17f,
			0.17f,
			0.45f,
			0.74f
		};
		float[] xPos7 = new float[]
		{
			-0.84f,
			-0.61f,
			-0.31f,
			0f,
			0.31f,
			0.61f,
			0.84f
		};
		float[] xPos8 = new float[]
		{
			-0.88f,
			-0.64f,
			-0.39f,
			-0.14f,
			0.14f,
			0.39f,
			0.64f,
			0.88f
		};
		float[] yPos = new float[]
		{
			-100f
		};
		float[] yPos2 = new float[]
		{
			-100f,
			-100f
		};
		float[] yPos3 = new float[]
		{
			-110f,
			-100f,
			-110f
		};
		float[] yPos4 = new float[]
		{
			-110f,
			-100f,
			-100f,
			-110f
		};
		float[] yPos5 = new float[]
		{
			-135f,
			-110f,
			-100f,
			-110f,
			-135f
		};
		float[] yPos6 = new float[]
		{
			-145f,
			-110f,
			-100f,
			-100f,
			-110f,
			-145f
		};
		float[] yPos7 = new float[]
		{
			-155f,
			-135f,
			-110f,
			-100f,
			-110f,
			-135f,
			-155f
		};
		float[] yPos8 = new float[]
		{
			-155f,
			-135f,
			-110f,
			-100f,
			-100f,
			-110f,
			-135f,
			-155f
		};
		// Depth rows are symmetric too. The centre slots use -20, and the outer slots use values
		// closer to zero, down to -17 at the ends of the seven- and eight-slot rows.
		float[] depth = new float[]
		{
			-20f
		};
		float[] depth2 = new float[]
		{
			-20f,
			-20f
		};
		float[] depth3 = new float[]
		{
			-19f,
			-20f,
			-19f
		};
		float[] depth4 = new float[]
		{
			-19f,
			-20f,
			-20f,
			-19f
		};
		float[] depth5 = new float[]
		{
			-18f,
			-19f,
			-20f,
			-19f,
			-18f
		};
		float[] depth6 = new float[]
		{
			-18f,
			-19f,
			-20f,
			-20f,
			-19f,
			-18f
		};
		float[] depth7 = new float[]
		{
			-17f,
			-18f,
			-19f,
			-20f,
			-19f,
			-18f,
			-17f
		};
		float[] depth8 = new float[]
		{
			-17f,
			-18f,
			-19f,
			-20f,
			-20f,
			-19f,
			-18f,
			-17f
		};
		// A deck of 0 or more than 8 entries matches no case, so SetMonsterLocation is not called
		// and any figures keep their default location.
		switch (this.mMonsters.Length)
		{
		case 1:
			this.SetMonsterLocation(xPos, yPos, depth);
			break;
		case 2:
			this.SetMonsterLocation(xPos2, yPos2, depth2);
			break;
		case 3:
			this.SetMonsterLocation(xPos3, yPos3, depth3);
			break;
		case 4:
			this.SetMonsterLocation(xPos4, yPos4, depth4);
			break;
		case 5:
			this.SetMonsterLocation(xPos5, yPos5, depth5);
			break;
		case 6:
			this.SetMonsterLocation(xPos6, yPos6, depth6);
			break;
		case 7:
			this.SetMonsterLocation(xPos7, yPos7, depth7);
			break;
		case 8:
			this.SetMonsterLocation(xPos8, yPos8, depth8);
			break;
		}
		// Must run after the layout, because each tap button copies the monster root's current
		// depth and figure location.
		this.SetMonsterDetailWindowButton();
	}

	/// <summary>
	/// Adds one transparent 100 × 100 button per non-null monster. Its identity is the slot index
	/// as text, and it is reparented under the monster root so it moves with the figure. The
	/// collider is widened 1.3 times and raised 1.7 times to cover the sprite.
	/// </summary>
	private void SetMonsterDetailWindowButton()
	{
		for (int i = 0; i < this.mMonsters.Length; i++)
		{
			if (!(this.mMonsters[i] == null))
			{
				PN_UI_UnitMonster tMonster = this.mMonsters[i];
				PN_Button tDetailButton = this.mRoot.AddView<PN_Button>(string.Empty);
				tDetailButton.depth = tMonster.root.GetDepth();
				tDetailButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.CreateMonsterDetailWindow));
				tDetailButton.se = PN_SoundADX.OK;
				tDetailButton.name = "MonsterDetailWindow" + tMonster.monsterData.id;
				// CreateMonsterDetailWindow parses this index back, so it must stay a plain
				// decimal slot number.
				tDetailButton.identity = i.ToString();
				tDetailButton.color = Color.clear;
				tDetailButton.alignmentX = tMonster.root.alignmentX;
				tDetailButton.alignmentY = tMonster.root.alignmentY;
				tDetailButton.anchorX = tMonster.root.anchorX;
				tDetailButton.anchorY = tMonster.root.anchorY;
				tDetailButton.SetSize(100f, 100f);
				tDetailButton.SetLocation(tMonster.figureView.GetLocation());
				tDetailButton.SetParent(tMonster.root);
				tDetailButton.SetColliderScale(1.3f, 1.7f);
			}
		}
	}

	/// <summary>
	/// Opens a scrolling detail window for every non-null deck monster, in deck order, with the
	/// tapped one selected.
	/// </summary>
	public void CreateMonsterDetailWindow(ZUIPointer p)
	{
		// Only pointer state 0 opens the window. Other pointer states from the same tap are
		// ignored.
		if (p.state != 0)
		{
			return;
		}
		// A GameObject named DetailWindowScreen counts as a window already open, so a second one
		// is never created on top of it.
		GameObject tDetailWindowScreen = GameObject.Find("DetailWindowScreen");
		if (tDetailWindowScreen != null)
		{
			return;
		}
		// The index must lie within 0 to count - 1. With three monsters, identity "3" fails the
		// range check and nothing opens.
		int tIndex = int.Parse(p.identity);
		int tCount = this.mMonsters.Length;
		if (!PN_CommonUtility.RangeEqualOn(0f, (float)tIndex, (float)(tCount - 1)))
		{
			return;
		}
		if (this.mMonsters[tIndex].monsterData == null)
		{
			return;
		}
		List<PN_P_MonsterData> list = new List<PN_P_MonsterData>();
		for (int i = 0; i < this.mMonsters.Length; i++)
		{
			if (!(this.mMonsters[i] == null))
			{
				PN_UI_UnitMonster tMonster = this.mMonsters[i];
				list.Add(tMonster.monsterData);
			}
		}
		PN_MonsterDetailWindowScroll tDetailWindow = new PN_MonsterDetailWindowScroll();
		tDetailWindow.Create(this.mRoot, list, this.mMonsters[tIndex].monsterData, null, true, false);
	}

	/// <summary>
	/// Builds the whole farm in dependency order: background, mask, relationship code, button
	/// strips, name panel, castle, fortress, then monsters. It then enters FadeIn. friendBaseData
	/// and friendFortress must already be set by IE_NetworkAPI.
	/// </summary>
	private void Prepare()
	{
		this.CreateImageResources();
		ZUIView tBGView = this.mBaseRoot.AddView<ZUIView>("BG");
		tBGView.AlignmentCenter();
		tBGView.AnchorCenter();
		tBGView.SetSize(this.mPlayScreen.GetSize());
		// Adds four looping background animation layers.
		this.SetBackground(tBGView);
		this.mBGMask = this.mBaseRoot.AddView<ZUIImage>("BGMask");
		this.mBGMask.AlignmentCenter();
		this.mBGMask.AnchorCenter();
		this.mBGMask.SetColor(4278190080u);
		this.mBGMask.SetDepth(-4f);
		this.mBGMask.alpha = 0f;
		this.mBGMask.SetSize(this.mBaseRoot.size);
		this.mBGMask.interaction.SetEnabled(true);
		// Computed before MakeTopUI and stored, so the button art and later dialog choices use the
		// same code.
		this.mFriendStatus = this.IsFriendStatus(ref PN_NetFriendOutput.selectedFriend);
		this.MakeLeftUI();
		this.MakeTopUI();
		this.MakeBottomUI();
		this.mNameAndLevelAndExperience = new PN_UI_NameAndLevelAndExperience();
		this.mNameAndLevelAndExperience.Create(this.mOverrayRoot, -60f, false, new ZUIInteraction.OnClickDelegate(this.OnClick));
		// The castle image depends on the friend's player level.
		Texture2D castleTexture = PN_CommonUtility.GetCastleTexture(this.friendBaseData.level);
		this.mCastleButton = this.mBaseRoot.AddView<PN_Button>(string.Empty);
		this.mCastleButton.depth = -5f;
		this.mCastleButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClick));
		this.mCastleButton.SetCenter(0.5f, 0.5f);
		this.mCastleButton.AlignmentCenter();
		this.mCastleButton.AnchorCenter();
		this.mCastleButton.SetCenter(0.5f, 0.5f);
		this.mCastleButton.SetLocation(272f, 12f);
		this.mCastleButton.SetDepth(-5f);
		this.mCastleButton.SetColor(4294967295u);
		this.mCastleButton.SetSize(100f, 300f);
		this.mCastleButton.SetTexture(castleTexture);
		this.mCastleButton.SetIdentity("Castle");
		this.mCastleButton.name = "Castle Button";
		this.mCastleButton.DisableModify();
		this.mCastleButton.se = PN_SoundADX.OK;
		// The fortress data is rebuilt from the server id and level, and the fortress unit is
		// created from its sprite as a child of the fortress button.
		this.mFortressData = new PN_P_FortressData();
		this.mFortressData.fortress_id = this.friendFortress.fortress_id;
		this.mFortressData.level = this.friendFortress.level;
		// This fixed status of 2 is used for the friend's fortress data.
		this.mFortressData.status = 2;
		this.mFortressButton = this.mBaseRoot.AddView<PN_Button>(string.Empty);
		this.mFortressButton.depth = -7f;
		this.mFortressButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClick));
		this.mFortressButton.AlignmentCenterBottom();
		this.mFortressButton.AnchorCenterBottom();
		this.mFortressButton.SetLocation(-225f, -230f);
		this.mFortressButton.SetIdentity("Fortress");
		this.mFortressButton.SetScale(1f);
		this.mFortressButton.SetSize(200f, 300f);
		this.mFortressButton.SetAlpha(0f);
		this.mFortressButton.SetDepth(-7f);
		this.mFortressButton.name = "FortressButton";
		this.mFortressButton.DisableModify();
		this.mFortressButton.se = PN_SoundADX.OK;
		this.mFortress = new PN_UI_UnitFortress();
		this.mFortress.SetUpFromSpriteId(this.mFortressButton, this.mFortressData.sprite, this.mFortressData.level);
		this.mFortress.root.AlignmentCenterBottom();
		this.mFortress.root.AnchorCenterBottom();
		// The negative x scale mirrors the fortress. IE_PlayReturnedAnimation turns it the other
		// way while walking in, then back again.
		this.mFortress.root.SetScale(-this.mFortressData.scale, this.mFortressData.scale, 0.1f);
		this.mFortress.CreateShadow(96f, 16f, 1.5f * (this.mFortressData.collision.x / 96f), 2f);
		this.mFortress.Hide();
		this.MakeUnit();
		this.mNameAndLevelAndExperience.SetNameAndLevel(this.friendBaseData.name, this.friendBaseData.level, this.mFortressData.name);
		// Runs after every asset this screen needs has been loaded in Prepare.
		PN_Resources.ClearAssetBundleCache(false);
		this.SwitchState(PN_Scene_0700_FriendFarm.eMyFarmPageState.FadeIn);
	}

	/// <summary>
	/// Makes the fortress and all non-null deck monsters visible; a hidden null slot is skipped.
	/// </summary>
	private void ShowPlayerUnit()
	{
		this.mFortress.Show();
		for (int i = 0; i < this.mMonsters.Length; i++)
		{
			PN_UI_UnitMonster tMonster = this.mMonsters[i];
			if (!(tMonster == null))
			{
				tMonster.Show();
			}
		}
	}

	private void DebugShowInfo()
	{
	}

	/// <summary>
	/// Maps a rarity from 1 to 8 to its status texture. Any other value returns null.
	/// </summary>
	private Texture2D GetRarityResource(int value)
	{
		Texture2D result = null;
		switch (value)
		{
		case 1:
			result = (PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/monster_rarity/mon_rarity_one_001", typeof(Texture2D)) as Texture2D);
			break;
		case 2:
			result = (PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/monster_rarity/mon_rarity_two_001", typeof(Texture2D)) as Texture2D);
			break;
		case 3:
			result = (PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/monster_rarity/mon_rarity_three_001", typeof(Texture2D)) as Texture2D);
			break;
		case 4:
			result = (PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/monster_rarity/mon_rarity_four_001", typeof(Texture2D)) as Texture2D);
			break;
		case 5:
			result = (PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/monster_rarity/mon_rarity_five_001", typeof(Texture2D)) as Texture2D);
			break;
		case 6:
			result = (PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/monster_rarity/mon_rarity_six_001", typeof(Texture2D)) as Texture2D);
			break;
		case 7:
			result = (PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/monster_rarity/mon_rarity_seven_001", typeof(Texture2D)) as Texture2D);
			break;
		case 8:
			result = (PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/monster_rarity/mon_rarity_eight_001", typeof(Texture2D)) as Texture2D);
			break;
		}
		return result;
	}

	protected override void OnUpdate()
	{
	}

	protected override void OnLateUpdate()
	{
	}

	/// <summary>
	/// Rolls one speech balloon per monster. WelcomeBack is possible only while
	/// PN_Player.isMyFarmAlreadyOpened is false and the stored day differs from today;
	/// Random.Range(0,100) &lt;= 75 then passes 76 times in 100. Otherwise Funny passes 21 times in
	/// 100, and only if that fails, a second roll gives Sleepy 6 times in 100.
	/// </summary>
	private void PlayBalloonAnimation()
	{
		string tBalloonDate = PlayerPrefs.GetString("BALLOON_DATE_KEY");
		for (int i = 0; i < this.mMonsters.Length; i++)
		{
			PN_UI_UnitMonster tMonster = this.mMonsters[i];
			if (!PN_Player.isMyFarmAlreadyOpened)
			{
				if (tBalloonDate != DateTime.Today.ToString() && UnityEngine.Random.Range(0, 100) <= 75)
				{
					this.mRoot.StartCoroutine(this.IE_ShowBalloonAnimation(tMonster, PN_Scene_0700_FriendFarm.eBallonType.WelcomeBack));
					continue;
				}
			}
			if (UnityEngine.Random.Range(0, 100) <= 20)
			{
				this.mRoot.StartCoroutine(this.IE_ShowBalloonAnimation(tMonster, PN_Scene_0700_FriendFarm.eBallonType.Funny));
			}
			else if (UnityEngine.Random.Range(0, 100) <= 5)
			{
				this.mRoot.StartCoroutine(this.IE_ShowBalloonAnimation(tMonster, PN_Scene_0700_FriendFarm.eBallonType.Sleepy));
			}
		}
		// Writes today's date after the loop, so WelcomeBack can only come up on the first call of
		// a day.
		PlayerPrefs.SetString("BALLOON_DATE_KEY", DateTime.Today.ToString());
	}

	/// <summary>
	/// Shows one balloon above a monster for 5 s after a random 2 to 3 s wait. The balloon is
	/// removed once the 5 s have passed.
	/// </summary>
	private IEnumerator IE_ShowBalloonAnimation(PN_UI_UnitMonster tMonster, PN_Scene_0700_FriendFarm.eBallonType tType)
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 3f));
		Vector2 vector = PN_MonsterSprite.GetBalloonPosition(tMonster.figureView);
		// A balloon position of (0, 0) means the figure has no balloon point, so nothing is shown.
		if (vector.x == 0f && vector.y == 0f)
		{
			yield break;
		}
		SsAnimation tAnim = PN_Resources.Load(this.mBalloonPaths[(int)tType], typeof(SsAnimation)) as SsAnimation;
		ZUIView tBalloon = tMonster.root.AddView<ZUIView>("Balloon");
		tBalloon.AlignmentCenterBottom();
		tBalloon.AnchorCenter();
		// x is negated because the figure is mirrored. The balloon is lowered by half the monster
		// height from the reported point.
		tBalloon.SetLocation(-vector.x, vector.y - tMonster.monsterData.height * 0.5f);
		tBalloon.depth = -10f;
		SsSprite tSprite = tBalloon.gameObject.AddComponent<SsSprite>();
		tSprite.Animation = tAnim;
		tSprite.PlayAtStart = false;
		tSprite.PlayCount = 0;
		tSprite.Play();
		// WelcomeBack and Funny also play the monster's funny animation for 5 s; Sleepy shows only
		// the balloon.
		switch (tType)
		{
		case PN_Scene_0700_FriendFarm.eBallonType.WelcomeBack:
		case PN_Scene_0700_FriendFarm.eBallonType.Funny:
			tMonster.PlayFunnyAnimation(5f);
			break;
		}
		yield return new WaitForSeconds(5f);
		tBalloon.DestroyImmediate();
		yield break;
	}

	/// <summary>
	/// Refreshes the level display on every fixed step once Prepare has created the panel; before
	/// that the field is null and the call is skipped.
	/// </summary>
	protected override void OnFixedUpdate()
	{
		if (this.mNameAndLevelAndExperience != null)
		{
			this.mNameAndLevelAndExperience.UpdateLevel();
		}
	}

	/// <summary>
	/// Runs only in MyFarm and dispatches on the identity string set on each button.
	/// </summary>
	public void OnClick(ZUIPointer p)
	{
		if (!this.isButtonEnabled)
		{
			return;
		}
		string identity = p.identity;
		switch (identity)
		{
		case "Friend":
			this.FriendDialogOpen();
			break;
		// The castle button's interaction and its ZUIButton component are switched off first, so
		// repeated taps cannot start a second transition; ChangeCastleScene(false) turns
		// interaction back on.
		case "Castle":
			if (!this.isAnimation)
			{
				((ZUIInteraction)this.mCastleButton.GetComponent(typeof(ZUIInteraction))).SetEnabled(false);
				((ZUIButton)this.mCastleButton).enabled = false;
				this.mNameAndLevelAndExperience.Interaction(false);
				this.DisappearAnimation();
				this.mBaseRoot.StartCoroutine(this.ChangeCastleScene(true, 0.2f));
			}
			break;
		// With no detail view open, the strips and monsters slide away and the fortress view
		// opens. If one is already open, AppearAnimation(false) closes it.
		case "Fortress":
			if (!this.isAnimation)
			{
				if (!this.mSceneChange)
				{
					this.DisappearAnimation();
					this.mBaseRoot.StartCoroutine(this.ChangeFortressScene(true, 0.2f));
				}
				else
				{
					this.AppearAnimation(false);
				}
				this.mNameAndLevelAndExperience.Interaction(false);
			}
			break;
		// A player who came from the Game scene goes back to Campaign; otherwise the Friend scene
		// of the scene controller is shown.
		case "Back":
			if (PN_SceneManager.GetInstance().prevScene == PN_SceneManager.SCENE.Game)
			{
				this.mRoot.StartCoroutine(this.IE_FadeOutFromBattle());
			}
			else
			{
				this.mRoot.StartCoroutine(this.IE_FadeOutByFriend());
			}
			break;
		// Once a like has succeeded, mLikePushed stops further sends. The one-off tutorial window
		// is requested before the network call.
		case "Like":
			if (!this.mLikePushed)
			{
				PN_OneOffTutorialManager.Instance.OpenOneOffTutorialWindow(OneOffTutorialOpenTiming.GET_SOCIAL_POINT);
				this.mRoot.StartCoroutine(this.IE_NetworkAPILike());
			}
			break;
		// Passes the friend's id to the bulletin board and opens the chat scene as an overlay.
		// OnSceneFinishDelegate reactivates this scene when the overlay finishes.
		case "Chat":
			if (PN_NetFriendOutput.selectedFriend != null)
			{
				if (PN_NetFriendOutput.selectedFriend.player_friend == null)
				{
					return;
				}
				PN_Scene_3600_BulletinBoard.CurrentPlayerId = PN_NetFriendOutput.selectedFriend.player_friend.friend_player_id;
				PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.Chat, 10f, new PN_SceneManager.OnSceneFinishDelegate(this.OnSceneFinishDelegate), new object[0]);
			}
			break;
		}
	}

	/// <summary>
	/// Shows the social point popup above the Like button on pointer state 0. It does not check
	/// isButtonEnabled or mLikePushed.
	/// </summary>
	public void OnPress(ZUIPointer p)
	{
		if (p.state == 0)
		{
			PN_UI_SocialPoint tSocialPoint = new PN_UI_SocialPoint();
			tSocialPoint.Create(this.mLikeButton, -100f, 0);
		}
	}

	/// <summary>
	/// Fades mRoot out over 0.2 s, destroys it, removes this scene, forces a garbage collection and
	/// changes to Campaign.
	/// </summary>
	private IEnumerator IE_FadeOutFromBattle()
	{
		yield return this.mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeOut(this.mRoot, 0.2f));
		this.mRoot.Destroy();
		PN_Scene_07_Controller.RemoveScene();
		GC.Collect();
		PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.Campaign);
		yield break;
	}

	/// <summary>
	/// Same fade and teardown as IE_FadeOutFromBattle, but it moves to the Friend scene through the
	/// scene controller and skips the forced garbage collection.
	/// </summary>
	private IEnumerator IE_FadeOutByFriend()
	{
		yield return this.mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeOut(this.mRoot, 0.2f));
		this.mRoot.Destroy();
		PN_Scene_07_Controller.RemoveScene();
		PN_Scene_07_Controller.ChangeScene(PN_Scene_07_Controller.SCENE.Friend);
		yield break;
	}

	/// <summary>
	/// Blocks all input while the like request is in flight and unblocks it on both outcomes. On
	/// failure nothing else changes, so the button can be tapped again.
	/// </summary>
	private IEnumerator IE_NetworkAPILike()
	{
		ZUIInputManager.abort = true;
		PN_NetFriendAPI tAPI = new PN_NetFriendAPI();
		int[] nIndecies = new int[]
		{
			PN_NetFriendOutput.selectedFriend.player.id
		};
		// Sends a like for the single player id held in selectedFriend.player.
		tAPI.SendLike(nIndecies, 3);
		yield return this.mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
		if (!PN_Network.isSuccess)
		{
			ZUIInputManager.abort = false;
		}
		else
		{
			this.mLikePushed = true;
			PN_Motion.FadeOut(this.mLikeButton, 0.6f, 0.3f);
			ZUIInputManager.abort = false;
		}
		yield break;
	}

	/// <summary>
	/// Code 0 sends a friend request at once without a dialog. Codes 1 and 2 open a two-button
	/// confirmation with the matching message, and OnFriendRequestDelegate acts on the answer. The
	/// return value is always true.
	/// </summary>
	private bool FriendDialogOpen()
	{
		string[] message = new string[]
		{
			"はい",
			"いいえ"
		};
		PN_Net_FriendInfoData player_friend = PN_NetFriendOutput.selectedFriend.player_friend;
		string format = string.Empty;
		Debug.Log("mFriendStatus = " + this.mFriendStatus);
		if (this.mFriendStatus == 0)
		{
			this.mRoot.StartCoroutine(this.IE_FriendSendApplicationAPI());
			return true;
		}
		if (this.mFriendStatus == 1)
		{
			format = "友達申請を解除します";
		}
		else if (this.mFriendStatus == 2)
		{
			format = "友達を解除します";
		}
		else if (player_friend == null)
		{
			// Reached only for codes other than 0, 1 and 2 when the record has no player_friend.
			// Code 4 hides the Friend button in MakeTopUI, so this path is not reached from it.
			this.mRoot.StartCoroutine(this.IE_FriendSendApplicationAPI());
			return true;
		}
		PN_AlertDialog.Open(this.mRoot, 100, string.Empty, format, message, new PN_AlertDialog.OnAlertDelegate(this.OnFriendRequestDelegate));
		return true;
	}

	/// <summary>
	/// Result 0 is the first of the dialog's two buttons. Any other result closes without a
	/// request.
	/// </summary>
	private void OnFriendRequestDelegate(string tIdentity, int tResult)
	{
		if (tResult != 0)
		{
			return;
		}
		switch (this.mFriendStatus)
		{
		case 0:
			this.mRoot.StartCoroutine(this.IE_FriendSendApplicationAPI());
			break;
		case 1:
			this.mRoot.StartCoroutine(this.IE_FriendApplicationReleaseAPI());
			break;
		case 2:
			this.mRoot.StartCoroutine(this.IE_FriendReleaseAPI());
			break;
		}
	}

	/// <summary>
	/// After a successful call, the status becomes 1 and the button switches to withdraw, whether or
	/// not netFriendSendData came back. player_friend is replaced only when data was returned.
	/// </summary>
	private IEnumerator IE_FriendSendApplicationAPI()
	{
		PN_NetFriendAPI tFriendAPI = new PN_NetFriendAPI();
		tFriendAPI.Send(this.friendBaseData.id);
		yield return this.mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(this.mRoot));
		if (!PN_Network.isSuccess)
		{
			yield break;
		}
		if (tFriendAPI.netFriendSendData != null)
		{
			PN_NetFriendOutput.selectedFriend.player_friend = tFriendAPI.netFriendSendData.player_friend;
		}
		PN_UI_SocialPoint tSocialPointData = new PN_UI_SocialPoint();
		tSocialPointData.Create(this.mFriendButton, -100f, 0);
		this.mFriendStatus = 1;
		this.mFriendButton.SetAtlas(this.mUIAtlas, "btn_demand_remove", true);
		yield return null;
		yield break;
	}

	/// <summary>
	/// Cancels a pending request to the friend. On success it stores the returned player_friend,
	/// sets the code back to 0 and restores the request button art; on failure it leaves everything
	/// as it was.
	/// </summary>
	private IEnumerator IE_FriendApplicationReleaseAPI()
	{
		PN_NetFriendAPI tFriendAPI = new PN_NetFriendAPI();
		if (PN_NetFriendOutput.selectedFriend.player_friend == null)
		{
			yield break;
		}
		if (PN_NetFriendOutput.selectedFriend.player_friend != null)
		{
			tFriendAPI.Cancel(PN_NetFriendOutput.selectedFriend.player_friend.friend_player_id);
			yield return this.mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
			if (!PN_Network.isSuccess)
			{
				yield break;
			}
		}
		// The returned player_friend replaces the shared record, so later checks read the server's
		// view of the relation.
		PN_NetFriendOutput.selectedFriend.player_friend = tFriendAPI.netFriendCancelData.player_friend;
		this.mFriendStatus = 0;
		this.mFriendButton.SetAtlas(this.mUIAtlas, "btn_Friend_demand", true);
		yield break;
	}

	/// <summary>
	/// Removes an existing friend. It checks whether netFriendRemoveData came back, rather than
	/// PN_Network.isSuccess; a null result ends without changes.
	/// </summary>
	private IEnumerator IE_FriendReleaseAPI()
	{
		if (PN_NetFriendOutput.selectedFriend.player_friend == null)
		{
			yield break;
		}
		PN_NetFriendAPI tFriendAPI = new PN_NetFriendAPI();
		if (PN_NetFriendOutput.selectedFriend.player_friend != null)
		{
			tFriendAPI.Remove(PN_NetFriendOutput.selectedFriend.player_friend.friend_player_id);
			yield return this.mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(this.mRoot));
		}
		if (tFriendAPI.netFriendRemoveData == null)
		{
			yield break;
		}
		PN_NetFriendOutput.selectedFriend.player_friend = tFriendAPI.netFriendRemoveData.player_friend;
		// friendBaseData.id is sent by IE_FriendSendApplicationAPI. If it is 0, it is filled from
		// the returned friend id so that a new request has a target.
		if (this.friendBaseData.id == 0)
		{
			this.friendBaseData.id = PN_NetFriendOutput.selectedFriend.player_friend.friend_player_id;
		}
		this.mFriendStatus = 0;
		this.mFriendButton.SetAtlas(this.mUIAtlas, "btn_Friend_demand", true);
		yield break;
	}

	private void Complete(string message)
	{
		Debug.Log(" $$$$$$$$$$$$ " + message);
	}

	/// <summary>
	/// Slides the three strips out, each by its course offset, and moves the monster view left by
	/// the screen width plus 200. For a width of 960, that is 1160 over 0.4 s.
	/// </summary>
	private void DisappearAnimation()
	{
		this.SlideOutAnimation(this.mViewBottomBase, 2, 0f);
		this.SlideOutAnimation(this.mViewLeftBase, 3, 0f);
		this.SlideOutAnimation(this.mViewTopBase, 1, 0f);
		ZUIMotion tSlideOutMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tSlideOutMotion.duration = 0.4f;
		tSlideOutMotion.location.enabled = true;
		tSlideOutMotion.location.SetStart(0f, 0f);
		tSlideOutMotion.location.SetEnd(-this.mPlayScreen.size.x - 200f, 0f);
		tSlideOutMotion.location.delay = 0f;
		tSlideOutMotion.location.curve = ZUICurve.EaseOut;
		tSlideOutMotion.location.place = ZUIPlace.RelativeAndReplace;
		this.mMonsterView.transition.Add("MonsterView", tSlideOutMotion);
		this.mMonsterView.transition.Play("MonsterView");
		// AppearAnimation flips this back, so it tracks whether a detail view is open.
		this.mSceneChange = !this.mSceneChange;
	}

	/// <summary>
	/// flg true zooms mBaseRoot from 1 to 1.3 and shifts it by (-40, 81), fades the mask up to 0.7,
	/// then opens the castle view. flg false applies the opposite shift and fade. Both run for 0.4
	/// s after the given delay.
	/// </summary>
	private IEnumerator ChangeCastleScene(bool flg, float delay)
	{
		ZUIMotion tRootScaleMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tRootScaleMotion.duration = 0.4f;
		tRootScaleMotion.delay = delay;
		tRootScaleMotion.scale.enabled = true;
		if (flg)
		{
			tRootScaleMotion.scale.SetStart(1f, 1f);
			tRootScaleMotion.scale.SetEnd(1.3f, 1.3f);
		}
		else
		{
			tRootScaleMotion.scale.SetStart(1.3f, 1.3f);
			tRootScaleMotion.scale.SetEnd(1f, 1f);
		}
		tRootScaleMotion.scale.curve = ZUICurve.EaseOut;
		tRootScaleMotion.scale.place = ZUIPlace.AbsoluteAndReplace;
		tRootScaleMotion.location.enabled = true;
		if (flg)
		{
			tRootScaleMotion.location.SetStart(0f, 0f);
			tRootScaleMotion.location.SetEnd(-40f, 81f);
		}
		else
		{
			tRootScaleMotion.location.SetStart(0f, 0f);
			tRootScaleMotion.location.SetEnd(40f, -81f);
		}
		tRootScaleMotion.location.curve = ZUICurve.EaseOut;
		tRootScaleMotion.location.place = ZUIPlace.RelativeAndReplace;
		this.mBaseRoot.transition.Add("RootScale", tRootScaleMotion);
		this.mBaseRoot.transition.Play("RootScale");
		ZUIMotion tBGAlphaMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tBGAlphaMotion.duration = 0.4f;
		tBGAlphaMotion.delay = delay;
		tBGAlphaMotion.alpha.enabled = true;
		if (flg)
		{
			tBGAlphaMotion.alpha.SetStart(0f);
			tBGAlphaMotion.alpha.SetEnd(0.7f);
		}
		else
		{
			tBGAlphaMotion.alpha.SetStart(0.7f);
			tBGAlphaMotion.alpha.SetEnd(0f);
		}
		tBGAlphaMotion.alpha.curve = ZUICurve.EaseOut;
		tBGAlphaMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
		this.mBGMask.SetDepth(-4f);
		this.mBGMask.transition.Add("BGAlpha", tBGAlphaMotion);
		this.mBGMask.transition.Play("BGAlpha");
		// The castle and fortress buttons swap depths while the castle view is shown. The closing
		// branch restores them to -5 and -7.
		this.mCastleButton.SetDepth(-6f);
		this.mFortressButton.SetDepth(-2f);
		if (flg)
		{
			while (this.mBGMask.transition.IsPlaying())
			{
				yield return null;
			}
			// The castle view is created only after the mask fade ends. Its close callback runs
			// AppearAnimation(true), which starts this coroutine again with flg false.
			this.mCastleView = new PN_Scene_3500_Castle();
			this.isAnimation = true;
			this.mCastleView.Create(this.mOverrayRoot, this.mCastleButton, delegate
			{
				this.AppearAnimation(true);
			}, true);
		}
		else
		{
			while (this.mBGMask.transition.IsPlaying())
			{
				yield return null;
			}
			this.mCastleButton.SetDepth(-5f);
			this.mFortressButton.SetDepth(-7f);
			((ZUIInteraction)this.mCastleButton.GetComponent(typeof(ZUIInteraction))).SetEnabled(true);
		}
		// Input is unblocked and isAnimation cleared only after the monster view has finished
		// sliding, which undoes the abort set by AppearAnimation.
		while (this.mMonsterView.transition.IsPlaying())
		{
			yield return null;
		}
		ZUIInputManager.abort = false;
		this.isAnimation = false;
		yield break;
	}

	/// <summary>
	/// Same shape as ChangeCastleScene, but with a 1.1 zoom and a shift of (55, 30). When opening
	/// it waits one frame instead of waiting for the mask fade, then creates the fortress detail
	/// view on the overlay layer.
	/// </summary>
	private IEnumerator ChangeFortressScene(bool flg, float delay)
	{
		ZUIMotion tRootScaleMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tRootScaleMotion.duration = 0.4f;
		tRootScaleMotion.delay = delay;
		tRootScaleMotion.scale.enabled = true;
		if (flg)
		{
			tRootScaleMotion.scale.SetStart(1f, 1f);
			tRootScaleMotion.scale.SetEnd(1.1f, 1.1f);
		}
		else
		{
			tRootScaleMotion.scale.SetStart(1.1f, 1.1f);
			tRootScaleMotion.scale.SetEnd(1f, 1f);
		}
		tRootScaleMotion.scale.curve = ZUICurve.EaseOut;
		tRootScaleMotion.scale.place = ZUIPlace.AbsoluteAndReplace;
		tRootScaleMotion.location.enabled = true;
		if (flg)
		{
			tRootScaleMotion.location.SetStart(0f, 0f);
			tRootScaleMotion.location.SetEnd(55f, 30f);
		}
		else
		{
			tRootScaleMotion.location.SetStart(0f, 0f);
			tRootScaleMotion.location.SetEnd(-55f, -30f);
		}
		tRootScaleMotion.location.curve = ZUICurve.EaseOut;
		tRootScaleMotion.location.place = ZUIPlace.RelativeAndReplace;
		this.mBaseRoot.transition.Add("RootScale", tRootScaleMotion);
		this.mBaseRoot.transition.Play("RootScale");
		ZUIMotion tBGAlphaMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tBGAlphaMotion.duration = 0.4f;
		tBGAlphaMotion.delay = delay;
		tBGAlphaMotion.alpha.enabled = true;
		if (flg)
		{
			tBGAlphaMotion.alpha.SetStart(0f);
			tBGAlphaMotion.alpha.SetEnd(0.7f);
		}
		else
		{
			tBGAlphaMotion.alpha.SetStart(0.7f);
			tBGAlphaMotion.alpha.SetEnd(0f);
		}
		tBGAlphaMotion.alpha.curve = ZUICurve.EaseOut;
		tBGAlphaMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
		this.mBGMask.SetDepth(-4f);
		this.mBGMask.transition.Add("BGAlpha", tBGAlphaMotion);
		this.mBGMask.transition.Play("BGAlpha");
		this.mFortressButton.SetDepth(-6f);
		this.mCastleButton.SetDepth(-2f);
		if (!flg)
		{
			while (this.mBGMask.transition.IsPlaying())
			{
				yield return null;
			}
			this.mCastleButton.SetDepth(-5f);
			this.mFortressButton.SetDepth(-7f);
		}
		else
		{
			yield return null;
		}
		if (flg)
		{
			this.mFortressDetailView = new PN_0103_Fortress();
			this.mFortressDetailView.FortressDataForFriend = this.mFortressData;
			this.mFortressDetailView.Create(this.mOverrayRoot, this.mFortressButton, delegate(PN_UI_UnitFortress tUnitFortress)
			{
				this.isAnimation = true;
				if (tUnitFortress != null)
				{
					// The detail view can hand back its own fortress unit, which then replaces
					// mFortress before the closing animation starts.
					this.mFortress = tUnitFortress;
				}
				this.AppearAnimation(false);
			}, true);
			// The farm's own fortress is hidden while the detail view shows it.
			this.mFortress.Hide();
		}
		else
		{
			// When closing, the detail view is destroyed and the field cleared, so the next open
			// builds a fresh one.
			this.mFortressDetailView.Destroy();
			this.mFortressDetailView = null;
		}
		while (this.mMonsterView.transition.IsPlaying())
		{
			yield return null;
		}
		ZUIInputManager.abort = false;
		this.isAnimation = false;
		yield break;
	}

	/// <summary>
	/// Reverses DisappearAnimation: input is blocked, the strips slide back by the opposite
	/// offsets, and the monster view moves right by the screen width plus 200 after a 0.2 s delay.
	/// The matching coroutine then unblocks input once the monster view has finished moving.
	/// </summary>
	private void AppearAnimation(bool flag)
	{
		ZUIInputManager.abort = true;
		this.SlideInAnimation2(this.mViewBottomBase, 2, 0.2f);
		this.SlideInAnimation2(this.mViewLeftBase, 3, 0.2f);
		this.SlideInAnimation2(this.mViewTopBase, 1, 0.2f);
		ZUIMotion tSlideInMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tSlideInMotion.duration = 0.4f;
		tSlideInMotion.location.enabled = true;
		tSlideInMotion.location.SetStart(0f, 0f);
		tSlideInMotion.location.SetEnd(this.mPlayScreen.size.x + 200f, 0f);
		tSlideInMotion.location.delay = 0.2f;
		tSlideInMotion.location.curve = ZUICurve.EaseOut;
		tSlideInMotion.location.place = ZUIPlace.RelativeAndReplace;
		this.mMonsterView.transition.Add("MonsterView", tSlideInMotion);
		this.mMonsterView.transition.Play("MonsterView");
		// false closes the fortress view and true closes the castle view; both call their
		// transition coroutine with flg false and no delay.
		if (!flag)
		{
			this.mRoot.StartCoroutine(this.ChangeFortressScene(false, 0f));
		}
		else
		{
			this.mRoot.StartCoroutine(this.ChangeCastleScene(false, 0f));
		}
		this.mSceneChange = !this.mSceneChange;
	}

	/// <summary>
	/// Adds a full-screen 2D screen that keeps taps from reaching the views below, then moves the
	/// fortress button back 15 units over 0.5 s. The "Back" motion names "Forward" as next, which
	/// pushes it 1000 units over 1 s.
	/// </summary>
	private void FortressTransAnimation(ZUITransition tTransition)
	{
		ZUIScreen tAlertScreen = this.mRoot.AddView<ZUIScreen>("AlertScreen", "2D");
		tAlertScreen.AlignmentCenter();
		tAlertScreen.AnchorCenter();
		tAlertScreen.SetSize(this.mPlayScreen.GetSize());
		tAlertScreen.colorFill = false;
		tAlertScreen.cameraDepth = -30f;
		tAlertScreen.interaction.enabled = true;
		tAlertScreen.interaction.throwToParent = false;
		ZUIMotion tBackMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tBackMotion.duration = 0.5f;
		tBackMotion.location.enabled = true;
		tBackMotion.location.SetStart(0f, 0f);
		tBackMotion.location.SetEnd(-15f, 0f);
		tBackMotion.next = "Forward";
		tBackMotion.location.place = ZUIPlace.RelativeAndReplace;
		this.mFortressButton.transition.Add("Back", tBackMotion);
		ZUIMotion tForwardMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tForwardMotion.duration = 1f;
		tForwardMotion.location.enabled = true;
		tForwardMotion.location.SetStart(0f, 0f);
		tForwardMotion.location.SetEnd(1000f, 0f);
		tForwardMotion.location.place = ZUIPlace.RelativeAndReplace;
		this.mFortressButton.transition.Add("Forward", tForwardMotion);
		this.mFortressButton.transition.Play("Back");
	}

	/// <summary>
	/// Registers a 0.4 s grow from 0.3 to 1.2 and a 0.6 s settle from 1.2 to 1, and plays the first
	/// of the two.
	/// </summary>
	private void PopInAnimation(ZUIView view)
	{
		ZUIMotion tFirstMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tFirstMotion.duration = 0.4f;
		tFirstMotion.scale.enabled = true;
		tFirstMotion.scale.SetStart(0.3f);
		tFirstMotion.scale.SetEnd(1.2f);
		tFirstMotion.location.place = ZUIPlace.RelativeAndReplace;
		view.transition.Add("First", tFirstMotion);
		ZUIMotion tSecondMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tSecondMotion.duration = 0.6f;
		tSecondMotion.scale.enabled = true;
		tSecondMotion.scale.SetStart(1.2f);
		tSecondMotion.scale.SetEnd(1f);
		tSecondMotion.location.place = ZUIPlace.RelativeAndReplace;
		view.transition.Add("Second", tSecondMotion);
		view.transition.Play("First");
	}

	/// <summary>
	/// Slides a strip from an offset to its rest position over 0.4 s. Course 1 starts 300 above, 2
	/// starts 150 below, 3 starts 150 to the left, and 4 starts 300 to the right, using the sign of
	/// the offsets in these motions. Only course 3 uses the delay.
	/// </summary>
	private void SlideInAnimation(ZUIView button, int course, float delay)
	{
		ZUIMotion tSlideMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tSlideMotion.duration = 0.4f;
		tSlideMotion.location.enabled = true;
		if (course == 1)
		{
			tSlideMotion.location.SetStart(0f, -300f);
			tSlideMotion.location.SetEnd(0f, 0f);
		}
		else if (course == 2)
		{
			tSlideMotion.location.SetStart(0f, 150f);
			tSlideMotion.location.SetEnd(0f, 0f);
		}
		else if (course == 3)
		{
			tSlideMotion.location.SetStart(-150f, 0f);
			tSlideMotion.location.SetEnd(0f, 0f);
			tSlideMotion.location.delay = delay;
		}
		else if (course == 4)
		{
			tSlideMotion.location.SetStart(300f, 0f);
			tSlideMotion.location.SetEnd(0f, 0f);
		}
		tSlideMotion.location.curve = ZUICurve.EaseOut;
		tSlideMotion.location.place = ZUIPlace.RelativeAndReplace;
		button.transition.Play(tSlideMotion);
	}

	/// <summary>
	/// Moves a strip by the opposite of SlideOutAnimation's offset, relative to where it is now.
	/// For course 1, out moves it by (0, -300) and this moves it by (0, 300), so the two together
	/// leave it where it started.
	/// </summary>
	private void SlideInAnimation2(ZUIView button, int course, float delay)
	{
		ZUIMotion tSlideMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tSlideMotion.duration = 0.4f;
		tSlideMotion.location.enabled = true;
		if (course == 1)
		{
			tSlideMotion.location.SetStart(0f, 0f);
			tSlideMotion.location.SetEnd(0f, 300f);
		}
		else if (course == 2)
		{
			tSlideMotion.location.SetStart(0f, 0f);
			tSlideMotion.location.SetEnd(0f, -150f);
		}
		else if (course == 3)
		{
			tSlideMotion.location.SetStart(0f, 0f);
			tSlideMotion.location.SetEnd(150f, 0f);
			tSlideMotion.location.delay = delay;
		}
		else if (course == 4)
		{
			tSlideMotion.location.SetStart(0f, 0f);
			tSlideMotion.location.SetEnd(-300f, 0f);
		}
		tSlideMotion.location.curve = ZUICurve.EaseOut;
		tSlideMotion.location.place = ZUIPlace.RelativeAndReplace;
		button.transition.Play(tSlideMotion);
	}

	/// <summary>
	/// Moves a strip from its current place by its course offset over 0.4 s. Only course 3 uses the
	/// delay.
	/// </summary>
	private void SlideOutAnimation(ZUIView button, int course, float delay)
	{
		ZUIMotion tSlideMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tSlideMotion.duration = 0.4f;
		tSlideMotion.location.enabled = true;
		if (course == 1)
		{
			tSlideMotion.location.SetStart(0f, 0f);
			tSlideMotion.location.SetEnd(0f, -300f);
		}
		else if (course == 2)
		{
			tSlideMotion.location.SetStart(0f, 0f);
			tSlideMotion.location.SetEnd(0f, 150f);
		}
		else if (course == 3)
		{
			tSlideMotion.location.SetStart(0f, 0f);
			tSlideMotion.location.SetEnd(-150f, 0f);
			tSlideMotion.location.delay = delay;
		}
		else if (course == 4)
		{
			tSlideMotion.location.SetStart(0f, 0f);
			tSlideMotion.location.SetEnd(300f, 0f);
		}
		tSlideMotion.location.curve = ZUICurve.EaseOut;
		tSlideMotion.location.place = ZUIPlace.RelativeAndReplace;
		button.transition.Play(tSlideMotion);
	}

	/// <summary>
	/// Reactivates this object and mRoot when the chat overlay scene finishes.
	/// </summary>
	private void OnSceneFinishDelegate(UnityEngine.Object tObject)
	{
		base.gameObject.SetActive(true);
		this.mRoot.SetActive(true);
	}

	/// <summary>
	/// Creates a paused sprite view at the given depth and keeps its sprite in mSprite, so each
	/// call replaces the previous reference.
	/// </summary>
	private ZUIView CreateSpriteView(ZUIView tParent, float tDepth, SsAnimation tAnimation, int tRepeat, bool tHFlip, bool tVFlip)
	{
		ZUIView tSpriteView = tParent.AddView<ZUIView>("SpriteView");
		this.mSprite = tSpriteView.gameObject.AddComponent<SsSprite>();
		this.mSprite.Animation = null;
		this.mSprite.Animation = tAnimation;
		this.mSprite.PlayAtStart = false;
		this.mSprite.PlayCount = tRepeat;
		this.mSprite.hFlip = tHFlip;
		this.mSprite.vFlip = tVFlip;
		this.mSprite.Rotation.Set(0f, 180f, 0f);
		this.mSprite.Pause();
		tSpriteView.SetDepth(tDepth);
		return tSpriteView;
	}

	/// <summary>
	/// Stacks the four background layers at depths 10 to 13, in list order. Each one plays from the
	/// start with the same 180-degree Y rotation as CreateSpriteView.
	/// </summary>
	private void SetBackground(ZUIView tParent)
	{
		List<string> list = new List<string>();
		list.Add("Textures/_Scene_01_MyPage/background/home01_001/home01_001_ssa");
		list.Add("Textures/_Scene_01_MyPage/background/home01_002/home01_002_ssa");
		list.Add("Textures/_Scene_01_MyPage/background/home01_003/home01_003_ssa");
		list.Add("Textures/_Scene_01_MyPage/background/home01_004/home01_004_ssa");
		for (int i = 0; i < list.Count; i++)
		{
			SsAnimation tAnimation = PN_Resources.Load(list[i], typeof(SsAnimation)) as SsAnimation;
			ZUIView tSpriteView = tParent.AddView<ZUIView>("SpriteView");
			tSpriteView.AlignmentCenter();
			tSpriteView.AnchorCenter();
			SsSprite tSprite = tSpriteView.gameObject.AddComponent<SsSprite>();
			tSprite.Animation = null;
			tSprite.Animation = tAnimation;
			tSprite.PlayAtStart = true;
			tSprite.PlayCount = 0;
			tSprite.hFlip = false;
			tSprite.vFlip = false;
			tSprite.Rotation.Set(0f, 180f, 0f);
			tSpriteView.SetDepth(10 + i);
		}
	}

	/// <summary>
	/// Moves a view to the fortress button along an arc while scaling it from 1 to 0 over 0.5 s.
	/// The position is a linear blend plus sin(π·t/T) times tRandom on y, which is zero at both
	/// ends and reaches its full size halfway.
	/// </summary>
	private IEnumerator ParaboraMove(ZUIView tView, float tTime)
	{
		float tElapsedTime = 0f;
		Vector2 tFrom = new Vector2(tView._x, tView._y);
		Vector2 tTo = new Vector2(this.mFortressButton._x, this.mFortressButton._y);
		ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotion.scale.enabled = true;
		tMotion.scale.start = new Vector2(1f, 1f);
		tMotion.scale.end = new Vector2(0f, 0f);
		tMotion.scale.duration = 0.5f;
		tMotion.scale.place = ZUIPlace.RelativeAndReplace;
		tView.transition.Play(tMotion);
		float tRandom = (float)UnityEngine.Random.Range(-100, -500);
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Unit_deployment);
		while (tElapsedTime < tTime)
		{
			Vector2 vec = Vector2.Lerp(tFrom, tTo, tElapsedTime / tTime);
			// With T = 0.5 s, at t = 0.25 s the sine term is 1, so the offset equals tRandom; at t
			// = 0 and t = T it is zero.
			vec.y += Mathf.Sin(3.14159274f * tElapsedTime / tTime) * tRandom;
			tView.SetLocation(vec);
			yield return null;
			tElapsedTime += Time.deltaTime;
		}
		// The final snap is needed because the loop exits on the last frame with elapsed time
		// below T, so the view would otherwise stop short.
		tView.SetLocation(tTo);
		yield break;
	}

	/// <summary>
	/// After 0.5 s, adds an input-blocking screen and plays the same back-then-forward fortress
	/// motion as FortressTransAnimation. It also starts the fortress sound, plays "Start" and then
	/// "Walk" after 0.7 s, fades the sound out 0.3 s later, and waits another 0.4 s before
	/// finishing.
	/// </summary>
	private IEnumerator FortressTransAnim()
	{
		yield return new WaitForSeconds(0.5f);
		ZUIScreen screen = this.mRoot.AddView<ZUIScreen>("AlertScreen", "2D");
		screen.AlignmentCenter();
		screen.AnchorCenter();
		screen.SetSize(this.mPlayScreen.GetSize());
		screen.colorFill = false;
		screen.cameraDepth = -30f;
		screen.interaction.enabled = true;
		screen.interaction.throwToParent = false;
		ZUIMotion tMotionBack = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotionBack.duration = 0.5f;
		tMotionBack.location.enabled = true;
		tMotionBack.location.SetStart(0f, 0f);
		tMotionBack.location.SetEnd(-15f, 0f);
		tMotionBack.next = "Forward";
		tMotionBack.location.place = ZUIPlace.RelativeAndReplace;
		this.mFortressButton.transition.Add("Back", tMotionBack);
		ZUIMotion tMotionForward = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotionForward.duration = 1f;
		tMotionForward.location.enabled = true;
		tMotionForward.location.SetStart(0f, 0f);
		tMotionForward.location.SetEnd(1000f, 0f);
		tMotionForward.location.place = ZUIPlace.RelativeAndReplace;
		this.mFortressButton.transition.Add("Forward", tMotionForward);
		this.mFortressButton.transition.Play("Back");
		ADXAudioSource tSource = PN_P_FortressData.PlaySuddenStart();
		this.mFortress.PlayAnimation("Start");
		this.mFortress.root.SetScale(-this.mFortressData.scale, this.mFortressData.scale, 0.1f);
		yield return new WaitForSeconds(0.7f);
		this.mFortress.PlayAnimation("Walk");
		yield return new WaitForSeconds(0.3f);
		PN_SoundADX.StopSEFade(tSource, 0.2f);
		yield return new WaitForSeconds(0.4f);
		yield break;
	}

	/// <summary>
	/// The fortress walks in from 1000 units to its rest place over 1 s, then goes idle. Every
	/// monster jumps from the fortress button's position to its own spot over 0.5 s, after which
	/// the panels are shown and buttons re-enabled.
	/// </summary>
	private IEnumerator IE_PlayReturnedAnimation()
	{
		// A positive x scale turns the fortress to face the walking direction. It is mirrored back
		// after the monsters land.
		this.mFortress.root.SetScale(this.mFortressData.scale, this.mFortressData.scale, 0.1f);
		this.mFortress.Show();
		this.mFortress.PlayAnimation("Walk");
		ZUIMotion tMotionForward = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotionForward.duration = 1f;
		tMotionForward.location.enabled = true;
		tMotionForward.location.SetStart(1000f, 0f);
		tMotionForward.location.SetEnd(0f, 0f);
		tMotionForward.location.place = ZUIPlace.RelativeAndReplace;
		this.mFortressButton.transition.Add("Return", tMotionForward);
		this.mFortressButton.transition.Play("Return");
		yield return new WaitForSeconds(tMotionForward.duration);
		this.mFortress.PlayAnimation("Idle");
		this.ShowPlayerUnit();
		for (int i = 0; i < this.mMonsters.Length; i++)
		{
			PN_UI_UnitMonster monster = this.mMonsters[i];
			// This loop and the next read every slot without a null check, so a null slot in
			// mMonsters stops the coroutine here.
			this.mRoot.StartCoroutine(monster.IE_PlayJumpMoveAnim(this.mFortressButton.location, monster.root.location, 0.5f));
		}
		yield return new WaitForSeconds(0.5f);
		this.mFortress.root.SetScale(-this.mFortressData.scale, this.mFortressData.scale, 0.1f);
		for (int j = 0; j < this.mMonsters.Length; j++)
		{
			PN_UI_UnitMonster tMonster = this.mMonsters[j];
			tMonster.statusPanel.SetActive(true);
		}
		this.SwitchState(PN_Scene_0700_FriendFarm.eMyFarmPageState.MyFarm);
		yield break;
	}

	private IEnumerator IE_FortressAppear()
	{
		yield return null;
		yield break;
	}

	/// <summary>
	/// Button input starts only once this 0.2 s fade finishes and the state becomes MyFarm.
	/// </summary>
	private IEnumerator IE_FadeIn()
	{
		yield return this.mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeIn(this.mRoot, 0.2f));
		this.SwitchState(PN_Scene_0700_FriendFarm.eMyFarmPageState.MyFarm);
		yield break;
	}

	private IEnumerator IE_FadeOut()
	{
		yield return this.mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeOut(this.mRoot, 0.2f));
		yield break;
	}

	private IEnumerator IE_SpecialFadeOut()
	{
		yield return this.mRoot.StartCoroutine(PN_UI_MenuUtility.IE_SpecialFadeOut(this.mRoot, 0.2f));
		yield break;
	}

	/// <summary>
	/// After the special fade-in, it plays the fortress return animation instead of going straight
	/// to MyFarm.
	/// </summary>
	private IEnumerator IE_SpecialFadeIn()
	{
		yield return this.mRoot.StartCoroutine(PN_UI_MenuUtility.IE_SpecialFadeIn(this.mRoot, 0.2f));
		this.SwitchState(PN_Scene_0700_FriendFarm.eMyFarmPageState.PlayReturnedAnimation);
		yield break;
	}

	/// <summary>
	/// Marks the player's farm as already opened before anything else, even when mNextScene is Non
	/// and nothing more happens.
	/// </summary>
	protected IEnumerator IE_ChangeScene(bool tSpecialFadeOut)
	{
		PN_Player.isMyFarmAlreadyOpened = true;
		if (this.mNextScene == PN_SceneManager.SCENE.Non)
		{
			yield break;
		}
		IEnumerator fadeOut;
		if (tSpecialFadeOut)
		{
			fadeOut = this.IE_SpecialFadeOut();
		}
		else
		{
			fadeOut = this.IE_FadeOut();
		}
		yield return this.mRoot.StartCoroutine(fadeOut);
		// mRoot is destroyed after the fade has finished. The coroutine runs on this component, so
		// it carries on to the scene change.
		this.mRoot.DestroyImmediate();
		PN_Scene_01_Controller.RemoveScene();
		PN_SceneManager.ChangeScene(this.mNextScene);
		yield break;
	}

	/// <summary>
	/// Campaign uses the special fade-out; every other target uses the plain one.
	/// </summary>
	private void GoToNextScene(PN_SceneManager.SCENE tNextScene)
	{
		this.mNextScene = tNextScene;
		this.SwitchState((tNextScene != PN_SceneManager.SCENE.Campaign) ? PN_Scene_0700_FriendFarm.eMyFarmPageState.FadeOut : PN_Scene_0700_FriendFarm.eMyFarmPageState.SpecialFadeOut);
	}

	private void StartNetworkAPI()
	{
		this.mRoot.StartCoroutine(this.IE_NetworkAPI());
	}

	/// <summary>
	/// Searches for the single given id. On success it replaces the shared selectedFriend with the
	/// first search result, which brings the server's relation data into the page.
	/// </summary>
	private IEnumerator IE_FriendSerch(int tId)
	{
		List<int> tArray = new List<int>();
		tArray.Add(tId);
		PN_NetFriendAPI tAPI = new PN_NetFriendAPI();
		tAPI.SearchMulti(tArray);
		yield return this.mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(this.mRoot));
		if (!PN_Network.isSuccess)
		{
			yield break;
		}
		PN_UI_NetworkLoadingIcon.Show();
		// Assumes at least one search result when the request succeeds; index 0 is read without
		// checking the count.
		PN_NetFriendOutput.selectedFriend = tAPI.netFriendAllData.search_players[0];
		yield break;
	}

	/// <summary>
	/// Linear search by player monster id, skipping null entries. A null array or no match returns
	/// null.
	/// </summary>
	private PN_NetPlayerMonsterData GetMonsterFromId(int tId, PN_NetPlayerMonsterData[] tMonsterArray)
	{
		if (tMonsterArray == null)
		{
			return null;
		}
		int tCount = tMonsterArray.Length;
		for (int i = 0; i < tCount; i++)
		{
			PN_NetPlayerMonsterData tMonster = tMonsterArray[i];
			if (tMonster != null)
			{
				if (tMonster.id == tId)
				{
					return tMonster;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Returns null for a null or empty array; otherwise it copies the non-null entries in their
	/// original order.
	/// </summary>
	private List<PN_NetPlayerDeckData> CovertList(PN_NetPlayerDeckData[] tMonsterArray)
	{
		if (tMonsterArray == null)
		{
			return null;
		}
		int tCount = tMonsterArray.Length;
		if (tCount == 0)
		{
			return null;
		}
		List<PN_NetPlayerDeckData> list = new List<PN_NetPlayerDeckData>();
		if (list == null)
		{
			return null;
		}
		for (int i = 0; i < tMonsterArray.Length; i++)
		{
			PN_NetPlayerDeckData tDeckData = tMonsterArray[i];
			if (tDeckData != null)
			{
				list.Add(tDeckData);
			}
		}
		return list;
	}

	/// <summary>
	/// Loads the friend's player data, then the detail page. From these it builds the sorted deck
	/// and the fortress, and finally enters Prepare.
	/// </summary>
	private IEnumerator IE_NetworkAPI()
	{
		PN_UI_NetworkLoadingIcon.Show();
		PN_NetPlayerAPI tPlayer = new PN_NetPlayerAPI();
		tPlayer.Get(PN_NetFriendOutput.selectedFriend.player.id);
		yield return this.mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(this.mRoot));
		// If the player request fails, the page leaves the farm the same way the Back button does.
		if (!PN_Network.isSuccess)
		{
			PN_UI_NetworkLoadingIcon.Hide();
			if (PN_SceneManager.GetInstance().prevScene == PN_SceneManager.SCENE.Game)
			{
				this.mRoot.StartCoroutine(this.IE_FadeOutFromBattle());
			}
			else
			{
				this.mRoot.StartCoroutine(this.IE_FadeOutByFriend());
			}
			yield break;
		}
		PN_UI_NetworkLoadingIcon.Show();
		// The search is started without waiting, so it runs alongside the detail page request
		// below.
		this.mRoot.StartCoroutine(this.IE_FriendSerch(PN_NetFriendOutput.selectedFriend.player.id));
		this.friendBaseData = tPlayer.player;
		this.friendStatus = tPlayer.playerStatus;
		PN_NetPlayerDetailAPI tAPI = new PN_NetPlayerDetailAPI();
		tAPI.GetPageInfo(PN_NetFriendOutput.selectedFriend.player.id);
		yield return this.mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(this.mRoot));
		PN_UI_NetworkLoadingIcon.Show();
		// A null list means no decks came back. In that case an empty list is used and the farm
		// opens without monsters.
		List<PN_NetPlayerDeckData> tList = this.CovertList(tAPI.playerDetailPageInfoData.active_player_decks);
		if (tList == null)
		{
			tList = new List<PN_NetPlayerDeckData>();
		}
		// The comparison returns p1 minus p2, so lower display_order values come first; entries
		// with 3 and 1 give 2, which places the 1 first.
		tList.Sort(delegate(PN_NetPlayerDeckData p1, PN_NetPlayerDeckData p2)
		{
			return p1.display_order - p2.display_order;
		});
		int nsize = tList.Count;
		// With an empty deck list, friendDeck is set to an empty array before Prepare runs.
		if (nsize <= 0)
		{
			this.friendDeck = new PN_NetPlayerMonsterData[0];
			this.friendFortress = tAPI.playerDetailPageInfoData.active_player_fortress;
			PN_UI_NetworkLoadingIcon.Show();
			this.SwitchState(PN_Scene_0700_FriendFarm.eMyFarmPageState.Prepare);
			yield break;
		}
		int[] tMonsterId = new int[nsize];
		int monsterNum = 0;
		for (int i = 0; i < nsize; i++)
		{
			// Negative ids are left out. monsterNum counts the kept ids, and the remaining slots
			// of tMonsterId keep their default 0.
			if (tList[i].player_monster_id >= 0)
			{
				tMonsterId[monsterNum] = tList[i].player_monster_id;
				monsterNum++;
			}
		}
		// The deck holds only the found monsters in deck order. An id that is not among
		// active_player_monsters is skipped.
		this.friendDeck = new PN_NetPlayerMonsterData[nsize];
		int deckNum = 0;
		for (int i = 0; i < nsize; i++)
		{
			int tId = tMonsterId[i];
			PN_NetPlayerMonsterData tData = this.GetMonsterFromId(tId, tAPI.playerDetailPageInfoData.active_player_monsters);
			if (tData != null)
			{
				this.friendDeck[deckNum] = tData;
				deckNum++;
			}
		}
		// Trims the array to the number of monsters actually found, so friendDeck has no null
		// gaps.
		Array.Resize<PN_NetPlayerMonsterData>(ref this.friendDeck, deckNum);
		this.friendFortress = tAPI.playerDetailPageInfoData.active_player_fortress;
		PN_UI_NetworkLoadingIcon.Show();
		this.SwitchState(PN_Scene_0700_FriendFarm.eMyFarmPageState.Prepare);
		yield break;
	}
}
