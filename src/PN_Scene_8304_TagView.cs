/*
 * Builds a three-tab test: each tab is a 400x400 dark panel on the scene root holding two labels.
 * A manager keyed by button name shows one panel and hides the rest. The scene adds four buttons
 * and the manager; tab button clicks go to PN_8304_TabManager.OnClicked, and the back button
 * starts the sub-scene change to id 0.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PN_8304_TabChildBase
{
	protected ZUIImage mTabRoot;

	/// <summary>
	/// The base constructor runs before each derived constructor body, so mTabRoot exists when the
	/// derived class calls SetupLabel on it.
	/// </summary>
	public PN_8304_TabChildBase(PN_Scene_83_TestWelvorioBase root)
	{
		ZUIView uiRoot = root.root;

		mTabRoot = uiRoot.AddView<ZUIImage>( "TabRootView" );
		mTabRoot.SetSize( 400f, 400f );
		mTabRoot.AlignmentCenter();
		mTabRoot.AnchorCenter();
		mTabRoot.SetColor( 0xff222222 );
		mTabRoot.SetDepth( 30 );
	}
	
	public void Hide()
	{
		mTabRoot.SetActive( false );
	}
	
	public void Show()
	{
		mTabRoot.SetActive( true );
	}
}

[System.Serializable]
public class PN_8304_TabChild01 : PN_8304_TabChildBase
{
	/// <summary>
	/// C# runs this field initializer before the base constructor, so labelInfos is ready when the
	/// constructor body uses it.
	/// </summary>
	private TA_LabelInfo[] labelInfos = {
		new TA_LabelInfo("tab1_text1"    , 0f,  -12f, 48f, "tab1"            , 0xffffffff, ZUIRenderer.ZUIEffectType.Outline, 0xff0000ff, eTA_AnchorType.Center, eTA_AnchorType.CenterBottom),
		new TA_LabelInfo("tab1_text2"    , 0f, -100f, 48f, "おまえはもう死んでいる", 0xffffffff, ZUIRenderer.ZUIEffectType.Outline, 0xff0000ff, eTA_AnchorType.Center, eTA_AnchorType.CenterBottom),
	};
	
	public PN_8304_TabChild01(PN_Scene_83_TestWelvorioBase root) : base(root)
	{
		root.SetupLabel(mTabRoot, labelInfos);
	}
}


[System.Serializable]
public class PN_8304_TabChild02 : PN_8304_TabChildBase
{
	private TA_LabelInfo[] labelInfos = {
		new TA_LabelInfo("tab2_text1"    , 0f,  -12f, 48f, "tab2"   , 0xffffffff, ZUIRenderer.ZUIEffectType.Outline, 0xff0000ff, eTA_AnchorType.Center, eTA_AnchorType.CenterBottom),
		new TA_LabelInfo("tab2_text2"    , 0f, -100f, 48f, "ひでぶ" , 0xffffffff, ZUIRenderer.ZUIEffectType.Outline, 0xff0000ff, eTA_AnchorType.Center, eTA_AnchorType.CenterBottom),
	};
	
	public PN_8304_TabChild02(PN_Scene_83_TestWelvorioBase root) : base(root)
	{
		root.SetupLabel(mTabRoot, labelInfos);
	}
}

[System.Serializable]
public class PN_8304_TabChild03 : PN_8304_TabChildBase
{
	private TA_LabelInfo[] labelInfos = {
		new TA_LabelInfo("tab3_text1"    , 0f,  -12f, 48f, "tab3"    , 0xffffffff, ZUIRenderer.ZUIEffectType.Outline, 0xff0000ff, eTA_AnchorType.Center, eTA_AnchorType.CenterBottom),
		new TA_LabelInfo("tab3_text2"    , 0f, -100f, 48f, "うわらば", 0xffffffff, ZUIRenderer.ZUIEffectType.Outline, 0xff0000ff, eTA_AnchorType.Center, eTA_AnchorType.CenterBottom),
	};
	
	public PN_8304_TabChild03(PN_Scene_83_TestWelvorioBase root) : base(root)
	{
		root.SetupLabel(mTabRoot, labelInfos);
	}
}

[System.Serializable]
public class PN_8304_TabManager
{
	private Dictionary<string, PN_8304_TabChildBase> mTabChilds = new Dictionary<string, PN_8304_TabChildBase>();
	
	public PN_8304_TabManager(PN_Scene_83_TestWelvorioBase _root)
	{
		PN_8304_TabChild01 childView1 = new PN_8304_TabChild01(_root);
		PN_8304_TabChild02 childView2 = new PN_8304_TabChild02(_root);
		PN_8304_TabChild03 childView3 = new PN_8304_TabChild03(_root);
		
		// Keys match the tab button names, so a click's pointer name can be passed straight to
		// OnClicked.
		mTabChilds.Add( "tab_01btn",(PN_8304_TabChildBase)childView1 );
		mTabChilds.Add( "tab_02btn",(PN_8304_TabChildBase)childView2 );
		mTabChilds.Add( "tab_03btn",(PN_8304_TabChildBase)childView3 );
		
		// Hides all three panels and shows tab 1 as the starting tab.
		OnClicked( "tab_01btn" );
	}

	public void OnClicked(string key)
	{
		// Every panel is hidden first, then the one for key is shown; a key not in the dictionary
		// throws KeyNotFoundException after all panels are hidden.
		foreach( var child in mTabChilds )
		{
			child.Value.Hide();
		}
		mTabChilds[ key ].Show();
	}
}

public class PN_Scene_8304_TagView : PN_Scene_83_TestWelvorioBase {

		private PN_8304_TabManager mTabManager;

		/// <summary>
		/// Tab buttons are 120 wide at x 5, 125 and 245, so they sit edge to edge.
		/// </summary>
		private TA_ButtonInfo[] buttonInfos = 
		{
			new TA_ButtonInfo("tab_01btn" , "tab1"  ,  5f, 0f, 120f, 40f ,eTA_AnchorType.CenterTop, eTA_AnchorType.CenterTop),
			new TA_ButtonInfo("tab_02btn" , "tab2"  ,125f, 0f, 120f, 40f ,eTA_AnchorType.CenterTop, eTA_AnchorType.CenterTop),
			new TA_ButtonInfo("tab_03btn" , "tab3"  ,245f, 0f, 120f, 40f ,eTA_AnchorType.CenterTop, eTA_AnchorType.CenterTop),
			new TA_ButtonInfo("backScene" , "戻る"  , 65f, 0f, 120f, 40f ,eTA_AnchorType.LeftTop, eTA_AnchorType.LeftTop),
		};

		protected override void RemoveSubSceneController() { PN_Scene_83_Controller.RemoveScene(); }
		protected override void ChangeSubScene(int subSceneId) { PN_Scene_83_Controller.ChangeScene((PN_Scene_83_Controller.SCENE)subSceneId); }
		
		protected override void OnAwake()
		{
			base.OnAwake();
			
			SetupButton(mRoot, buttonInfos);
			// The manager is created after the buttons, and its panels are added to the same root.
			mTabManager = new PN_8304_TabManager(this);
		}
		
		protected override void OnClicked(ZUIPointer p)
		{
			if (p.state != (int)ZUIEvent.State.Click) {
				return;
			}
			switch (p.name) {
			case "tab_01btn":
			case "tab_02btn":
			case "tab_03btn":
				mTabManager.OnClicked( p.name );
				break;
			case "backScene":
				StartCoroutine(IE_ChangeSubScene(0));
				break;
			}
		}
}
