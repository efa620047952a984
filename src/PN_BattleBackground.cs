/*
 * Builds a layered battle background from an asset bundle chosen by number. A table in the bundle
 * has one row per layer, giving a scroll factor and an animation name, and each row becomes a
 * scale view holding a location view holding a sprite. Create also adds a character scale view and
 * location view plus an effect view, which other code reaches through the Get...Layer methods.
 * SetScaleAndLocation applies one zoom to every scale view and shifts each location view by x
 * times that row's factor, which gives parallax. The async methods load the bundle, call Create or
 * Update, and then unload it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class PN_BattleBackground
{
	/// <summary>
	/// One entry per table row: [0] is the scale view and [1] is its child location view; rows
	/// skipped by the front-layer rule stay null.
	/// </summary>
	private ZUIView[][]		mBG;
	/// <summary>
	/// Horizontal scroll factor for each row, read from column 0.
	/// </summary>
	private float[]			mBS = null;
	private SsSprite[]		mSprite;
	private ZUIView[]		mCV;
	private ZUIView 		mEV;
	/// <summary>
	/// Number of the bundle currently shown; it is -1 after Destroy, so the next Update always
	/// rebuilds.
	/// </summary>
	private int	mNumber		= -1;

	public PN_BattleBackground()
	{
	}

	public IEnumerator CreateAsync( ZUIView tParent, float tDepth, int tNumber, float tGameScreenW, float tGameScreenH, float tCenterLocationY, float tSpeed, bool tFrontLayer )
	{
		// For example, number 7 gives "Sprites/BattleBackground/@0007".
		string tPath = "Sprites/BattleBackground/@" + string.Format( "{0,0:d4}", tNumber );
		byte[] tData = PN_Resources.LoadAssetBundleBinary( tPath );
		if ( tData != null )
		{
			AssetBundleCreateRequest tABCR = AssetBundle.CreateFromMemory( tData );
			yield return tABCR;

			if ( tABCR.isDone == true )
			{
				Create( tParent, tDepth, tNumber, tABCR.assetBundle, tGameScreenW, tGameScreenH, tCenterLocationY, tSpeed, tFrontLayer );

				// Unload(false) releases the bundle but leaves already loaded animations with the
				// sprites that use them.
				tABCR.assetBundle.Unload( false );
			}
		}
		// Without the art bundle the character and effect layers are still built (Update warns of the bundle).
		else
			Create( tParent, tDepth, tNumber, null, tGameScreenW, tGameScreenH, tCenterLocationY, tSpeed, tFrontLayer );
	}

	private bool Create( ZUIView tParent, float tDepth, int tNumber, AssetBundle tAssetBundle, float tGameScreenW, float tGameScreenH, float tCenterLocationY, float tSpeed, bool tFrontLayer )
	{
		// Destroy resets mNumber to -1, so Update cannot skip the rebuild; it also removes earlier
		// character and effect views.
		Destroy();

		Update( tParent, tDepth, tNumber, tAssetBundle, tGameScreenW, tGameScreenH, tCenterLocationY, tSpeed, tFrontLayer );

		// The character views copy the background scale views' size, location and pivot, so one
		// zoom keeps characters and backgrounds aligned.
		mCV = new ZUIView[2];
		mCV[0] = tParent.AddView<ZUIView>( "characher Glound Scale" );
		mCV[0].SetSize( 1440.0f, 960.0f );
		mCV[0].AlignmentCenterBottom();
		mCV[0].AnchorCenter();
		mCV[0].SetLocation( 0.0f, -140.0f );
		mCV[0].SetCenter( 0.5f, 0.78125f );
		mCV[0].SetScale( 1.0f, 1.0f );
		mCV[0].SetDepth( tDepth + -20.0f );

		mCV[1] = mCV[0].AddView<ZUIView>( "characher Ground Location");
		mCV[1].SetSize( 1440.0f, 960.0f );
		mCV[1].AlignmentCenter();
		mCV[1].AnchorCenter();
		mCV[1].SetLocation( 0.0f, 0 );
		mCV[1].SetCenter( 0.5f, 0.5f );
		mCV[1].SetScale( 1.0f, 1.0f );
		mCV[1].SetDepth( 0.0f );

		mEV = mCV[1].AddView<ZUIView>( "Effect Glound Location");
		mEV.SetSize( 1440.0f, 960.0f );
		mEV.AlignmentCenter();
		mEV.AnchorCenter();
		mEV.SetLocation( 0.0f, 0 );
		mEV.SetCenter( 0.5f, 0.5f );
		mEV.SetScale( 1.0f, 1.0f );
		mEV.SetDepth( tDepth + -120.0f );

		return true;
	}

	public IEnumerator UpdateAsync( ZUIView tParent, float tDepth, int tNumber, float tGameScreenW, float tGameScreenH, float tCenterLocationY, float tSpeed, bool tFrontLayer )
	{
		// Returns at once when this number is already shown; a missing bundle leaves the current
		// background as it is, whereas CreateAsync still builds the character layers.
		if ( mNumber == tNumber )
			yield break;

		string tPath = "Sprites/BattleBackground/@" + string.Format( "{0,0:d4}", tNumber );
		byte[] tData = PN_Resources.LoadAssetBundleBinary( tPath );
		if ( tData != null )
		{
			AssetBundleCreateRequest tABCR = AssetBundle.CreateFromMemory( tData );
			yield return tABCR;

			if ( tABCR.isDone == true )
			{
				Update( tParent, tDepth, tNumber, tABCR.assetBundle, tGameScreenW, tGameScreenH, tCenterLocationY, tSpeed, tFrontLayer );

				tABCR.assetBundle.Unload( false );
			}
		}
	}

	private bool Update( ZUIView tParent, float tDepth, int tNumber, AssetBundle tAssetBundle, float tGameScreenW, float tGameScreenH, float tCenterLocationY, float tSpeed, bool tFrontLayer )
	{
		if ( tAssetBundle == null )
		{
			Debug.LogWarning( "ＴＤ背景のアセットバンドルが読めない:" + tNumber );
			return false;
		}

		// A matching number means these layers already exist, so nothing is rebuilt.
		if ( mNumber == tNumber )
			return true;

		mNumber = tNumber;

		// Old layers are destroyed child-first, starting from the last row, before the new table
		// is read.
		if ( mBG != null )
		{
			mSprite = null;
			mBS = null;

			for ( int i = mBG.GetLength(0) - 1; 0 <= i; --i )
			{
				if ( mBG[i] == null )
					continue;

				for ( int k = mBG[i].Length - 1; 0 <= k; --k )
				{
					if ( mBG[i][k] != null )
					{
						mBG[i][k].DestroyImmediate();
						mBG[i][k] = null;
					}
				}
				mBG[i] = null;
			}
			mBG = null;
		}

		// ＴＤ背景情報取得
		string tName = string.Format( "{0:D4}", tNumber );
		// The table asset is named by the number padded to four digits, for example "0007".
		TextAsset tTA = tAssetBundle.Load( tName, typeof( TextAsset ) ) as TextAsset;
		if ( tTA == null )
			return false;

		CSVObject tCSV		= new CSVObject( tTA.text );
		int tLength			= tCSV.Length;
		if ( tLength == 0 )
			return false;

		mBG					= new ZUIView[tLength][];
		mBS					= new float[tLength];
		mSprite				= new SsSprite[tLength];

		for ( int i = 0; i < tLength; ++i )
		{
			mBS[i]	= tCSV.GetFloat( i, 0 );
			// Rows with a factor up to 1 are always built; rows with a factor above 1 are built
			// only when tFrontLayer is set.
			if ( mBS[i] <= 1.0f || ( 1.0f < mBS[i] && tFrontLayer == true ) )
			{
				string tLayer	= tCSV.GetString( i, 1 );
				tLayer	= tLayer.Replace( "\n", string.Empty );
				tLayer	= tLayer.Replace( "\r", string.Empty );

				string tFlash	= tCSV.GetString( i, 2 );
				if ( string.IsNullOrEmpty( tFlash ) == false )
				{
					tFlash	= tFlash.Replace( "\n", string.Empty );
					tFlash	= tFlash.Replace( "\r", string.Empty );
				}

				// A name with no slash is used as both folder and file, so "cloud" becomes
				// "@cloud/cloud", while "sky/a" becomes "@sky/a"; "_ssa" is appended when loading.
				if ( tLayer.IndexOf( "/" ) < 0 )
				{
					tLayer = "@" + tLayer + "/" + tLayer;
				}
				else
				{
					tLayer = "@" + tLayer;
				}

				mBG[i]	= new ZUIView[2];

				mBG[i][0] = tParent.AddView<ZUIView>( "Background Scale " + i );
				mBG[i][0].SetSize( 1440.0f, 960.0f );
				mBG[i][0].AlignmentCenterBottom();
				mBG[i][0].AnchorCenter();
				mBG[i][0].SetLocation( 0.0f, -140.0f );
				mBG[i][0].SetCenter( 0.5f, 0.78125f );
				mBG[i][0].SetScale( 1.0f, 1.0f );
				mBG[i][0].SetDepth( tDepth - i );

				mBG[i][1] = mBG[i][0].AddView<ZUIView>( "Background Location" );
				mBG[i][1].SetSize( 1440.0f, 960.0f );
				mBG[i][1].AlignmentCenter();
				mBG[i][1].AnchorCenter();
				mBG[i][1].SetLocation( 0.0f, 0 );
				mBG[i][1].SetCenter( 0.5f, 0.5f );
				mBG[i][1].SetScale( 1.0f, 1.0f );
				mBG[i][1].SetDepth( 0.0f );

				SsAnimation tMotion = tAssetBundle.Load( tLayer + "_ssa", typeof( SsAnimation ) ) as SsAnimation;
				// A missing animation only logs a warning; the sprite is still created with a null
				// animation.
				if ( tMotion == null )
				{
					Debug.LogWarning( "◆---- 背景レイヤーが読み込めない:" + tLayer );
				}

				mSprite[i] = OpenBackground( mBG[i][1], 0.0f, 0.0f, tGameScreenW, tGameScreenH, tMotion, tSpeed );
			}
		}
		return true;
	}

	/// <summary>
	/// Removes the effect view first, then the character views, then the background rows; mNumber
	/// goes back to -1 so the same number can be loaded again.
	/// </summary>
	public void Destroy()
	{
		if ( mEV != null )
		{
			mEV.DestroyImmediate();
			mEV = null;
		}

		if ( mCV != null )
		{
			for ( int i = mCV.Length - 1; 0 <= i; --i )
			{
				if ( mCV[i] != null )
				{
					mCV[i].DestroyImmediate();
					mCV[i] = null;
				}
			}
			mCV = null;
		}

		if ( mBG != null )
		{
			mSprite = null;
			mBS = null;

			for ( int i = mBG.GetLength(0) - 1; 0 <= i; --i )
			{
				if ( mBG[i] == null )
					continue;

				for ( int k = mBG[i].Length - 1; 0 <= k; --k )
				{
					if ( mBG[i][k] != null )
					{
						mBG[i][k].DestroyImmediate();
						mBG[i][k] = null;
					}
				}
				mBG[i] = null;
			}
			mBG = null;
		}

		mNumber = -1;
	}

	private SsSprite OpenBackground( ZUIView tBG, float x, float y, float w, float h, SsAnimation tMotion, float tSpeed )
	{
		ZUIView child		= tBG.AddView<ZUIView>( "BG" );

		child.AlignmentCenter();
		child.AnchorCenter();
		// The sprite view is twice the game screen in each dimension; for example, 1136 × 640
		// becomes 2272 × 1280.
		child.SetSize( w * 2.0f, h * 2.0f );
		child.SetCenter( 0.5f, 0.5f );
		child.SetScale( 1.0f, 1.0f, 1.0f );
		child.SetLocation( x, y );
		child.SetDepth( 0.0f );

		SsSprite mono = child.gameObject.AddComponent<SsSprite>();
		mono.Animation	= tMotion;
		mono.Speed		= tSpeed;
		mono.PlayAtStart	= false;
		mono.PlayCount		= 0;
		mono.Play();

		return mono;
	}

	/// <summary>
	/// Scale views take s directly, and location views move by -x times the row's factor. With x =
	/// 100, a factor of 0.5 moves to -50, a factor of 0 stays fixed, and the character layer moves
	/// the full -100, like a factor of 1.
	/// </summary>
	public void SetScaleAndLocation( float s, float x, float y )
	{
		if ( mBG == null )
			return;

		for ( int i = 0, iLength = mBG.Length; i < iLength; ++i )
		{
			if ( mBG[i] != null )
			{
				if ( mBS[i] == 0.0f )
				{
					mBG[i][0].SetScale( s, s );
					mBG[i][1].SetLocation( 0.0f, y );
				}
				else
				{
					mBG[i][0].SetScale( s, s );
					mBG[i][1].SetLocation( -x * mBS[i], y );
				}
			}
		}
		if ( mCV != null )
		{
			if ( mCV[0] != null )
				mCV[0].SetScale( s, s );

			if ( mCV[1] != null )
				mCV[1].SetLocation( -x, y );
		}
	}

	/// <summary>
	/// These accessors return null until Create has run and after Destroy.
	/// </summary>
	public ZUIView GetScaleingLayer()
	{
		if ( mCV == null )
			return null;
 
		return mCV[0];
	}

	public ZUIView GetCharacterLayer()
	{
		if ( mCV == null )
			return null;
 
		return mCV[1];
	}

	public ZUIView GetEffectLayer()
	{
		return mEV;
	}

	/// <summary>
	/// Pause, Play and SetAnimationSpeed act on the sprite of every built row and skip rows that
	/// were filtered out.
	/// </summary>
	public void Pause()
	{
		if ( mSprite == null )
			return;

		for ( int i = 0, iLength = mSprite.Length; i < iLength; ++i )
		{
			if ( mSprite[i] != null )
			{
				mSprite[i].Pause();
			}
		}
	}

	public void Play()
	{
		if ( mSprite == null )
			return;

		for ( int i = 0, iLength = mSprite.Length; i < iLength; ++i )
		{
			if ( mSprite[i] != null )
			{
				mSprite[i].Play();
			}
		}
	}

	public void SetAnimationSpeed( float tSpeed )
	{
		if ( mSprite == null )
			return;

		for ( int i = 0, iLength = mSprite.Length; i < iLength; ++i )
		{
			if ( mSprite[i] != null )
			{
				mSprite[i].Speed = tSpeed;
			}
		}
	}
}
