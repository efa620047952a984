/*
 * Serves as the base for fortress-skill effects: Create stores the battle and the player fortress,
 * builds a "Ballet" root view with a "Figure" child under the given background, and then calls the
 * virtual Initialize, which subclasses override to start their work. PN_BalletMan.ProcessBallet
 * calls Action and destroys rootView's GameObject once Action returns false. Every coroutine runs
 * on rootView, so Destroy can stop them together. The loaders and the parameter properties read
 * the player fortress, so it must be set first.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PN_Ballet
{
	private const string SSA_PATH = "Sprites/FortressSkill/@{0:D4}";

	protected PN_Battle mOwner;

	public string ssa_path
	{
		get
		{
			if ( mPlayerFortress != null )
			{
				string tResult = string.Format( SSA_PATH, mPlayerFortress.mFortressData.master.skill_id );
				return tResult;
			}
			return null;
		}
	}

	public ZUIView rootView;
	public ZUIView figureView;
	public ZUIView shadowView;

	public ADXAudioSource	mSeSource = null;


	public PN_UnitFortress mPlayerFortress;

	protected SsSprite mSpriteObj;

	/// <summary>
	/// LoadSSA, LoadSSARoot and LoadParticle differ only in the prefix ("Animations/", none, or
	/// "Particle/") put before the asset name in the skill's bundle.
	/// </summary>
	protected SsAnimation LoadSSA( string tFileName )
	{
		SsAnimation tResult = PN_Resources.Load( ssa_path, "Animations/" + tFileName, typeof( SsAnimation ) ) as SsAnimation;
		return tResult;
	}

	protected SsAnimation LoadSSARoot( string tFileName )
	{
		SsAnimation tResult = PN_Resources.Load( ssa_path, tFileName, typeof( SsAnimation ) ) as SsAnimation;
		return tResult;
	}

	protected GameObject LoadParticle( string tFileName )
	{
		GameObject tResult = PN_Resources.Load( ssa_path, "Particle/" + tFileName, typeof( GameObject ) ) as GameObject;
		return tResult;
	}

	/// <summary>
	/// Maps the current fortress level through the table: levels 0 to 4 give 1, 5 to 9 give 5, and
	/// 10 to 11 give 10; negative levels and levels of 12 or more fall back to 1.
	/// </summary>
	protected int GetLevelSSAIndex()
	{
		int[] tIndexs = { 1, 1, 1, 1, 1, 5, 5, 5, 5, 5, 10, 10 };
		if ( 0 <= PN_P_FortressData.current.level && PN_P_FortressData.current.level < tIndexs.Length )
		{
			return tIndexs[ PN_P_FortressData.current.level ];
		}
		return 1;
	}

	/// <summary>
	/// Each getter dereferences mPlayerFortress, so it throws if called before Create; the integer
	/// values are widened to float.
	/// </summary>
	protected float parameterF1{ get{ return mPlayerFortress.mFortressData.skillParameterOfFloat[0]; } }
	protected float parameterF2{ get{ return mPlayerFortress.mFortressData.skillParameterOfFloat[1]; } }
	protected float parameterF3{ get{ return mPlayerFortress.mFortressData.skillParameterOfFloat[2]; } }
	protected float parameterF4{ get{ return mPlayerFortress.mFortressData.skillParameterOfFloat[3]; } }
	protected float parameterF5{ get{ return mPlayerFortress.mFortressData.skillParameterOfFloat[4]; } }
	protected float parameterI1{ get{ return mPlayerFortress.mFortressData.skillParameterOfInt[0]; } }
	protected float parameterI2{ get{ return mPlayerFortress.mFortressData.skillParameterOfInt[1]; } }
	protected float parameterI3{ get{ return mPlayerFortress.mFortressData.skillParameterOfInt[2]; } }
	protected float parameterI4{ get{ return mPlayerFortress.mFortressData.skillParameterOfInt[3]; } }
	protected float parameterI5{ get{ return mPlayerFortress.mFortressData.skillParameterOfInt[4]; } }

	public void Create( PN_Battle tOwner, ZUIView tBG, PN_UnitFortress playerFortress )
	{
		mOwner			= tOwner;
		mPlayerFortress	= playerFortress;

		rootView				= tBG.AddView<ZUIView>( "Ballet" );
		rootView.AlignmentCenterTop();
		rootView.AnchorCenter();
		rootView.SetCenter( 0.5f, 1.0f );
		rootView.SetScale( 1.0f, 1.0f, 1.0f );
		rootView.depth			= -30.0f;


		figureView				= rootView.AddView<ZUIView>( "Figure" );
		figureView.AlignmentCenterBottom();
		figureView.AnchorCenterBottom();
		figureView.SetCenter( 0.5f, 1.0f );
		figureView.SetScale( 1.0f, 1.0f, 0.1f );
		figureView.depth = 0.0f;


		Initialize();
	}

	virtual protected void Initialize()
	{
	}

	virtual public void makeBallet()
	{
	}

	virtual public bool Action()
	{
		return true;
	}

	virtual public void Destroy()
	{
		if ( rootView != null )
		{
			//コルーチン破棄
			Debug.Log( "destroy ballet" );
			rootView.StopAllCoroutines();
		}
	}

	/// <summary>
	/// Running on rootView means StopAllCoroutines in Destroy, or destroying rootView's GameObject,
	/// ends these coroutines; without rootView this returns null, and yielding that only waits one
	/// frame.
	/// </summary>
	protected Coroutine StartCoroutine( IEnumerator routine )
	{
		if ( rootView != null )
		{
			 return rootView.StartCoroutine( routine );
		}
		return null;
	}
	
	private void Update ()
	{
	
	}

}
