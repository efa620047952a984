/*
 * Builds and refreshes the top-right player status strip: five AP heart panels with marks, three
 * BP slots when raid is enabled, an AP recovery timer and an AP-free badge. Create must run first.
 * It loads the textures, lays out the views, slides the strip in and forces a full UpdateView.
 * UpdateView recovers AP and BP, refreshes the timer and badge, and redraws the marks only when a
 * value changed or a redraw is forced. UpdateProcessing needs only the timer label to exist, and
 * HideAnimation needs only mBase.
 */
#define DEBUG_CONFIGURATION
using System.Collections.Generic;


public class PN_UI_APAndBP
{
	/// <summary>
	/// Parent of every status view. Create builds it, and both the slide-in motion and
	/// HideAnimation move it.
	/// </summary>
	public ZUIView							mBase;

	// リソース
	private ZUIAtlas 						mNumberAtlas;

	// 自然回復時間
	private PN_UI_GeneralStringData			mApRecoverTimeLabel;

	// AP自然回復リソース
	private UnityEngine.Texture2D[]			mAPTexture = new UnityEngine.Texture2D[4]
	{
		null,
		null,
		null,
		null,
	};

	/// <summary>
	/// One mark per heart panel. SetAPMark shows or hides each mark by alpha; it does not swap
	/// textures.
	/// </summary>
	private ZUIImage[]						mAPMark = new ZUIImage[5]
	{
		null,
		null,
		null,
		null,
		null,
	};

	// AP消費ハートパネルリスト
	private List<ZUIImage>					mPanelList = new List<ZUIImage>();

	// AP無料
	private ZUIImage						mApFreeImage;


	// BP
	private UnityEngine.Texture2D[]			mBPTexture = new UnityEngine.Texture2D[2]
	{
		null,
		null
	};

	/// <summary>
	/// BP marks swap between the two mBPTexture entries: index 1 for filled slots and index 0 for
	/// the rest.
	/// </summary>
	private ZUIImage[]						mBPMark = new ZUIImage[3]
	{
		null,
		null,
		null
	};

	/// <summary>
	/// チュートリアルで表示を行ってよい状態か？
	/// </summary>
	public bool IsTutorialDisplayPemit
	{
		get
		{
			// AP and BP are drawn only once the tutorial has reached EditedTeam; before
			// that every public method here returns early.
			return PN_TutorialManager.Instance.currentStatus >= eTutorialStatus.EditedTeam;
		}
	}


