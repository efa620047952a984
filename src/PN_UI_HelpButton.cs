/*
 * Shows a long-press context help bubble over a button and closes it again. OnPress measures how
 * long the pointer stays down, then looks up the button's name in PN_M_HelpTable.hash. It passes
 * the matching row to MakeHelpView, which builds a parent view holding a positioned frame with an
 * arrow, a label and a full-screen catcher that closes the bubble on tap. The label text first
 * passes through ChangeTag2Data, which fills bracketed tags with player data and with pairs
 * registered through AddChangeWord. mParentView and mFrameView carry the open bubble between
 * pointer events, HideHelpView and ViewClose.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pn_ui_help button.
/// </summary>
public class PN_UI_HelpButton : PN_Button
{
	/// <summary>
	/// Padding between the frame edge and the label; 16+10 is also the vertical arrow gap and 16+15
	/// the horizontal one.
	/// </summary>
	private const float tFrameOffset				= 16.0f;
	
	private const int   tFontSize					= 16;
	/// <summary>
	/// Continue events must add up to more than this many seconds of Time.deltaTime before the
	/// bubble is built.
	/// </summary>
	private const float __HELP_DRAW_TIME			= 0.001f;

	/// <summary>
	/// Literal text-to-text pairs that ChangeTag2Data substitutes into the help text after the
	/// built-in player tags.
	/// </summary>
	private Dictionary<string, string> mChangeTextDictionary = new Dictionary<string, string>();

	public PN_UI_HelpButton()
	{
	}

	/// <summary>
	/// Seconds the pointer has been held; reset on Start, End and ViewClose.
	/// </summary>
	private float mPressTime;
	/// <summary>
	/// Root of the open bubble, attached to the play screen; destroying it closes the bubble.
	/// </summary>
	private ZUIView mParentView;
	/// <summary>
	/// The frame screen inside mParentView; while it is non-null, Continue events do not build a
	/// second bubble.
	/// </summary>
	private ZUIScreen mFrameView;

	/// <summary>
	/// Raises the press event.
	/// </summary>
	/// <param name="p">P.</param>
	override protected internal bool OnPress(ZUIPointer p)
	{
		// On Start, any open parent view is destroyed, and mFrameView is cleared only when its
		// alpha has reached 0, for example after a HideHelpView fade-out.
		base.OnPress(p);
        
		if(p.state == (int)ZUIPressType.Start)
		{
			if(mParentView != null)
			{
				mParentView.DestroyImmediate();
				mParentView = null;
			}
            
			mPressTime = 0;

            
			if(mFrameView != null)
			{
				if(mFrameView.alpha == 0.0f)
				{
					mFrameView.DestroyImmediate();
					mFrameView = null;
				}
			}
		}
		else if (p.state == (int)ZUIPressType.Continue)
		{
			mPressTime += Time.deltaTime;
			// The threshold is a fraction of a frame, so in practice the first Continue event
			// after Start builds the bubble.
			if(mPressTime > __HELP_DRAW_TIME)
			{
				// Returns false while a frame exists, so holding the pointer never stacks more
				// bubbles.
				if(mFrameView != null)	return false;
                
				// The help row is keyed by the GameObject name, so a button must be named to match
				// a PN_M_HelpTable key.
				if(PN_M_HelpTable.hash.ContainsKey(name))
				{
					PN_M_HelpTable data = PN_M_HelpTable.hash[name];
					MakeHelpView(data);
				}
				else
				{
					Debug.Log ("~~~~~~~~ Help Error ~~~~~~~~~~");
					Debug.Log ("Button Name = " + name);
					// An unknown name logs the name and pauses the editor instead of showing a
					// bubble.
					Debug.Break();
				}
			}
		}
		else if(p.state == (int)ZUIPressType.End)
		{
			// Releasing destroys the parent view but leaves mFrameView set, so the next Start
			// decides from the frame alpha whether to clear it.
			mPressTime = 0;
			if(mParentView != null)
			{
				mParentView.DestroyImmediate();
			}
		}
		return true;
	}

	/// <summary>
	/// Hides the help view.
	/// </summary>
	public void HideHelpView()
	{
		if(mFrameView != null)
		{
			// Fades out only a frame that is fully shown and not already animating, so repeated
			// calls do not restart the fade.
			if(mFrameView.alpha == 1.0f && !mFrameView.transition.isPlaying)
			{
				PN_Motion.FadeOut(mFrameView, 0f, 0.1f);
			}
		}
	}
    
	/// <summary>
	/// Makes the help view.
	/// </summary>
	/// <param name="tHelpTable">T help table.</param>
	private void MakeHelpView(PN_M_HelpTable tHelpTable)
	{
		// The parent view has the button's size and is placed so its centre lines up with the
		// button's ortho position, minus the button's own location.
		mParentView = PN_SceneManager.GetPlayScreen().AddView<ZUIView>("Button name = " + name);
		mParentView.SetSize(size);
		// 場所調整
		Vector2 BasePosition = new Vector2(GetOrthoLocation().x, GetOrthoLocation().y);
		BasePosition.x -= (mParentView.size.x / 2.0f + location.x);
		BasePosition.y -= (mParentView.size.y / 2.0f + location.y);
		mParentView.SetLocation(BasePosition);
        
		// The frame screen is drawn at camera depth 99, above the catcher screen at 98 created
		// below.
		mFrameView = mParentView.AddView<ZUIScreen>("Help Screen");
		mFrameView.SetLocation(GetLocation());
		mFrameView.cameraPosition = location;
		mFrameView.SetCameraDepth(99.0f);
		ZUIImage tFrame = mFrameView.AddView<ZUIImage>("Help Frame");
		
		// Gap taken by the arrow; it is added to the frame size at the end so the screen also
		// covers the arrow.
		Vector2 tFrameCorrectOffset = new Vector2(0, 0);
		ZUIImage tArrowFrame = tFrame.AddView<ZUIImage>("Arrow Frame");
		tArrowFrame.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/contexthelp/", "base", typeof(Texture2D)) as Texture2D);
		
		// The catcher fills the whole play screen. Its location is the negated BasePosition, which
		// cancels the parent's offset. It does not pass clicks to its parent, so any tap outside
		// the bubble runs ViewClose.
		ZUIScreen tScreen = mParentView.AddView<ZUIScreen>("BlackScreenRoot");
		tScreen.SetSize(PN_SceneManager.GetPlayScreenSize());
		tScreen.SetCameraDepth(98f);
		tScreen.SetLocation(BasePosition.x * -1f, BasePosition.y * -1f);
		tScreen.interaction.enabled = true;
		tScreen.interaction.throwToParent = false;
		tScreen.SetOnClickDelegate(ViewClose);
		
		// disp_place chooses which side of the button the bubble opens on. 1–3 are below, 4 is the
		// right side, 6 the left side and 7–9 above. Cases 2 and 5 are set up identically. Any
		// other value leaves the default alignment and a zero gap.
		switch (tHelpTable.disp_place)
		{
		case 1:
			// 左下端
			mFrameView.AlignmentLeftBottom();
			mFrameView.AnchorLeftTop();

			tArrowFrame.AlignmentLeftTop();
			tArrowFrame.AnchorCenterTop();

			tFrame.SetLocationY(tFrameOffset+10);
			mFrameView.SetCenter(0.0f, 0.0f);
			tFrameCorrectOffset.y = tFrameOffset+10;
			tArrowFrame.SetLocation(size.x/2, -(tFrameOffset+10));

			break;

		case 2:
			// 下
			mFrameView.AlignmentCenterBottom();
			mFrameView.AnchorCenterTop();

			tArrowFrame.AlignmentCenterTop();
			tArrowFrame.AnchorCenterTop();
			
			tFrame.SetLocationY(tFrameOffset+10);
			mFrameView.SetCenter(0.5f, 0.0f);
			tFrameCorrectOffset.y = tFrameOffset+10;

			tArrowFrame.SetLocationY(-(tFrameOffset+10));

			break;

		case 3:
			// 右下

			mFrameView.AlignmentRightBottom();
			mFrameView.AnchorRightTop();

			tArrowFrame.AlignmentRightTop();
			tArrowFrame.AnchorCenterTop();
			
			tFrame.SetLocationY(tFrameOffset+10);
			mFrameView.SetCenter(0.5f, 0.0f);
			tFrameCorrectOffset.y = tFrameOffset+10;

			tArrowFrame.SetLocation(-size.x/2, -(tFrameOffset+10));

			break;


		case 4:
			// 右
			mFrameView.AlignmentRightCenter();
			mFrameView.AnchorLeftCenter();

			tArrowFrame.AlignmentLeftCenter();
			tArrowFrame.AnchorLeftCenter();
				
			tFrame.SetLocationX(tFrameOffset+15);
			mFrameView.SetCenter(0.0f, 0.5f);
			tFrameCorrectOffset.x = tFrameOffset+15;
			tArrowFrame.SetLocationX(-(tFrameOffset+15));
			// Side placements turn the arrow 90 or 270 degrees and use the wider 31-unit
			// horizontal gap.
			tArrowFrame.SetRotation(90);
			break;
		
		case 5: // 真ん中

			mFrameView.AlignmentCenterBottom();
			mFrameView.AnchorCenterTop();

			tArrowFrame.AlignmentCenterTop();
			tArrowFrame.AnchorCenterTop();
			
			tFrame.SetLocationY(tFrameOffset+10);
			mFrameView.SetCenter(0.5f, 0.0f);
			tFrameCorrectOffset.y = tFrameOffset+10;

			tArrowFrame.SetLocationY(-(tFrameOffset+10));
			
			break;

		case 6:
			// 左真ん中

			mFrameView.AlignmentLeftCenter();
			mFrameView.AnchorRightCenter();

			tArrowFrame.AlignmentRightCenter();
			tArrowFrame.AnchorRightCenter();
			
			mFrameView.SetCenter(1.0f, 0.5f);
			
			tFrameCorrectOffset.x = tFrameOffset+15;
			tArrowFrame.SetLocationX(tFrameOffset+15);
			tArrowFrame.SetRotation(270);
	
			break;

		case 7:

			mFrameView.AlignmentLeftTop();
			mFrameView.AnchorLeftBottom();

			tArrowFrame.AlignmentLeftBottom();
			tArrowFrame.AnchorCenterBottom();
			
			mFrameView.SetCenter(0.0f, 1.0f);
			tFrameCorrectOffset.y = tFrameOffset+10;

			// Placements above the button flip the arrow 180 degrees and put it below the frame.
			tArrowFrame.SetRotation(180);
			tArrowFrame.SetLocation(size.x/2, tFrameOffset+10);
			break;

		case 8:
			// 上
			mFrameView.AlignmentCenterTop();
			mFrameView.AnchorCenterBottom();

			tArrowFrame.AlignmentCenterBottom();
			tArrowFrame.AnchorCenterBottom();
			
			
			mFrameView.SetCenter(0.5f, 1.0f);
			
			tFrameCorrectOffset.y = tFrameOffset+10;
			
			tArrowFrame.SetRotation(180);
			tArrowFrame.SetLocationY(tFrameOffset+10);
			break;

		case 9:
			mFrameView.AlignmentRightTop();
			mFrameView.AnchorRightBottom();

			tArrowFrame.AlignmentRightBottom();
			tArrowFrame.AnchorCenterBottom();
			
			
			mFrameView.SetCenter(1.0f, 1.0f);
			
			tFrameCorrectOffset.y = tFrameOffset+10;
			
			tArrowFrame.SetRotation(180);
			tArrowFrame.SetLocation(-size.x/2, tFrameOffset+10);
			break;

		}

		tFrame.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/contexthelp/", "point", typeof(Texture2D)) as Texture2D);
		// Nine-slice border of 20 on each side, so the frame can stretch to fit the label without
		// distorting its corners.
		tFrame.SetBorder(20, 20, 20, 20);
		
		tFrame.SetDepth(-500);
		
		
		string tText = ChangeTag2Data(tHelpTable.help_text);
		ZUIFont tFont = PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont;
		ZUILabel tLabel = tFrame.AddView<ZUILabel>("Help Label");
		tLabel.SetColor(0xff390b00);
		tLabel.SetLocation(tFrameOffset, tFrameOffset);
		tLabel.SetText(tText);
		tLabel.SetFont(tFont);
		// The font size comes from tFrameOffset, 16, and not from tFontSize.
		tLabel.SetFontSize(tFrameOffset);
		// Labels wider than 520 are wrapped at 520 so the bubble keeps a fixed maximum width.
		if(tLabel.size.x > 520)
		{
			tLabel.SetLineWidth(520);
		}
		
		// Frame = label + 32, which is the 16 padding on each side. Example: a 300×40 label gives
		// a 332×72 frame.
		tFrame.SetSize(tLabel.size.x+32, tLabel.size.y+32);
		
		// With a vertical placement the screen becomes 332×98 (72+26) for that frame; with a
		// horizontal one it becomes 363×72.
		mFrameView.SetSize(tFrame.size + tFrameCorrectOffset);

		PN_Motion.FadeIn(mFrameView, 0.0f, 0.1f);
	}

	/// <summary>
	/// Adds the change word.
	/// </summary>
	/// <param name="tKey">T key.</param>
	/// <param name="tWoad">T woad.</param>
	public void AddChangeWord(string tKey, string tWoad)
	{
		// Registering a key twice keeps only the latest replacement.
		if(mChangeTextDictionary.ContainsKey(tKey))
		{
			mChangeTextDictionary.Remove(tKey);
		}
		mChangeTextDictionary.Add(tKey, tWoad);
	}

	/// <summary>
	/// Changs the tag2 data.
	/// </summary>
	/// <returns>The tag2 data.</returns>
	/// <param name="tText">T text.</param>
	private string ChangeTag2Data(string tText)
	{
		// The delegate captures tText, so each ChangeSort call rewrites the local text in place.
		System.Action<string, string> ChangeSort = 
			delegate(string before, string after){
			if(tText.Contains(before))
			{
				tText = tText.Replace(before, after);
			}
		};
	
		// ホーム画面のヘルプ
		if(tText.Contains("[Castle_LV]"))
		{
			tText = tText.Replace("[Castle_LV]", string.Empty + PN_Player.playerLevel);		// 拠点lv
		}
		if(tText.Contains("[Player_Name]"))
		{
			tText = tText.Replace("[Player_Name]", string.Empty + PN_Player.playerName);	//プレイヤー名
		}
		if(tText.Contains("[Fortress_Name]"))
		{
			tText = tText.Replace("[Fortress_Name]", string.Empty + PN_P_FortressData.current.name);
		}
		if(tText.Contains("[Fortress_LV]"))
		{
			tText = tText.Replace("[Fortress_LV]", string.Empty + PN_P_FortressData.current.level);
		}
		if(tText.Contains("[SP]"))
		{
			tText = tText.Replace("[SP]", string.Empty + PN_Player.playerSocialPoint);
		}
		if(tText.Contains("[Rapis]"))
		{
			tText = tText.Replace("[Rapis]", string.Empty + PN_Player.playerOrb);			//ラピス所持数
		}
		if(tText.Contains("[Area_Name]")) //エリア名[Area_Name] 
		{
			tText = tText.Replace("[Area_Name]", string.Empty + (PN_P_AreaData.GetByIndex(PN_Player.currentAreaNo)).name);
		}

		// Custom pairs run after the player tags but before the deck and skill tags, so a custom
		// value may itself contain those later tags.
		foreach(KeyValuePair<string, string> valuePair in mChangeTextDictionary)
		{
			if(tText.Contains(valuePair.Key))
			{
				tText = tText.Replace(valuePair.Key, valuePair.Value);
			}
		}


		if(tText.Contains("[Area_Explanation]")) //エリアの説明 [Area_Explanation]
		{
			tText = tText.Replace("[Area_Explanation]", "マギヤスが住んでる崖とかあるよ。\nエリアの説明。");
		}
		if(tText.Contains("[Stage_Explanation]")) //ステージの説明[Stage_Explanation]
		{
			tText = tText.Replace("[Stage_Explanation]", "まだまだ入口。\n敵も弱い。\nステージの説明。");
		}
		// The castle row for the current player level is read on every call, whether or not the
		// text uses a deck tag.
		PN_P_CastleData tCastleData = PN_P_CastleData.GetByLevel(PN_Player.playerLevel);
		if(tText.Contains("[Deck_Count]")) // [Deck_Count] デッキ数
		{
			tText = tText.Replace("[Deck_Count]", string.Empty + tCastleData.deckCount);
		}
		if(tText.Contains("Deck_Slot")) // [Deck_Slot] デッキ枠
		{
			tText = tText.Replace("[Deck_Slot]", string.Empty + tCastleData.deckSlotCount);
		}
		// Counts abilities across all castle categories, skipping a category when the map or its
		// entry is null. Example: two categories holding 3 and 2 give "5".
		System.Func<string> getPassiveSkillNum = delegate() {
			Dictionary<int, Dictionary<int, List<PN_P_CastleData.Ability>>> castleAbilitys = PN_P_CastleData.GetAbilityCompList();
			List<int> cabinetGroup = PN_P_CastleData.GetCategoryList();
			int count = 0;
			foreach(int cabinetType in cabinetGroup)
			{
				if(castleAbilitys == null || castleAbilitys[cabinetType] == null)	continue;
				count += castleAbilitys[cabinetType].Count;
			}
			return count.ToString();
		};
		// The passive count is always computed, even when the text has no matching tag.
		ChangeSort("[CPassive_Skill_Count]", getPassiveSkillNum());

		// Removes this whole prefixed phrase, tag included, from the text.
		ChangeSort("習得レイドサポート技：[Raid_Skill_Count]", string.Empty);
		return tText;
	}

	/// <summary>
	/// Views the close.
	/// </summary>
	/// <param name="p">P.</param>
	public void ViewClose(ZUIPointer p)
	{
		// Click handler of the catcher screen; it closes the bubble and resets the hold timer.
		if(mParentView != null)
		{
			mPressTime = 0;
			mParentView.DestroyImmediate();
		}
	}

	/// <summary>
	/// Creates the help button.
	/// </summary>
	/// <returns>The help button.</returns>
	/// <param name="tRoot">T root.</param>
	/// <param name="tName">T name.</param>
	public static PN_UI_HelpButton CreateHelpButton(ZUIView tRoot, string tName)
	{
		// A null name falls back to "pn_button", which then has to exist as a help table key for
		// OnPress to show anything.
		if(tName == null)	tName = "pn_button";
		PN_UI_HelpButton tButton = tRoot.AddView<PN_UI_HelpButton>(tName);
		tButton.AlignmentCenter();
		tButton.AnchorCenter();
		tButton.SetTexture(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(Texture2D)) as Texture2D);
		tButton.depth = -30.0f;
		tButton.SetLocation(0, 0);
		// The button covers the whole root and uses a dummy texture, so it acts as an invisible
		// press area; se -1 is assigned in place of a sound.
		tButton.SetSize(tRoot.size);
		tButton.se = -1;
		tButton.SetScale(1.0f);
		return tButton;
	}
}
