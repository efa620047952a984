/*
 * Builds a loading screen that shows one monster's status beside a random tip for a given area,
 * and tears it down again. The public Create stores the area number, then the private Create
 * builds the view tree and runs the tip search: display settings for that area are filtered, tips
 * whose group matches any of them are gathered, and one is drawn at random. That tip supplies both
 * the hint text and the id of the monster shown. Every view is built under loadView, directly or
 * through SubView, so Destroy removes the whole screen in one call.
 */
using UnityEngine;
using System.Collections.Generic;

// リアル更新をした直後に固まるうえに、
// 更新処理にもかなりの負荷がかかってそうなので、メモリ使用量多めだがclass持たせて早く描画物を生成するように対処しました。

public class PN_UI_LongLoadCharacter
{
	//共通パス
	private const string commonPath = "Textures/_Scene_Common/";
	
	// 洞窟マスターの通し番号
	private int mAreaNum;
	
	// めも
	public ZUIView loadView;
	
	public PN_UI_LongLoadCharacter()
	{
	}
	
	/// <summary>
	/// Stores tAreaNum before building, because the tip search inside the private Create reads
	/// mAreaNum to pick display settings. A null parent returns null and leaves mAreaNum unchanged.
	/// </summary>
	public ZUIView Create(ZUIView tParent, int tAreaNum)
	{
		if (tParent == null)
		{
			return null;
		}
		// 洞窟マスターの通し番号取得
		mAreaNum = tAreaNum;
		return Create(tParent, -10.0f, true);
	}
	
