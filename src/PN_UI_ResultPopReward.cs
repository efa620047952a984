/*
 * Animates one reward icon that pops up from a point and falls away. Create places an atlas sprite
 * with a random size and stores a rise motion and a fall motion. Start plays the rise, its finish
 * callback starts the fall, and the fall's finish callback destroys the icon. Create must be
 * called before Start.
 */
using UnityEngine;

public class PN_UI_ResultPopReward
{
	ZUIImage mIcon;
	
	int mSound;
	
	public PN_UI_ResultPopReward()
	{
	}
	
	/**
	 * @brief 生成
	 */
	public void Create( ZUIView tParent, ZUIAtlas tAtlas, Vector2 tPos, string tType, bool tLarge, int tSound )
	{
		// A value of 0 means Start plays no sound effect.
		this.mSound = tSound;
		
		mIcon = tParent.AddView<ZUIImage>( "ResultPopReward_" + tType );
		mIcon.AlignmentCenter();
		mIcon.AnchorCenter();
		mIcon.SetLocation( tPos );
		mIcon.SetAtlas( tAtlas, tType, true );
		mIcon.SetAlpha( 0f );
		
		if( tLarge )
		{
			// Large icons get a random scale from 0.7 to 0.9, others from 0.4 to 0.6.
			mIcon.SetScale( Random.Range(0.7f, 0.9f) );
		}
		else
		{
			mIcon.SetScale( Random.Range(0.4f, 0.6f) );
		}
		
		
		float TIME = 0.4f;
		// Both motions share these random values. With END_HEIGHT 250 the icon moves -250 in Y
		// while rising and 375 while falling, both times shifted by the same END_X.
		float END_HEIGHT = Random.Range(240f, 260f);
		float END_X = Random.Range(-100f, 100f);
		
		ZUIMotion m;
		
		//■浮上
		m = ScriptableObject.CreateInstance<ZUIMotion>();
		// A random delay of up to 0.5 s staggers icons created together, though Start plays the
		// sound at once.
		m.delay = Random.Range(0f, 0.5f);
		
		m.alpha.enabled = true;
		m.alpha.start = 0f;
		m.alpha.end = 1f;
		// Alpha reaches 1 in 0.2 s, half the 0.4 s move.
		m.alpha.duration = TIME * 0.5f;
		m.alpha.place = ZUIPlace.AbsoluteAndReplace;
		
		m.location.enabled = true;
		m.location.repeat = 0;
		m.location.start = new Vector2( 0f, 0f );
		m.location.end = new Vector2( END_X, -END_HEIGHT );
		m.location.duration = TIME;
		m.location.curve = ZUICurve.EaseOutCubic;
		m.location.place = ZUIPlace.RelativeAndReplace;
		
		mIcon.transition.Add( "up", m );
		
		//■下降
		m = ScriptableObject.CreateInstance<ZUIMotion>();
		
		m.alpha.enabled = true;
		m.alpha.start = 1f;
		m.alpha.end = 0f;
		// The fall fades out over 0.6 s while moving for 0.68 s.
		m.alpha.duration = TIME * 1.5f;
		m.alpha.curve = ZUICurve.EaseInCirc;
		m.alpha.place = ZUIPlace.AbsoluteAndReplace;
		
		m.location.enabled = true;
		m.location.repeat = 0;
		m.location.start = new Vector2( 0f, 0f );
		m.location.end = new Vector2( END_X, END_HEIGHT*1.5f );
		m.location.duration = TIME*1.7f;
		m.location.curve = ZUICurve.EaseInCubic;
		m.location.place = ZUIPlace.RelativeAndReplace;
		
		m.autoDestroy = true;
		
		mIcon.transition.Add( "down", m );
	}
	
	/**
	 * @brief アニメーション開始
	 */
	public void Start()
	{
		// The callback is registered before the rise plays, so its finish leads on to the fall.
		mIcon.transition.SetOnFinishDelegate( DelegateUpMoveFinish );
		mIcon.transition.Play( "up" );
		
		if( mSound != 0 )
		{
			PN_SoundADX.PlaySE( mSound );
		}
	}
	
	void DelegateUpMoveFinish( ZUITransition t )
	{
		mIcon.transition.Play( "down" );
		mIcon.transition.SetOnFinishDelegate( DelegateDownMoveFinish );
	}
	
	void DelegateDownMoveFinish( ZUITransition t )
	{
		// Ends the chain begun by Start: the callback is cleared, then the icon is destroyed.
		mIcon.transition.SetOnFinishDelegate( null );
		mIcon.Destroy();
	}
}
