/*
 * Builds a startup loading screen with a fixed, mirrored character, a hint balloon, and a board
 * showing a random startup tip, then changes that tip on a timer. Create must run first, since it
 * sets loadView and mTipsLabel. After that, UpdateText, called repeatedly, restarts its timer
 * every 4.2 seconds and runs a coroutine on loadView that fades the label out, swaps in a new tip
 * and fades it back in. UpdateGetText uses the same timer but only returns the new text. Destroy
 * removes the whole tree.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PN_UI_LongLoadCharacter2
{
	//共通パス
	private const string commonPath = "Textures/_Scene_Common/";
	
	// めも
	public ZUIView loadView;
	
	// Tips関連
	private DateTime mBeginTime;
	private ZUILabel mTipsLabel;
	/// <summary>
	/// Milliseconds between tip changes: 1000 * 4.2 = 4200.
	/// </summary>
	private double mInterval = 1000 * 4.2;

	public PN_UI_LongLoadCharacter2()
	{
	}
	
	public ZUIView Create(ZUIView tParent)
	{
		if (tParent == null)
		{
			return null;
		}
		return Create(tParent, -10.0f);
	}
	
	public ZUIView Create(ZUIView tParent, float tDepth)
	{
		if (tParent == null)
		{
			return null;
		}
		loadView = tParent.AddView<ZUIView>("LoadView");
		loadView.SetSize(tParent.GetSize());
		loadView.AlignmentLeftTop();
		loadView.AnchorLeftTop();
		
		ZUIView LoadingView;
		LoadingView = loadView.AddView<ZUIView>("NowLoading");
		LoadingView.AlignmentRightBottom();
		LoadingView.AnchorRightBottom();
		LoadingView.SetLocation(-132, 3.6f);
		LoadingView.SetDepth(tDepth);
		
		ZUIView SubView = loadView.AddView<ZUIView>("SubView");
		SubView.AlignmentCenter();
		SubView.AnchorCenter();
		SubView.SetSize(580, 538);
		
		ZUIImage Character = SubView.AddView<ZUIImage>("Character");
		Character.AnchorCenter();
		Character.AlignmentCenter();
		Texture2D tCharaTexture = PN_Resources.Load("TextureNew/00.common/UI/chara/","chara_020403", typeof(Texture2D)) as Texture2D;
		Character.SetTexture(tCharaTexture);
		
		
		Character.SetSize(166,170);
		// The negative X scale mirrors the character, and the hint balloon and its label are built
		// as its children.
		Character.SetScale(-1,1);
		// 体 (378.9102, 260.2783) // 頭 (271.4645, 347.5261) //耳 ( -45.26449, 506.8861) //目 (415.8654, 356.1624) // 足 (481.3963, -188.3765)
		Character._x = -384.3931F;
		Character._y = 270.4858F;
		
		// Hint踊る鳥作成
		ZUIImage Hint = addImage(Character, "TextureNew/00.common/UI/balloon/", "balloon_05", "hint");
		Hint.AlignmentLeftTop();
		Hint.AnchorLeftTop();
		Hint.SetScale(1,1);
		Hint.SetReverseX(true);
		// これ以下は、ワザ描いたから、補正かけないと逆描画になります
		Hint.SetLocation(70,-34);
		// ステップ
		Hint.SetDepth(tDepth - 1);

		// ヒント文字追加
		ZUILabel vo = Hint.AddLabel("ヒント");
		vo.SetFontSize(22);
		vo.SetLineWidth(250);
		vo.SetEffectType(ZUIRenderer.ZUIEffectType.None);
		// This -1 X scale offsets the mirrored Character above it, so the hint text is not drawn
		// reversed.
		vo.SetScale(-1,1);
		vo.SetColor(0xFF390B00);

		// 白板の立て看板
		ZUIImage txtview = addImage(SubView, commonPath, "lodingstartup_txt_base", "txt");
		txtview.AlignmentCenterTop();
		txtview.AnchorCenterTop();
		txtview.SetDepth(1);
		txtview.SetLocation(0,500);
		
		string tText = GetHintText();
		mTipsLabel = txtview.AddLabel(tText);
		mTipsLabel.SetFontSize(25);
		mTipsLabel.SetLineWidth(600);
		mTipsLabel.SetScale(1,1);
		mTipsLabel.SetEffectType(ZUIRenderer.ZUIEffectType.None);
		mTipsLabel.SetColor(0xFFFFFFFF);
		mTipsLabel.SetLineSpace(4);
		mTipsLabel.SetLocation(0,2);
		return LoadingView;
	}
	
	
	/* ここから -- Tipsサーチ */
	public string GetHintText()
	{
		string tResultHint = string.Empty;
		
		// A null or empty startup tips list gives a fixed test string instead of a tip.
		if (PN_M_Master_StartupTips.list == null || PN_M_Master_StartupTips.list.Count == 0)
		{
			tResultHint = "テスト　テキストです・・・" ;
			return tResultHint;
		}
		List<PN_M_Master_StartupTips> tDisplaySetting = PN_M_Master_StartupTips.list;
		// The int overload of Random.Range excludes its upper bound, so every index from 0 to
		// Count - 1 can be drawn.
		int i = UnityEngine.Random.Range(0, tDisplaySetting.Count);
		tResultHint = tDisplaySetting[i].item_detail;

		return tResultHint;
	}
	
	private ZUIImage addImage(ZUIView rootView, string _TexturePath, string _TextureName ,string imageName)
	{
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
		if (rootView == null)
		{
			return null;
		}
		
		ZUIImage image = rootView.AddView<ZUIImage>(imageName);
		image.SetTexture(texture);
		return image;
	}
	
	public bool UpdateText()
	{
		// An unset DateTime has Second 0, so this branch starts the timer and reports no change.
		if (mBeginTime.Second == 0)
		{
			// 初回更新
			mBeginTime = DateTime.Now;
			return false;
		}
		
		DateTime tCurrent = DateTime.Now;
		TimeSpan mSpan = tCurrent - mBeginTime;
		
		// Until 4200 ms have passed, nothing happens. Once reached, the timer restarts and the
		// fade coroutine runs on loadView, which must still exist.
		if (mSpan.TotalMilliseconds < mInterval)
		{
			return false;
		}
		// 時間更新
		mBeginTime = DateTime.Now;
		// ハイ変更
		loadView.StartCoroutine(TipsUpdate());
		return true;
	}
	
	public string UpdateGetText()
	{
		// Uses the same timing and the same mBeginTime as UpdateText, but returns text instead of
		// changing the label: a tip on the first call, null before the interval ends, and a new
		// tip after it.
		if (mBeginTime.Second == 0)
		{
			// 初回更新
			mBeginTime = DateTime.Now;
			return GetHintText();
		}
		
		DateTime tCurrent = DateTime.Now;
		TimeSpan mSpan = tCurrent - mBeginTime;
		
		if (mSpan.TotalMilliseconds < mInterval)
		{
			return null;
		}
		// 時間更新
		mBeginTime = DateTime.Now;
		// ハイ変更
		return GetHintText();
	}
	
	private IEnumerator TipsUpdate()
	{
		// Waits a frame at a time until the 0.1 s fade-out ends, so the text swap happens while
		// the label is faded out, then fades the new text in.
		PN_Motion.FadeOut(mTipsLabel, 0f, 0.1f);
		while (mTipsLabel.transition.IsPlaying())
		{
			yield return null;
		}
		mTipsLabel.SetText(GetHintText());
		PN_Motion.FadeIn(mTipsLabel,0f,0.1f);
		
	}
	
	public void Destroy()
	{
		if (loadView != null)
		{
			loadView.DestroyImmediate();
			loadView = null;
		}
	}
}