	/// <summary>
	/// Builds the whole screen under tParent and returns the "NowLoading" view, not loadView.
	/// Destroy removes loadView, which also holds the name board and tips board, so they are
	/// removed with it.
	/// </summary>
	private ZUIView Create(ZUIView tParent, float tDepth, bool bPrivate)
	{
		if (tParent == null)
		{
			return null;
		}
		SsAnimation tAnim;
		tAnim = PN_Resources.Load("Animation/UI/Loading_s/","loading_s_ssa", typeof(SsAnimation)) as SsAnimation;
		
		// loadView takes the parent's full size. It is the single root that Destroy removes.
		loadView = tParent.AddView<ZUIView>("LoadView");
		loadView.SetSize(tParent.GetSize());
		loadView.AlignmentLeftTop();
		loadView.AnchorLeftTop();
		
		ZUIView LoadingView;
		LoadingView = loadView.AddView<ZUIView>("NowLoading");
		LoadingView.AlignmentRightBottom();
		LoadingView.AnchorRightBottom();
		LoadingView.SetLocation(-160, -40);
		
		LoadingView.SetDepth(tDepth);
		
		// ローディング追加
		SsSprite sp = LoadingView.AddComponent<SsSprite>();
		sp.Animation = tAnim;
		sp.PlayAtStart = false;
		sp.PlayCount = 0;
		sp.Play();
		
		ZUIView SubView = loadView.AddView<ZUIView>("SubView");
		SubView.AlignmentCenter();
		SubView.AnchorCenter();
		SubView.SetSize(580, 538);

		
		string st = string.Empty;
		// SetHintText always assigns st, to an empty string when no tip is found, and returns the
		// chosen tip record or null.
		PN_M_Master_Tips tipsData = SetHintText(out st);
		
		PN_P_MonsterData mMonseterData = GetEnableMonseterAtTips(tipsData);
		
		// With no tip there is no monster data. The method then returns early with only the
		// loading animation and an empty SubView under loadView, and Destroy still removes them.
		if (mMonseterData == null)
		{
			// とりあえず返した。エラー案件
			return LoadingView;
		}
		// Limit break, boost and level are set to their maxima here, before dps and hp are read
		// for the labels below. The Lv title also uses fullMaxLevel.
		mMonseterData.limitBreak = mMonseterData.master.limit_break_count_max;
		mMonseterData.boost = mMonseterData.maxBoostCount;		
		mMonseterData.level = mMonseterData.fullMaxLevel;
		
		Texture2D _CharTexture = PN_MonsterSprite.LoadTexture(mMonseterData.masterId,"full");
		ZUIImage CharView = addImage(SubView, _CharTexture, "CharView");
		CharView.AlignmentCenter();
		CharView.AnchorCenter();
		CharView.SetLocation(-190,-74);
		
		// レアリティ
		ZUIAtlas tAtlas = PN_Resources.Load("TextureNew/00.common/UI/rarity/rarity_large","rarity_large", typeof(ZUIAtlas)) as ZUIAtlas;
		ZUIImage RaretyImage;
		RaretyImage = CharView.AddView<ZUIImage>("Rarity");
		// The rarity is zero-padded to two digits, so rarity 5 selects the sprite
		// "rarity_large_05".
		RaretyImage.SetAtlas(tAtlas, "rarity_large_" + string.Format("{0:D2}", mMonseterData.rarity),true);
		RaretyImage.AlignmentCenterBottom();  
		RaretyImage.AnchorCenterBottom();
		RaretyImage.SetDepth(-20);
		RaretyImage.SetLocation(0,-10);

		ZUIImage charBase = SubView.AddView<ZUIImage>("Char Base");
		charBase.AlignmentCenter();
		charBase.AnchorCenter();
		charBase.SetLocation(-190,40);
		charBase.SetTexture(PN_Resources.LoadTexture("TextureNew/06.monster/UI/","char_base"));
		
		// ステータスボード追加
		ZUIImage StatusView;
		StatusView = addImage(SubView,"TextureNew/00.common/UI/dialog/","status_base", "status view");
		StatusView.AlignmentCenter();
		StatusView.AnchorLeftTop();
		StatusView.SetBorder(50,86,32,80);
		StatusView.SetSize(318, 146);
		StatusView.SetLocation(18,-117);

		ZUILabel LvTitleLabel = PN_CommonUI.CreateNormalLabel(StatusView, 26, PN_M_Label.Label("longload_lv") + mMonseterData.fullMaxLevel.ToString() + " ステータス" ,"Lv Title");
		LvTitleLabel.AlignmentLeftTop();
		LvTitleLabel.AnchorLeftTop();
		LvTitleLabel.SetLocation(26, 21);
		LvTitleLabel.SetDepth(-1);
		LvTitleLabel.SetColor(0xFFFFE26E);		
		
		ZUILabel PowerTitleLabel = PN_CommonUI.CreateNormalLabel(StatusView, 26, PN_M_Label.Label("longload_strength"),"Power Title");
		PowerTitleLabel.AlignmentLeftTop();
		PowerTitleLabel.AnchorLeftTop();
		PowerTitleLabel.SetLocation(26, 60);
		PowerTitleLabel.SetDepth(-1);
		PowerTitleLabel.SetColor(0xFFFFE26E);

		ZUILabel HpTitleLabel = PN_CommonUI.CreateNormalLabel(StatusView, 26, PN_M_Label.Label("longload_hp"),"Hp Title");
		HpTitleLabel.AlignmentLeftTop();
		HpTitleLabel.AnchorLeftTop();
		HpTitleLabel.SetLocation(26, 97);
		HpTitleLabel.SetDepth(-1);
		HpTitleLabel.SetColor(0xFFFFE26E);
		
		// The displayed strength is the dps, which holds the boost bonus, truncated to int. For
		// example, dps 1234.9 shows 1234.
		ZUILabel AttackLabel = PN_CommonUI.CreateNormalLabel(StatusView, 26, ((int)mMonseterData.dps).ToString(),"Attack Label");
		AttackLabel.AlignmentRightTop();
		AttackLabel.AnchorRightTop();
		AttackLabel.SetLocation(-72, 60);
		AttackLabel.SetDepth(-1);

		ZUILabel HpLabel = PN_CommonUI.CreateNormalLabel(StatusView, 26, mMonseterData.hp.ToString(),"Hp Label");
		HpLabel.AlignmentRightTop();
		HpLabel.AnchorRightTop();
		HpLabel.SetLocation(-72, 97);
		HpLabel.SetDepth(-1);


		// Added to loadView rather than SubView, so its position is relative to the full-size load
		// view.
		CreateMonsterName(loadView, -10.0f, -16, -187, mMonseterData);
		
		// TIPSボード追加
		ZUIImage TipsView = loadView.AddView<ZUIImage>("Tips View");
		TipsView.AlignmentCenter();
		TipsView.AnchorCenterTop();
		TipsView.SetTexture(PN_Resources.LoadTexture("TextureNew/00.common/UI/dialog/","loading_long"));
		TipsView.SetBorder(20,20,20,20);
		TipsView.SetSize(802, 108);
		TipsView.SetLocationY(106);
		
		ZUIFont tFont = PN_Resources.Load("Fonts/","PNFont_Seura", typeof(ZUIFont)) as ZUIFont;
		ZUILabel label = TipsView.AddLabel(st);
		label.AlignmentCenter();
		label.AnchorCenter();
		label.SetColor(0xFFFFFEE7);
		label.SetEffectType(ZUIRenderer.ZUIEffectType.None);
		label.SetFont(tFont);
		label.SetLineSpace(4);
		label.SetFontSize(22);
		label.SetLineWidth(640);
		
		// A monster whose evolution id is 0 gets the "evo02" badge, and any other id gets "evo01".
		if (mMonseterData.master.monster_id_of_evolution == 0)
		{
			ZUIImage evoImage = addImage(StatusView, "TextureNew/06.monster/UI/", "evo02", "next" );
			evoImage.AlignmentRightTop();
			evoImage.AnchorCenterTop();
			evoImage.SetLocationY(-20);
		}
		else
		{
			ZUIImage evoImage = addImage(StatusView, "TextureNew/06.monster/UI/", "evo01", "next" );
			evoImage.AlignmentRightTop();
			evoImage.AnchorCenterTop();
			evoImage.SetLocationY(-20);
		}
		return LoadingView;
	}
	
