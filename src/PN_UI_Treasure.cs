/*
 * Shows four treasure counters as a chain of atlas icons with outlined number labels, and plays a
 * pickup effect that flies a sprite into one counter. AddEffect starts the flight and tags its
 * transition with the counter index. OnFinish reads that tag back, increments the battle's
 * treasure count, refreshes every label and pops that counter's label. In-flight transitions are
 * kept in a list so they can be paused, resumed, re-timed or destroyed together with the label
 * transitions. Create must run before any other method.
 */
using UnityEngine;
using System.Collections.Generic;

public class PN_UI_Treasure
{
	public PN_Battle owner;
	
	ZUIImage[] mImageView;
	ZUILabel[] mValueView;
	
	List< ZUITransition > mEffectList = new List<ZUITransition>();
	
	public PN_UI_Treasure()
	{
	}
	
	public void Create( PN_Battle tOwner, ZUIView tParent )
	{
		this.owner = tOwner;
		
		float uiScale = tOwner.uiScale;
		
		//■リソース生成
		CreateImageResources();
		
		// The order of img fixes the meaning of t and of tTreasure's entries elsewhere: 0 egg, 1
		// egg_rera, 2 treasurebox, 3 treasurebox_rera.
		int count = 4;
		mImageView = new ZUIImage[count];
		mValueView = new ZUILabel[count];
		
		ZUIView parent = tParent;
		string[] img = { "egg", "egg_rera", "treasurebox", "treasurebox_rera" };
		
		//■生成
		for( int i = 0; i < count; ++i )
		{
			mImageView[i] = parent.AddView<ZUIImage>( "TreasureIcon"+i );
			// Only the first icon is placed against the parent, at (545, 9) times uiScale. Each
			// later icon is added to the previous icon and placed 5 units from it.
			if( i == 0 )
			{
				mImageView[i].AlignmentLeftTop();
				mImageView[i].AnchorLeftTop();
				mImageView[i].SetLocation( 545f*uiScale, 9f*uiScale );
				mImageView[i].depth = -1f;
				mImageView[i].SetScale( uiScale );
				mImageView[i].SetCenter( 0f, 0f );
			}
			else
			{
				mImageView[i].AlignmentRightBottom();
				mImageView[i].AnchorLeftBottom();
				mImageView[i].SetLocation( 5f, 0 );
				mImageView[i].depth = 0f;
				mImageView[i].SetCenter( 0f, 1f );
			}
			
			mImageView[i].SetAtlas( owner.treasureAtlas, img[i], true );
			// The next icon is added to this one, chaining the four together.
			parent = mImageView[i];
			
			mValueView[i] = mImageView[i].AddView<ZUILabel>( "TreasureNum" );
			mValueView[i].AlignmentRightBottom();
			mValueView[i].AnchorRightBottom();
			mValueView[i].SetText( "0" );
			mValueView[i].SetFontSize( 20f );
			mValueView[i].SetEffectType( ZUIRenderer.ZUIEffectType.Outline );
			mValueView[i].SetEffectColor( 0xff000000 );
		}
	}
	
	void CreateImageResources()
	{
	}
	
	public void Update( int[] tTreasure )
	{
		// Reads exactly four entries, so tTreasure needs at least four.
		for( int i = 0; i < 4; ++i )
		{
			mValueView[i].SetText( tTreasure[i].ToString() );
		}
	}
	