	/// <summary>
	/// プレイヤーのAP BP 表示を作成する
	/// </summary>
	public void Create(ZUIView tParent, float tDepth)
	{
		// チュートリアルの状態に所により表示しない
		if (IsTutorialDisplayPemit == false)
		{
			return;
		}
	
		// AP BP 画像リソースを確保
		CreateImageResources();

		// 親View作成
		mBase = tParent.AddView<ZUIView>("Player Life And Aura");
		mBase.AlignmentRightTop();
		mBase.AnchorRightTop();
		mBase.SetLocation(-580, 0);		
		mBase.SetDepth(-20f);

		
		// 5つのハートパネルを作成
		for(int i = 0; i < 5; i++)
		{
			ZUIImage panelImage = mBase.AddView<ZUIImage>("AP Back " + (i + 1));
			panelImage.AlignmentLeftTop();
			panelImage.AnchorLeftTop();
			panelImage.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/ap_icon_back", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);

			// レイドの設定に合わせて表示位置を変更する。
			if (PN_Define.isRaidEnabled)
			{
				// Each panel sits one panel width to the right of the previous one. With raid on,
				// the row starts at x -110 instead of 50, which is 160 units further left.
				panelImage.SetLocation(-110 + panelImage.size.x * i, 15);
			}
			else
			{
				panelImage.SetLocation(50 + panelImage.size.x * i, 15);
			}
			
						
			mPanelList.Add(panelImage);
		}

		// クエスト説明のボタン設置
		if (mPanelList.Count > 0 && mPanelList[0] != null)
		{
			// ボタン作成
			PN_UI_HelpButton button = mPanelList[0].AddView<PN_UI_HelpButton>("pn_button");
			button.AlignmentLeftTop();
			button.AnchorLeftTop();

			// リソースセットアップ
			button.SetTexture(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);

			// 配置
			button.depth = -100f;
			button.SetLocation(0, 0);

			// ボタンのサイズ変更 (5つのハートパネルと一致させる)
			UnityEngine.Vector2 panelSize = mPanelList[0].size;
			// Multiplying by the panel count makes the help button span the whole row; e.g. five
			// panels 40 wide give a button 200 wide.
			panelSize.x *= mPanelList.Count;
			button.SetSize(panelSize);

			button.name = "AP_Icon";
			
			button.SetColliderScale(1.05f,1.5f);
		}
		
		
		// 5つのハートパネルの中身（マーク）を作成
		for(int i = 0; i < PN_Player.playerLifeMax; i++)
		{
			// Both mPanelList and mAPMark are indexed by i, so playerLifeMax is expected to be no
			// more than the five panels and five mark slots.
			mAPMark[i] = mPanelList[i].AddView<ZUIImage>("AP Mark " + i);			
			mAPMark[i].AlignmentCenter();
			mAPMark[i].AnchorCenter();
			mAPMark[i].SetLocation(0, 0);

			// 暫定処置
			mAPMark[i].SetTexture(mAPTexture[1]);
			mAPMark[i].SetDepth(-1 - i);			
		}

		// レイド仕様ONの場合のハートだけ作成
		if (PN_Define.isRaidEnabled)
		{
			// レイド時のみ作成
			ZUIImage rootBPImage = mBase.AddView<ZUIImage>("BP Back 1");
			rootBPImage.AlignmentLeftTop();
			rootBPImage.AnchorLeftTop();
			rootBPImage.SetLocation(100, 9);
			rootBPImage.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/bp_icon_back", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);

			// Each of the two extra backs is a child of the previous back at x 42. The three backs
			// therefore step 42 apart, which matches the 42 * i spacing of the marks.
			ZUIImage childrenBPImage1 = rootBPImage.AddView<ZUIImage>("BP Back 2");
			childrenBPImage1.AlignmentLeftTop();
			childrenBPImage1.AnchorLeftTop();
			childrenBPImage1.SetLocation(42, 0);
			childrenBPImage1.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/bp_icon_back", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);

			ZUIImage childrenBPImage2 = childrenBPImage1.AddView<ZUIImage>("BP Back 3");
			childrenBPImage2.AlignmentLeftTop();
			childrenBPImage2.AnchorLeftTop();
			childrenBPImage2.SetLocation(42, 0);
			childrenBPImage2.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/bp_icon_back", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);

			for(int i = 0; i < PN_Player.playerAuraMax; i++)
			{
				// All marks hang from the first back, so their x offsets of 0, 42 and 84 line them
				// up with the chained backs.
				mBPMark[i] = rootBPImage.AddView<ZUIImage>("BP Mark " + i);
				mBPMark[i].AlignmentLeftCenter();
				mBPMark[i].AnchorLeftCenter();
				mBPMark[i].SetLocation(42 * i, 0);

				// 暫定値
				mBPMark[i].SetTexture(mBPTexture[0]);
				mBPMark[i].SetDepth(-1 - i);
			}
		}

		// インアニメーション
		ZUIMotion motion		 = UnityEngine.ScriptableObject.CreateInstance<ZUIMotion>();
		motion.duration			 = 0.4f;
		motion.location.enabled	 = true;
		motion.location.SetStart(0.0f, -150.0f);
		motion.location.SetEnd(0.0f, 0.0f);
		motion.location.delay	 = 0.0f;
		motion.location.curve	 = ZUICurve.EaseOut;
		motion.location.place	 = ZUIPlace.RelativeAndReplace;
		mBase.transition.Play(motion);

		// AP/BPをアップデートする
		UpdateView(true);
		
		
		// AP自然回復時間表示を作成する
		CreateApRecoverTimeLabel(mBase);

		// AP無料時間なら表示するViewを作成する
		CreateAPFreeTimeLabel(mBase);
	}