	// 関係：CreateRaretyImage
	private ZUIImage CreateRaretyImage(ZUIView tRoot, PN_P_MonsterData tMonster )
	{
		// Returns null, adding nothing, when either the monster or the root is null.
		if (tMonster == null)
		{
			return null;
		}
		
		if (tRoot == null)
		{
			return null;
		}
		// Aboutで使っていた。
		ZUIAtlas tAtlas = PN_Resources.Load(commonPath,"MonsterRarety68Atlas", typeof(ZUIAtlas)) as ZUIAtlas;
		
		ZUIImage RaretyImage;
		RaretyImage = tRoot.AddView<ZUIImage>("RaretyImage Icon");
		// The rarity is appended after a fixed "0", so rarity 3 gives the sprite name "Rarety_03".
		string st = "Rarety_0" + tMonster.master.rarity;
		RaretyImage.SetAtlas(tAtlas,st,true);
		RaretyImage.AlignmentCenterTop();
		RaretyImage.AnchorCenterBottom();
		RaretyImage.SetLocation(-10,20);
		RaretyImage.SetDepth(-1);
		return RaretyImage;
	}
	
	// 使用場所：Create(ZUIView tParent)
	private PN_P_MonsterData GetEnableMonseterAtTips(PN_M_Master_Tips tData)
	{
		// Builds fresh monster data from the tip's display_monster_id alone. A null tip yields
		// null.
		if (tData == null)
		{
			return null;
		}
		PN_P_MonsterData mic = new PN_P_MonsterData();
		mic.masterId = tData.display_monster_id;
		return mic;
	}
	
	private PN_P_MonsterData GetEnableMonseterAtRandom()
	{
		// Makes one entry for each enabled master monster, each with masterId 2, then draws one at
		// random. A null master list or no enabled monsters returns null.
		if (PN_M_MonsterData.list == null)
		{
			// エラー案件
			return null;
		}
		List<PN_P_MonsterData> idList = new List<PN_P_MonsterData>();
		
		int count = PN_M_MonsterData.list.Count;
		for (int i = 0; i < count; i++)
		{
			
			PN_M_MonsterData tMonster = PN_M_MonsterData.list[i];
			if (tMonster.enabled == false)
			{
				continue;
			}
			PN_P_MonsterData tData = new PN_P_MonsterData();
			// masterIdが０で見つからなく、「Loading Monster Unknown id」のエラー落ちが起きたので、「2」に変更しました
			tData.masterId = 2; 
			idList.Add(tData);
		}
		int Size = idList.Count;
		if (Size == 0 )
		{
			// エラー案件
			return null;
		}
		int rtest = UnityEngine.Random.Range(0, Size -1);
		// The drawn index is checked with PN_CommonUtility.RangeEqualOn against 0 to Size - 1, and
		// a failed check returns null instead of indexing.
		if(PN_CommonUtility.RangeEqualOn(0f, rtest,Size -1) == false)
		{
			return null;
		}
		return idList[rtest];
	}
	