	/**
	 * @brief 宝箱ゲット！エフェクト再生
	 */
	public void AddEffect( float sx, float sy, float s, int t )
	{
		ZUIImage image = owner.mRoot.AddView<ZUIImage>();
		image.AlignmentLeftTop();
		image.AnchorCenterBottom();
		image.SetCenter( 0.5f, 1f );
		// The flying sprite is named by the counter index plus 4, so t 2 selects sprite "6".
		image.SetAtlas( owner.treasureAtlas, (4+t).ToString(), true );
		image.depth = -52f;
		
		// The target is the icon's top-left corner in the root's pixels (icons 1 to 3 are placed
		// relative to their parent icon, so their location is not a root position).
		float ex = mImageView[t].GetAbsoluteArea().x - owner.mRoot.GetAbsoluteArea().x;
		float ey = mImageView[t].GetAbsoluteArea().y - owner.mRoot.GetAbsoluteArea().y;
		
		ZUITransition transition = image.transition;
		mEffectList.Add(transition);
		// Uses the battle speed so the flight stays in step with SetAllAnimationSpeed.
		transition.timeScale = owner.gameSpeed;
		
		//移動
		ZUIMotion m = ScriptableObject.CreateInstance<ZUIMotion>();
		m.duration = 0.8f;
		m.delay = 0f;
		
		m.location.enabled = true;
		m.location.start = new Vector2( sx, sy );
		m.location.end = new Vector2( ex, ey );
		m.location.place = ZUIPlace.AbsoluteAndReplace;
		m.location.curve = ZUICurve.EaseInOut;
		
		m.scale.enabled = true;
		// Scale shrinks from twice s to 1 over the 0.8 s flight, so s 1 starts at 2.
		m.scale.start = new Vector2( s*2f, s*2f );
		m.scale.end = Vector2.one;
		m.scale.place = ZUIPlace.AbsoluteAndReplace;
		m.scale.curve = ZUICurve.Linear ;
		
		//イベント通知
		transition.SetIdentity( t.ToString() );
		// The counter index travels as the identity string, and OnFinish parses it back.
		transition.SetOnFinishDelegate( OnFinish );
		transition.autoDestroy = true;
		
		transition.Add( "Location", m );
		transition.Play( "Location" );
	}
	
	/**
	 * @brief 宝箱獲得のイベント通知（ウインドウが開いたとき）
	 */
	public void OnFinish( ZUITransition tTransition )
	{
		// Drops the finished transition so later pause, replay and destroy calls skip it.
		if(mEffectList.Contains( tTransition ))
		{
			mEffectList.Remove(tTransition);
		}
		
		int t = int.Parse( tTransition.identity );
		
		//加算
		owner.treasure[t]++;
		// Refreshes all four labels from the battle's counts, not only the one incremented.
		Update( owner.treasure );
		
		//点滅
		tTransition = mValueView[t].transition;
		tTransition.timeScale = owner.gameSpeed;
		ZUIMotion m = ScriptableObject.CreateInstance<ZUIMotion>();
		m.duration = 0.4f;
		
		m.scale.enabled = true;
		// The label pops from scale 2 back to 1 over 0.4 s at the battle speed.
		m.scale.start = new Vector2( 2f, 2f );
		m.scale.end = Vector2.one;
		m.scale.place = ZUIPlace.AbsoluteAndReplace;
		m.scale.curve = ZUICurve.Linear ;
		
		tTransition.Add( "Scale", m );
		tTransition.Play( "Scale" );
	}
	
	public void DestroyAllEffect()
	{
		int tCount = mEffectList.Count;
		if( tCount != 0 )
		{
			for( int i = 0; i < tCount; ++i )
			{
				// Destroys each in-flight effect's GameObject at once, then empties the list.
				Object.DestroyImmediate( mEffectList[i].gameObject );
			}
			mEffectList.Clear();
		}
	}
	
	/**
	 * @brief アニメーション停止
	 */
	public void PauseAllAnimation()
	{
		int tCount = mEffectList.Count;
		for( int i = 0; i < tCount; ++i )
		{
			mEffectList[i].Pause();
		}
		
		tCount = mValueView.Length;
		for( int i = 0; i < tCount; ++i )
		{
			// Label transitions are paused as well, so a running pop freezes along with the
			// flights.
			mValueView[i].transition.Pause();
		}
	}
	
	/**
	 * @brief アニメーション再生
	 */
	public void StartAllAnimation()
	{
		int tCount = mEffectList.Count;
		for( int i = 0; i < tCount; ++i )
		{
			mEffectList[i].Replay();
		}
		
		tCount = mValueView.Length;
		for( int i = 0; i < tCount; ++i )
		{
			mValueView[i].transition.Replay();
		}
	}
	
	public void SetAllAnimationSpeed( float tSpeed )
	{
		int tCount = mEffectList.Count;
		for( int i = 0; i < tCount; ++i )
		{
			mEffectList[i].timeScale = tSpeed;
		}
		
		tCount = mValueView.Length;
		for( int i = 0; i < tCount; ++i )
		{
			mValueView[i].transition.timeScale = tSpeed;
		}
	}
}
