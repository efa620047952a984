/*
 * Loads a numbered area background from an asset bundle and builds a stack of full-screen layers,
 * each playing a SpriteStudio animation, that can be scrolled sideways together at per-layer
 * speeds. CreateAsync reads the bundle bytes, builds the bundle, hands it to Create, and then
 * unloads it. Create reads two CSV tables from the bundle: a name-to-folder table and an attribute
 * table of speed ratio and layer name. It fills mBG and mBS row for row, so index i in each array
 * refers to the same layer. SetLocation then reads those arrays until Destroy drops them along
 * with the view tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PN_AreaBackground
{
	public ZUIView	root = null;
	
	/// <summary>
	/// Layer views, one slot per attribute row, in row order.
	/// </summary>
	private ZUIView[]		mBG = null;
	/// <summary>
	/// Horizontal speed ratio of each layer, at the same index as mBG.
	/// </summary>
	private float[]			mBS = null;
	private SsSprite[]		mSprite = null;
	public PN_AreaBackground()
	{

	}

	public IEnumerator CreateAsync(
		ZUIView tParent,
		float tDepth,
		int tNumber
	)
	{
		// The d4 format pads the number to four digits, so 7 becomes
		// "Sprites/AreaBackground/@0007".
		string tPath = "Sprites/AreaBackground/@" + String.Format("{0,0:d4}", tNumber);
		byte[] tData = PN_Resources.LoadAssetBundleBinary (tPath);

		if (tData != null) {
			// CreateFromMemory builds the bundle asynchronously, and the yield waits for it to
			// finish.
			AssetBundleCreateRequest tABCR = AssetBundle.CreateFromMemory (tData);         
			yield return tABCR;

			if (tABCR.isDone) {
				Create(tParent, tDepth, tABCR.assetBundle);
				// Unload(false) frees the bundle but keeps the assets already loaded from it,
				// which the sprites built in Create still use.
				tABCR.assetBundle.Unload(false);
			}
		}

	}


	private bool Create(
		ZUIView tParent,
		float tDepth,
		AssetBundle tAssetBundle
	)
	{
		// Any earlier background is torn down first, so calling this again replaces it rather than
		// stacking a second one.
		Destroy();
		
		float tTime = Time.realtimeSinceStartup;

		int i, n;
		
		TextAsset txt;

		/* テーブル内容
		 * 名前、フォルダ名
		 */
		txt = (TextAsset)tAssetBundle.Load ("relation_table", typeof(TextAsset));
		// A missing table returns false before any view is built, leaving root null.
		if (!txt)
			return false;
		
		CSVObject table;
		table = new CSVObject (txt.text);
		n = table.Length;
		if (n <= 0)
			return false;
		
		//変換テーブルを作る
		Dictionary<string,string> tTable = new Dictionary<string,string>();
		for (i = 0; i < n; i++) {
			// Column 0 is the layer name and column 1 its folder; a repeated name makes
			// Dictionary.Add throw.
			tTable.Add (table.GetString (i, 0), table.GetString (i, 1));
		}
		
		txt = (TextAsset)tAssetBundle.Load ("attribute", typeof(TextAsset));
		if (!txt)
			return false;
		
		/* 移動速度比、アニメーション名
		 */
		table = new CSVObject (txt.text);
		n = table.Length;
		// An empty attribute table counts as success, but no root is made, so SetLocation does
		// nothing.
		if (n <= 0) {
			Debug.Log ("エリア背景展開にかかった時間:" + (Time.realtimeSinceStartup - tTime));
			return true;
		}

		root = tParent.AddView<ZUIView>();
		root.SetSize (1136, 640);
		root.AlignmentCenter ();
		root.AnchorCenter ();
		root.SetLocation (0, 0);
		root.SetCenter (0.5f, 0.5f);
		root.SetScale (1, 1, 0.01f);
		root.SetDepth(tDepth);
		


		mBG = new ZUIView[n];
		mBS = new Single[n];
		mSprite = new SsSprite[n];
		
		string tName, ssaName;
		SsAnimation Anim;
		
		for (i = 0; i < n; i++) {
			// Column 0 holds the speed ratio and column 1 the layer name, which is looked up in
			// the relation table.
			mBS[i] = table.GetFloat (i, 0);
			tName = table.GetString (i, 1);
			if(tTable.ContainsKey(tName)) {
				mBG [i] = root.AddView<ZUIView> ("Area Background " + i);
				mBG [i].SetSize (1136, 640);
				mBG [i].AlignmentCenter ();
				mBG [i].AnchorCenter ();
				mBG [i].SetLocation (0, 0);
				mBG [i].SetCenter (0.5f, 0.5f);
				mBG [i].SetScale (1, 1);
				// Depth -i gives each row its own depth, so row order in the table sets the
				// stacking order of the layers.
				mBG [i].SetDepth (-i);
				// For example, layer "sky" in folder "forest" loads "forest/sky_ssa".
				ssaName = tTable[tName] + "/" + tName + "_ssa";
				Anim = (SsAnimation)tAssetBundle.Load (ssaName, typeof(SsAnimation));
				// A missing animation is only logged, and the sprite is still created with a null
				// animation.
				if (Anim == null)
					Debug.Log ("◆---- 背景レイヤーが読み込めない:" + tName);
				// A layer whose name is missing from the table leaves a null slot in mBG, and
				// SetLocation skips nulls.
				mSprite [i] = OpenBackground (mBG [i], 0, 0, Anim);
			} else {
				Debug.Log("◆---- リレーションテーブルに名前が見つからない:" + tName);
			}
		}
		
		Debug.Log ("エリア背景展開にかかった時間:" + (Time.realtimeSinceStartup - tTime));
		
		return true;
	}

	public void Destroy()
	{
		if (root != null) {
			mSprite = null;
			mBS = null;
			mBG = null;
			root.DestroyImmediate ();
			root = null;
		}
	}

	//SpriteStudio背景を開く
	private SsSprite OpenBackground (ZUIView tBG, Single x, Single y, SsAnimation tAnimation)
	{
		var view = tBG.AddView<ZUIView> ("BG");
		view.AlignmentCenter ();
		view.AnchorCenter ();
		view.SetSize (1136, 640);
		view.SetCenter (0.5f, 0.5f);
		view.SetScale (1, 1, 1);
		view.SetLocation (x, y);
		view.SetDepth (0);
		SsSprite ss = view.gameObject.AddComponent<SsSprite> ();
		ss.Animation = tAnimation;
		ss.Speed = 1.0f;
		ss.PlayAtStart = false;
		ss.PlayCount = 0;
		ss.Play ();
		return ss;
	}

	//X座標の下限値、上限値を戻す
	public void GetLimit(ref float rX0, ref float rX1)
	{
		// The limits are fixed at ±103 and do not depend on the layers that were loaded.
		float limit = 103f;
		rX0 = -limit;
		rX1 = +limit;
	}

	//複数枚の背景を一挙移動させます。
	public void SetLocation(float x)
	{
		// Before a successful Create, or after Destroy, there are no layers to move.
		if (mBG == null)
			return;

		int i, n;
		n = mBG.Length;
		for (i = 0; i < n; i++) {
			// Each layer moves by x times its own ratio, so x = 100 puts a 0.5 layer at 50 and a
			// 1.0 layer at 100, while y stays 0.
			if (mBG[i] != null)
				mBG[i].SetLocation (x * mBS[i], 0);
		}
	}
}