	/* ここから -- Tipsサーチ */
	List<PN_M_Master_Tips_Display_Setting> GetEnableDisplaySetting()
	{
		// Never returns null. A null master list gives an empty list after a warning. Null
		// entries, and entries whose area_number differs from mAreaNum, are skipped, so mAreaNum
		// must be set before this runs.
		List<PN_M_Master_Tips_Display_Setting> tList = new List<PN_M_Master_Tips_Display_Setting>();
		if (PN_M_Master_Tips_Display_Setting.list == null)
		{
			Debug.LogWarning("PN_M_Master_Tips_Display_Setting.list is null");
			return tList;
		}
		foreach (PN_M_Master_Tips_Display_Setting tData in PN_M_Master_Tips_Display_Setting.list)
		{
			if (tData == null)
			{
				continue;
			}
			if (tData.area_number != mAreaNum)
			{
				continue;
			}
			tList.Add(tData);
		}
		return tList;
	}
	
	// 関係：IsEnableTipsSimple
	private bool IsEnableTipsSimple( PN_M_Master_Tips tDataA, PN_M_Master_Tips_Display_Setting tDataB)
	{
		// A tip matches a setting when both are non-null and the tip's
		// tips_display_setting_group_number equals the setting's group_number. For example, group
		// 3 matches only settings with group_number 3.
		if (tDataA == null)
		{
			return false;
		}
		if (tDataB == null)
		{
			return false;
		}
		if (tDataA.tips_display_setting_group_number != tDataB.group_number)
		{
			return false;
		}
		return true;
	}
	
	// 関係：IsEnableTipsSimple
	private bool IsEnableTips(PN_M_Master_Tips tDataA, List<PN_M_Master_Tips_Display_Setting> tDisplayList)
	{
		// Stops at the first matching setting, so GetTipsData adds a tip that matches several
		// settings only once.
		if (tDataA == null)
		{
			return false;
		}
		if (tDisplayList == null)
		{
			return false;
		}
		foreach (PN_M_Master_Tips_Display_Setting tDataB in tDisplayList)
		{
			if (tDataB == null)
			{
				continue;
			}
			if (IsEnableTipsSimple( tDataA, tDataB))
			{
				return true;
			}
		}
		return false;
	}
	
	// 関係：IsEnableTips
	private PN_M_Master_Tips GetTipsData( List<PN_M_Master_Tips_Display_Setting> tDisplayList)
	{
		// Filters the whole tips master through IsEnableTips and returns one match at random. Null
		// input, a null or empty master list, or no match returns null; the last three also log a
		// warning.
		if (tDisplayList == null)
		{
			return null;
		}
		List<PN_M_Master_Tips> tList = new List<PN_M_Master_Tips>();
		if (PN_M_Master_Tips.list == null)
		{
			Debug.LogWarning("PN_M_Master_Tips.list  is null");
			return null;
		}
		int Size = PN_M_Master_Tips.list.Count;
		if (Size == 0)
		{
			Debug.LogWarning("PN_M_Master_Tips.list Size is Zero");
			return null;
		}
		foreach (PN_M_Master_Tips tData_ in PN_M_Master_Tips.list)
		{
			if (tData_ == null)
			{
				continue;
			}
			if (IsEnableTips(tData_, tDisplayList) == false)
			{
				continue;
			}
			tList.Add(tData_);
		}
		int TipsSize = tList.Count;
		if (TipsSize == 0)
		{
			Debug.LogWarning("Tips Data UnMuch");
			return null;
		}
		// The int overload of Random.Range excludes its upper bound, so with 3 matching tips the
		// index is 0, 1 or 2.
		int rtest = UnityEngine.Random.Range(0, TipsSize);

		return tList[rtest];
	}
	
	// 組み込みで使用中 Createの中。
	private PN_M_Master_Tips SetHintText(out string  tHintText)
	{
		// tHintText is assigned on every path and is empty whenever no tip is chosen, so the
		// caller can use it even when the returned record is null.
		List<PN_M_Master_Tips_Display_Setting> tDisplaySetting = GetEnableDisplaySetting();
		if (tDisplaySetting == null)
		{
			tHintText = string.Empty ;
			return null;
		}
		if (tDisplaySetting.Count == 0)
		{
			Debug.LogWarning("PN_M_Master_Tips_Display_Setting Size is Zero");
			tHintText = string.Empty ;
			return null;
		} // ここまでは、おまじない
		
		// Tipsマスターの抽出
		PN_M_Master_Tips tTipsData = GetTipsData(tDisplaySetting);
		// Tipsマスターがとれなかった
		if (tTipsData == null)
		{
			// エラー
			tHintText = string.Empty;
			return null;
		}
		// テキスト格納しておく。
		tHintText = tTipsData.item_detail;
		
		// Create reads both the text and this record's display_monster_id from the same tip.
		return tTipsData;
		/* ここまで--Tipsサーチ */
	}
	