	private bool CreateApRecoverTimeLabel(ZUIView tParent)
	{
		if (tParent == null)
		{
			return false;
		}
		
		mApRecoverTimeLabel = new PN_UI_GeneralStringData();		
		PN_UI_GeneralStringData.PN_UI_GeneralNumberDisc ZDic = new PN_UI_GeneralStringData.PN_UI_GeneralNumberDisc();

		ZDic.ParentView		 = tParent;
		ZDic.Color			 = 0xFFFFFFFF;
		ZDic.BoderSizeL		 = 14;
		ZDic.BoderSizeR		 = 14;
		ZDic.BoderSizeT		 = 0  ;
		ZDic.BoderSizeB		 = 0  ;
		ZDic.BaseTextureFullName	= "Textures/_Scene_Common/UI_Value_Base";
		ZDic.Location.x				= 260;
		ZDic.Location.y				= 20;
		ZDic.Size.x					= 100;					// ここで設定したサイズが、テキストの左上で合わせた場所から (Location) ここで合わせたサイズで伸縮してはみ出て行く。
		ZDic.Size.y					= 32;
		// The forced UpdateView in Create ran before this label existed. This text therefore stays
		// until the next UpdateProcessing or UpdateView call.
		ZDic.Text					= "00:00";
	
		mApRecoverTimeLabel.vf_Create(ZDic);

		return true;
	}

