/*
 * Builds a modal window on a parent view with a dimming mask, a panel, a close button, a code text
 * field with a button beside it, and a scroll view with a custom vertical bar. Both buttons send
 * clicks to OnClicked, which notifies the owning title scene and destroys the window. Destroy sets
 * takingView to null, so later calls do nothing.
 */
using UnityEngine;

public class PN_TakingOver 
{
	const string commonPath = "Textures/_Scene_Common/";
	
	public ZUIView takingView;
	
	ZUITextField codeText;

	PN_Scene_0000_Title mOwner;

	//======================================================
	//		Constructor
	//======================================================
	public PN_TakingOver()
	{

	}

	public ZUIView Create(ZUIView tParent, PN_Scene_0000_Title tOwner)
	{
		// Passes a default depth of -10 to the full overload.
		return Create(tParent, -10, tOwner);
	}
	public ZUIView Create(ZUIView tParent, float tDepth, PN_Scene_0000_Title tOwner)
	{
		mOwner = tOwner;
		takingView = tParent.AddView<ZUIView>("TakingView");
		takingView.SetSize(tParent.GetSize());
		takingView.AlignmentLeftTop();
		takingView.AnchorLeftTop();
		
		ZUIImage tMaskImage = takingView.AddView<ZUIImage>("BGMaskImage");
		tMaskImage.AlignmentCenter();
		tMaskImage.AnchorCenter();
		tMaskImage.depth = -11;
		// The mask covers the whole window, so it sits over everything on the parent view beneath
		// the panel.
		tMaskImage.SetSize(takingView.size);
		tMaskImage.SetColor(0x99000000);

		ZUIView main = takingView.AddView<ZUIView>("main");
		main.depth = -12;
		main.SetSize(776, 494);
		main.AlignmentCenter();
		main.AnchorCenter();

		//背景の画像
		ZUIImage imgBase = AddImageView(main, "Sprites/99_Common/", "status_base_4_1", Vector2.zero, Vector2.zero, -1);
		imgBase.AlignmentCenter();
		imgBase.AnchorCenter();
		
		//閉じるボタン
		PN_Button closeButton = SetButton(main, "TextureNew/00.common/UI/dialog/", "btn_close", new Vector2(690,10), new Vector2(76,68), -3, OnClicked);
		closeButton.SetTutorialThresold(eTutorialStatus.Start);
		closeButton.name = "CloseButton";
		closeButton.identity = "CloseButton";
		
		//引き継ぎコード	
		codeText = main.AddView<ZUITextField>("text");
		codeText.SetSize(300, 50);
		codeText.SetLocation( 100, 15 );
		codeText.placeholder.SetSize(300, 40);
		codeText.placeholder.SetText("引き継ぎコード");
		codeText.placeholder.SetColor(0xfffffee7);
		codeText.placeholder.AlignmentLeftCenter();
		codeText.placeholder.AnchorLeftCenter();
		codeText.label.SetSize(300, 40);
		codeText.label.SetColor(0xfffffee7);
		codeText.label.AlignmentLeftCenter();
		codeText.label.AnchorLeftCenter();
		codeText.softwareKeyboardNoWait	= true;
		codeText.keyboardType = ZUITextField.ZUIKeyboardType.ASCIICapable;
		
		//引継ぎボタン
		PN_Button takingOverButton = SetButton(main, "Sprites/99_Common/", "btn_brown/btn_M_brown", new Vector2(0, 15), new Vector2(200, 50), -4, OnClicked);
		takingOverButton.SetTutorialThresold(eTutorialStatus.Start);
		// Places the button right after the text field: x = 100 + 300 = 400, y = 15. This
		// overrides the (0,15) given to SetButton.
		Vector2 newLocation = new Vector2( codeText.location.x + codeText.size.x, codeText.location.y );
		takingOverButton.SetLocation(newLocation);
		takingOverButton.AddLabel(PN_M_Label.Label("taking_over_title"));
		// This name is compared with p.name in OnClicked.
		takingOverButton.name = "TakingOverButton";
		takingOverButton.identity = "takingOverButton";
		
		
		SetScroller(main);	//スクロールビュー
		return takingView;
	}