	/* 画像追加関数 */
	private ZUIImage addImage(ZUIView rootView, string _TexturePath, string _TextureName ,string imageName)
	{
		// The path and name are joined with no separator, so _TexturePath must end with "/", as
		// commonPath does. A null root returns null here, while the Texture2D overload below
		// expects a non-null root.
		if (rootView == null)
		{
			return null;
		}
		// image生成
		Texture2D texture = Resources.Load(_TexturePath + _TextureName) as Texture2D;
		return addImage(rootView,texture,imageName);
	}
	
	private ZUIImage addImage(ZUIView rootView,Texture2D texture,string imageName)
	{
		ZUIImage image = rootView.AddView<ZUIImage>(imageName);
		image.SetTexture(texture);
		return image;
	}
	
	private ZUIView CreateMonsterName(ZUIView tParent, float tDepth,float x ,float y ,
		PN_P_MonsterData mMonsterData
		)
	{
		// Builds the name board under tParent: a backing image, the battle-type icon, a name base
		// and the monster name label. A null parent or monster returns null without adding
		// anything.
		if (tParent == null)
		{
			return null;
		}
		if (mMonsterData == null)
		{
			return null;
		}
		// 名前の下地
		ZUIImage mNameView = tParent.AddView<ZUIImage>("NameBoard");
		mNameView.SetTexture(PN_Resources.Load("Textures/_Scene_Common/loading/name_title_01",typeof(Texture2D)) as Texture2D);
		mNameView.AlignmentCenter();
		mNameView.AnchorLeftTop();
		mNameView.SetDepth(tDepth);
		mNameView.SetSize(373 , 52);
		mNameView.SetBorder(30,30,10,10);

		mNameView.SetLocation(36+2, -190);
		
		ZUIAtlas tAtlas = PN_Resources.Load(commonPath,"MonsterBattleTypeIconAtlas", typeof(ZUIAtlas)) as ZUIAtlas;
		
		ZUIImage BattleTypeIcon;
		BattleTypeIcon = mNameView.AddView<ZUIImage>("BattleType Icon");
		// The icon sprite name comes from PN_CommonUtility.GetBattleTypeIconTextureName for the
		// monster's battleType.
		string st = PN_CommonUtility.GetBattleTypeIconTextureName(mMonsterData.battleType);
		BattleTypeIcon.SetAtlas(tAtlas,st,true);
		BattleTypeIcon.AlignmentLeftCenter();
		BattleTypeIcon.AnchorRightCenter();
		BattleTypeIcon.SetLocationX(0);
		BattleTypeIcon.SetDepth(-1);
		
		ZUIImage MonsterNameBase;
		MonsterNameBase = addImage(mNameView, commonPath,"name_base","MonsterNameBase");
		MonsterNameBase.SetDepth(0);
		MonsterNameBase.SetLocation(-5, -2);
		MonsterNameBase.SetBorder(100,100,0,0);
		MonsterNameBase.SetSizeX(373+5);
		
		ZUIFont tFont = PN_Resources.Load("Fonts/","PNFont_Kurokane", typeof(ZUIFont)) as ZUIFont;

		ZUILabel MonsterNameLabel = mNameView.AddView<ZUILabel>("Monster Name");
		MonsterNameLabel.AlignmentLeftCenter();
		MonsterNameLabel.AnchorLeftCenter();
		MonsterNameLabel.SetLocation(26,2);
		MonsterNameLabel.SetDepth(-1);
		MonsterNameLabel.SetFont(tFont);
		MonsterNameLabel.SetFontSize(24);
		MonsterNameLabel.SetColor(0xFFFFFEE7);
		MonsterNameLabel.SetText(mMonsterData.name);
		return mNameView;
	}
	
	public void Destroy()
	{
		// loadView is cleared after removal, so a second Destroy, or a Destroy before Create, does
		// nothing.
		if (loadView != null)
		{
			loadView.DestroyImmediate();
			loadView = null;
		}
	}
}