	/// <summary>
	/// AP無料表示部分作成
	/// </summary>
	/// <returns></returns>
	private bool CreateAPFreeTimeLabel(ZUIView tParent)
	{
		if (tParent == null)
		{
			return false;
		}


		// 画像作成.
		mApFreeImage = tParent.AddView<ZUIImage>("AP Free");
		if (mApFreeImage == null)
		{
			return false;
		}
		UnityEngine.Texture2D t = PN_Resources.Load("Textures/_Scene_Common", "AP0", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
		if (t == null)
		{
			return false;
		}

		mApFreeImage.SetTexture(t);
		mApFreeImage.SetLocation(311, 8.3f);
		// Created hidden. ApFreeImageUpDate reveals it during free AP time, but because it was
		// made after Create's forced UpdateView, it stays hidden until the next UpdateView.
		mApFreeImage.SetActive(false);
		mApFreeImage.AlignmentCenter();
		mApFreeImage.AnchorCenter();
		
		mApFreeImage.SetDepth(tParent.depth - 1);

		return true;
	}

	/// <summary>
	/// AP無料画像アップデート
	/// </summary>
	/// <returns></returns>
	private bool ApFreeImageUpDate()
	{
		if (mApFreeImage == null)
		{
			return false;
		}

		// 表示状態を取得
		bool isFreeTime = PN_Player.IsFreeApTime();
		bool nowActive  = mApFreeImage.GetActive();

		// 変更が必要かどうか?
		if (nowActive == isFreeTime)
		{
			return false;
		}

		// 表示状態を変更
		mApFreeImage.SetActive(isFreeTime);

		return true;
	}
	
	/// <summary>
	/// 自然回復時間表示のアップデート
	/// </summary>
	public bool	UpdateProcessing()
	{
		// Returns false until CreateApRecoverTimeLabel has run, for example when Create stopped at
		// the tutorial check.
		if (mApRecoverTimeLabel == null)
		{
			return false;
		}
		
		string nowTime = PN_Player.GetApRecoverIntevalTimeString();

		mApRecoverTimeLabel.vf_UpdateText(nowTime);

		return true;
	}

	

	// マークを設定する.
	private void SetAPMark(int v, int m)
	{
		// Marks below v become opaque and marks from v up to m become transparent; e.g. v 3 and m
		// 5 show marks 0 to 2 and hide marks 3 and 4.
		for (int i = 0; i < v; ++i)
		{
			mAPMark[i].SetAlpha(1.0f);
		}
		for (int i = v; i < m; ++i)
		{
			mAPMark[i].SetAlpha(0.0f);
		}
	}
	private void SetBPMark(int v, int m)
	{
		// Same split as SetAPMark, but done by texture; e.g. v 1 and m 3 give slot 0 the filled
		// texture and slots 1 and 2 the index 0 texture.
		for (int i = 0; i < v; ++i)
		{
			mBPMark[i].SetTexture(mBPTexture[1]);
		}
		for (int i = v; i < m; ++i)
		{
			mBPMark[i].SetTexture(mBPTexture[0]);
		}
	}

	/// <summary>
	/// APの減少時アニメーション
	/// </summary>
	public void PlayConsumeAnimation()
	{
		if (IsTutorialDisplayPemit == false)
		{
			return;
		}

		// ハートパネルのコピー
		ZUIImage copyPanel = mPanelList[PN_Player.playerLife - 1];

		// リソースコピーのView
		ZUIView copyView = copyPanel.GetParent().AddView<ZUIView>("AnimView");
		copyView.anchorX	 = copyPanel.anchorX;
		copyView.alignmentX	 = copyPanel.alignmentX;
		copyView.SetSize(copyPanel.GetSize());
		copyView.SetLocation(copyPanel.GetLocation());
		// The copy takes the panel's anchor, alignment, size, location and scale and sits one
		// depth lower, so the heart animation lines up with that panel.
		copyView.SetDepth(copyPanel.GetDepth() - 1);
		copyView.SetScale(copyPanel.scale.x, copyPanel.scale.y, copyPanel.scale.z);

		// アニメーション作成
		SsAnimation anime = PN_Resources.Load("Animation/UI/Heart", "hart_anime_ssa", typeof(SsAnimation)) as SsAnimation;
		SsSprite sprte =  PN_CommonUI.AddSprite(copyView, anime, 1);

		// 倍率を変更
		copyView.SetScale(0.6f);

		// アニメーション完了で自動消去
		sprte.DestroyAtEnd = true;
	}

	//------------------
	//
	//	リソース作成
	//
	//-------------------
	private void CreateImageResources()
	{
		//
		// 数値リソース
		//
		mNumberAtlas = UnityEngine.ScriptableObject.CreateInstance<ZUIAtlas>();
		mNumberAtlas.name = "Number";
		mNumberAtlas.SetTexture(PN_Resources.Load("Textures/_Scene_Common/", "UI_Player_Life_Number", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
		
		int i;
		// Digits 0 to 9 are cut from 22-wide cells, trimmed 4 on the left and 2 on the right; e.g.
		// digit 3 spans x 70 to 86. The slash is a separate 12-wide cut at x 225.
		float w = 22.0f;
		float h = mNumberAtlas.texture.height;
		
		for( i=0; i<10; i++)
		{
			mNumberAtlas.Add(i.ToString(), i*w+4.0f, 0.0f, w-6.0f, h);
		}
		
		mNumberAtlas.AddSource("/", 225.0f, 0.0f, 12.0f, h);
		

		//
		// AP
		//
		mAPTexture[0] = null;
		mAPTexture[1] = PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/ap_icon", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;

		//
		// BP
		//
		mBPTexture[0] = null;
		mBPTexture[1] = PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/bp_icon", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
	}
	
	//------------------
	//
	//	描画更新
	//
	//-------------------
	public void UpdateView(bool tUpdate)
	{
		if (IsTutorialDisplayPemit == false)
		{
			return;
		}

		// ダイアログ表示の段階でブーストになれないので保存しているデータは古い.
		// そのためAPBPを減らすイベントを差し込む事で、完全に終了した状態からのデータを基準に作る.
		int tOldAura = PN_Player.playerAura;
		// Both values are read before RecoverLifeAndAura so the comparisons below catch any
		// recovery it applied; e.g. life rising from 2 to 3 redraws the AP marks even when tUpdate
		// is false.
		int tOldLife = PN_Player.playerLife;

		PN_Player.RecoverLifeAndAura();

		UpdateProcessing();
		ApFreeImageUpDate();

		if (tOldLife != PN_Player.playerLife || tUpdate)
		{
			tOldLife = PN_Player.playerLife;
			int m = PN_Player.playerLifeMax;
			SetAPMark(tOldLife, m);
		}
		
		if (PN_Define.isRaidEnabled)
		{
			// レイド時のみ
			if (tOldAura != PN_Player.playerAura || tUpdate)
			{
				tOldAura = PN_Player.playerAura;
				int n = PN_Player.playerAuraMax;
				SetBPMark(tOldAura, n);
			}
		}
	}

	/// <summary>
	/// Plays on mBase, so Create must have built the strip first. When flg is true the strip ends
	/// at y -150; otherwise it ends at y +150, each after the given delay.
	/// </summary>
	public void HideAnimation(bool flg, float delay)
	{
		// アウトアニメーション.
		ZUIMotion motion		 = UnityEngine.ScriptableObject.CreateInstance<ZUIMotion>();
		motion.duration			 = 0.4f;
		motion.location.enabled	 = true;
		if(flg){
			motion.location.SetStart(0.0f, 0.0f);
			motion.location.SetEnd(0.0f, -150.0f);
		}else{
			motion.location.SetStart(0.0f, 0.0f);
			motion.location.SetEnd(0.0f, 150.0f);
		}
		motion.location.delay	 = delay;
		motion.location.curve	 = ZUICurve.EaseOut;
		motion.location.place	 = ZUIPlace.RelativeAndReplace;
		mBase.transition.Play(motion);
	}
}