	void SetScroller(ZUIView rootView)
	{
		ZUIScrollView scroller = rootView.AddView<ZUIScrollView>("BBS List");
		scroller.AlignmentCenterTop();
		scroller.AnchorCenterTop();
		// On the 776x494 panel the scroller is 676x374 at y 150. Its content is 100 taller (474),
		// which gives it room to scroll.
		scroller.SetSize( rootView.size.x - 100, rootView.size.y - 120);
		scroller.SetLocation( 0, 150 );
		scroller.contentView.SetSize( scroller.size.x, scroller.size.y + 100 );
		scroller.SetScalingEnabled(false);
		scroller.SetBounces(true);
		scroller.SetClipType(ZUIScreen.ZUIClipType.Soft);
		scroller.SetClipSoftness(0.0f, 16.0f);
		scroller.SetMargin(0, 0, 16, 16);
		scroller.scrollBarIV.visible = false ;

		// The built-in bar is hidden above, and this separate bar on the panel is attached as the
		// scroller's bar.
		PN_UI_ScrollBarV tScroll = new PN_UI_ScrollBarV(rootView, -5, -25, -20, 200);
		tScroll.scrollBar.AlignmentRightCenter();
		tScroll.scrollBar.AnchorRightCenter();
		scroller.SetScrollBarOV(tScroll.scrollBar);
		
		ZUILabel buyText = scroller.contentView.AddView<ZUILabel>("text");
		// The label's line width matches the content width, so its text wraps inside the scroll
		// area.
		buyText.SetLineWidth(scroller.contentView.size.x);
	}


	private ZUIImage AddImageView( ZUIView _rootView,string _path, string _name, Vector2 _location, Vector2 _size, float _depth)
	{
		ZUIImage	_view;
		Texture2D _tex;
		_view = _rootView.AddView<ZUIImage>(_name);
		// The texture loads through PN_Resources with the same name used for the view.
		_tex = PN_Resources.Load(_path, _name, typeof(Texture2D)) as Texture2D;
		
		_view.AlignmentLeftTop();
		_view.AnchorLeftTop();
		_view.SetTexture(_tex);
		
		_view.SetLocation(_location);
		
		// A size of Vector2.zero means the size is left unchanged.
		if(_size != Vector2.zero)
		{
			_view.SetSize(_size);
		}
		
		_view.SetDepth(_depth);		
		
		return _view;
	}

	private PN_Button SetButton( ZUIView _rootView, string _path, string _name, Vector2 _location, Vector2 _size, float _depth,ZUIInteraction.OnClickDelegate clickEvent){
		PN_Button button;
		
		// The texture loads before the button is created; the click delegate, size and location
		// are then applied in order.
		Texture2D _tex = PN_Resources.Load(_path, _name, typeof(Texture2D)) as Texture2D;
		button = _rootView.AddView<PN_Button>();
		button.depth = _depth;
		button.SetTexture(_tex);
		button.SetOnClickDelegate(clickEvent);
		button.SetSize(_size);
		button.SetLocation(_location);
		return button;
	}


	private ZUIImage addImage(ZUIView rootView, string _TexturePath, string _TextureName, string imageName){
		// Loads through Resources.Load with the path and name joined, not through PN_Resources
		// like the other helpers.
		Texture2D tex = Resources.Load(_TexturePath + _TextureName) as Texture2D;
		return addImage(rootView, tex, imageName);
	}

	private ZUIImage addImage(ZUIView rootView, Texture2D texture, string imageName){
		ZUIImage image = rootView.AddView<ZUIImage>(imageName);
		image.SetTexture(texture);
		return image;
	}

	private void OnClicked(ZUIPointer p)
	{
		Debug.Log("clickTest");
		Debug.Log("p.name = " + p.name);
		// Only pointer state 0 goes on to close the window; any other state returns with the
		// window still open.
		if(p.state != 0)
		{
			return;
		}
		// Either button name calls the owner's OnTalkingOverCancel, which returns the scene to
		// __GAME_START.
		if(p.name == "CloseButton")
		{
			mOwner.OnTalkingOverCancel();
		}
		if(p.name == "TakingOverButton")
		{
			mOwner.OnTalkingOverCancel();
		}
		// Any state-0 click destroys the window, whichever button raised it.
		Destroy();
	}

	public void Destroy()
	{
		if (takingView != null) {
			takingView.DestroyImmediate();
			takingView = null;
		}
	}

}
