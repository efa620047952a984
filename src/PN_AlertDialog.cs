/*
 * Builds a modal alert popup that dims the screen and shows a centred frame stacking an optional
 * title, an optional message, optional caller-built content and a row of buttons, then reports
 * which button closed it. The static Open overloads fill in defaults and call Create. The
 * seven-argument Create stores the texts and calls the layout Create, which measures each section
 * as it adds it to size the frame. A button click, or a press outside the frame when
 * cancelOnTouchOutside is set, stores a result and calls Close. Close plays the exit animations,
 * and OnFinish destroys the screen and invokes the alert delegate.
 */
using UnityEngine;

public class PN_AlertDialog
{
    /// <summary>
    /// The screen, dim image and window base are kept so that Close can animate them and OnFinish
    /// can destroy the screen; Close assumes Create has already set them.
    /// </summary>
    private ZUIScreen		mAlertScreen		= null;
	private ZUIImage		mAlertFadeImage		= null;
	private ZUIView			mAlertWindowBase	= null;

    /// <summary>
    /// Only one of these two is created per dialog, depending on whether windowTexture is set when
    /// Create runs.
    /// </summary>
    private ZUIImage mAlertWindowBaseCustomImage = null;    // カスタムウィンドウ用
    private PN_UI_WoodFrameWindow mAlertWindowBaseDefaultImage = null; // 窓枠ウィンドウ用
    
	/// <summary>
	/// Layout settings like these are read only by the layout Create, so they must be set before
	/// Create runs; changing them later has no effect on an open dialog.
	/// </summary>
	public float			topPadding		= 0.0f;
	public float			titleMargin		= 0.0f;
	public float			bottomPadding	= 0.0f;
	
	/// <summary>
	/// Read on each screen press, so it can be toggled while the dialog is open.
	/// </summary>
	public bool				cancelOnTouchOutside = false;
    public void SetCancelOnTouchOutside( bool tCancelOnTouchOutside ) {
        cancelOnTouchOutside = tCancelOnTouchOutside;
    }
	
    /// <summary>
    /// Receives the identity string and the result: the clicked button's index, or -1 for an
    /// outside-touch cancel or when no result was stored.
    /// </summary>
    public delegate void    OnAlertDelegate( string tIdentity, int tResult );
    private OnAlertDelegate mOnAlertDelegate = null;
    public OnAlertDelegate onAlertDelegate {
        get { return mOnAlertDelegate; }
        set { mOnAlertDelegate = value; }
    }
    public void SetOnAlertDelegate( OnAlertDelegate tOnAlertDelegate ) {
        onAlertDelegate = tOnAlertDelegate;
    }
	
	/// <summary>
	/// Given the frame view and the current top offset, it should add its view at that offset and
	/// return it, so the returned view's height and width can feed the layout.
	/// </summary>
	public delegate ZUIView	OnAlertContentDelegate( ZUIView tParent, float y );
	private OnAlertContentDelegate	mOnAlertContentDelegate = null;
	public OnAlertContentDelegate onAlertContentDelegate {
		get { return mOnAlertContentDelegate; }
		set { mOnAlertContentDelegate = value; }
	}
	public void SetOnAlertContentDelegate( OnAlertContentDelegate tOnAlertContentDelegate ) {
		onAlertContentDelegate = tOnAlertContentDelegate;
	}
	
	/// <summary>
	/// Overloads without a camera depth use 100, and single-button overloads wrap the label in a
	/// one-element array.
	/// </summary>
	public static PN_AlertDialog Open(ZUIView tParent, string tMessage, string tButton )
	{
        string[] _tButton = new string[] { tButton };
        return Open( tParent, 100, null, tMessage, _tButton, null, null );
	}
    public static PN_AlertDialog Open(ZUIView tParent, int tCameraDepth, string tMessage, string tButton)
    {
        string[] _tButton = new string[] { tButton };
        return Open(tParent, tCameraDepth, null, tMessage, _tButton, null, null);
    }
	public static PN_AlertDialog Open(ZUIView tParent, int tCameraDepth, string tMessage, string tButton, OnAlertDelegate tOnAlertDelegate )
	{
        string[] _tButton = new string[] { tButton };
        return Open( tParent, tCameraDepth, null, tMessage, _tButton, tOnAlertDelegate, null );
	}
    public static PN_AlertDialog Open( ZUIView tParent, string tMessage, string tButton, OnAlertDelegate tOnAlertDelegate )
    {
        string[] _tButton = new string[] { tButton };
        return Open( tParent, 100, null, tMessage, _tButton, tOnAlertDelegate, null );
	}
    public static PN_AlertDialog Open( ZUIView tParent, int tCameraDepth, string tTitle, string tMessage, string tButton, OnAlertDelegate tOnAlertDelegate )
    {
        string[] _tButton = new string[] { tButton };
        return Open( tParent, tCameraDepth, tTitle, tMessage, _tButton, tOnAlertDelegate, null );
	}
    public static PN_AlertDialog Open( ZUIView tParent, string tTitle, string tMessage, string tButton, OnAlertDelegate tOnAlertDelegate )
    {
        string[] _tButton = new string[] { tButton };
        return Open( tParent, 100, tTitle, tMessage, _tButton, tOnAlertDelegate, null );
	}
    public static PN_AlertDialog Open( ZUIView tParent, int tCameraDepth, string tTitle, string tMessage, string[] tButton, OnAlertDelegate tOnAlert )
    {
        PN_AlertDialog dialog = new PN_AlertDialog();
        dialog.Create( tParent, tCameraDepth, tTitle, tMessage, tButton, tOnAlert, null );
        return dialog;
    }
	public static PN_AlertDialog Open(ZUIView tParent, string tTitle, string tMessage, string[] tButton, OnAlertDelegate tOnAlert )
	{
		PN_AlertDialog dialog = new PN_AlertDialog();
        dialog.Create( tParent, 100, tTitle, tMessage, tButton, tOnAlert, null );
		return dialog;
	}
    public static PN_AlertDialog Open( ZUIView tParent, int tCameraDepth, string tTitle, string tMessage, string[] tButton, OnAlertDelegate tOnAlert, OnAlertContentDelegate tOnAlertContent )
    {
        PN_AlertDialog dialog = new PN_AlertDialog();
        dialog.Create(tParent, tCameraDepth, tTitle, tMessage, tButton, tOnAlert, tOnAlertContent);
        return dialog;
    }
    public static PN_AlertDialog Open(ZUIView tParent, string tTitle, string tMessage, string[] tButton, OnAlertDelegate tOnAlert, OnAlertContentDelegate tOnAlertContent )
    {
        PN_AlertDialog dialog = new PN_AlertDialog();
        dialog.Create(tParent, 100, tTitle, tMessage, tButton, tOnAlert, tOnAlertContent);
        return dialog;
    }
	
    /// <summary>
    /// Minimum frame width: the measured width is raised to this value if it is smaller.
    /// </summary>
    private float windowWidth = 64.0f;
	/// <summary>
	/// When set, a stretched image replaces the wood frame, and the image is never smaller than the
	/// texture.
	/// </summary>
	public UnityEngine.Texture	windowTexture 	= null;
    public void SetWindowWidth(float tWindowWidth)
    {
        windowWidth = tWindowWidth;
    }
    public void SetWindowTexture(Texture tWindowTexture)
    {
        windowTexture = tWindowTexture;
    }
    /// <summary>
    /// ウィンドウの位置を補正する
    /// </summary>
    private Vector2 windowLocation = Vector2.zero;
    public void SetWindowLocation(float x, float y)
    {
        // Offsets the window base, which moves the frame, its content and the background together.
        windowLocation = new Vector2(x, y);
    }

	/// <summary>
	/// Added on both sides horizontally, and at the top and bottom of the stacked content.
	/// </summary>
	public float			padding				= 32.0f;
	public float			messageMargin		= 24.0f;
	public float			contentMargin		= 24.0f;
	public float			buttonMargin		= 24.0f;

    /// <summary>
    /// 文字の大きさ
    /// </summary>
	public float			titleFontSize		= 48.0f;
	public float			messageFontSize		= 40.0f;
	public float			buttonFontSize		= 32.0f;

    /// <summary>
    /// ボタンのパラメータ
    /// </summary>
	public float			buttonPadding		= 16.0f;
	public float			buttonSpace			= 16.0f;
	public float			buttonWidth			= 160.0f;
	public float			buttonHeight		= 60.0f;

	public string 			titleLabel		= string.Empty;
    public void SetTitleLabel(string tTitleLabel)
    {
        titleLabel = tTitleLabel;
    }

    /// <summary>
    /// ダイアログ内のヘッダーイメージ
    /// </summary>
	public UnityEngine.Texture titleImage = null;
    public void SetTitleImage(Texture tTitleImage)
    {
        titleImage = tTitleImage;
    }

	public string messageLabel = string.Empty;
    public void SetMessageLabel( string tMessageLabel )
    {
        messageLabel = tMessageLabel;
    }

    /// <summary>
    /// ダイアログ内のメッセージ用のイメージ
    /// </summary>
	public UnityEngine.Texture messageImage = null;
    public void SetMessageImage(Texture tMessageImage)
    {
        messageImage = tMessageImage;
    }

	
	
    // ボタン名リストは、テキストベースで表示するときに使用する
	public string[]			buttonLabel		= null;
	public void SetButtonLabel( string[] tButtonLabel ) {
		buttonLabel = tButtonLabel;
	}
    // ボタンイメージは、イメージベースで表示するときに使用する
    public UnityEngine.Texture[] buttonImage = null;
    public void SetButtonImage(Texture[] tButtonImage)
    {
        buttonImage = tButtonImage;
    }
		
	/// <summary>
	/// Stays -1 unless a button click stores its index.
	/// </summary>
	private int				mResult			= -1;
	/// <summary>
	/// Never set by this class; it is passed back unchanged to the alert delegate.
	/// </summary>
	public string 			identity		= string.Empty;







	public void SetBottomPadding( float tBottomPadding ) {
		bottomPadding = tBottomPadding;
	}
	public void SetButtonSpace( float tButtonSpace ) {
		buttonSpace = tButtonSpace;
	}
	public void SetButtonMargin( float tButtonMargin ) {
		buttonMargin = tButtonMargin;
	}

	
	public void SetPadding( float tPadding ) {
		padding = tPadding;
	}
	public void SetTopPadding( float tTopPadding ) {
		topPadding = tTopPadding;
	}
	public void SetTitleMargin( float tTitleMargin ) {
		titleMargin = tTitleMargin;
	}
	
	
	public void SetMessageMargin( float tMessageMargin ) {
		messageMargin = tMessageMargin;
	}
	
	
	public void SetContentMargin( float tContentMargin ) {
		contentMargin = tContentMargin;
	}
	
	/// <summary>
	/// A non-empty title or message and a non-null button array clear the matching preset image, so
	/// text wins; a null or empty argument leaves a preset image in use.
	/// </summary>
	public void Create( ZUIView tParent, int tCameraDepth, string tTitle, string tMessage, string[] tButton, OnAlertDelegate tOnAlert, OnAlertContentDelegate tOnAlertContent )
	{
        this.titleLabel = tTitle;
        if (!string.IsNullOrEmpty(tTitle))
        {
            this.titleImage = null;
        }

        this.messageLabel = tMessage;
        if (!string.IsNullOrEmpty(tMessage))
        {
            this.messageImage = null;
        }

        this.buttonLabel = tButton;
        if (tButton != null)
        {
            this.buttonImage = null;
        }

        Create( tParent, tCameraDepth, tOnAlert, tOnAlertContent );
	}
    /// <summary>
    /// Builds all views in one pass, accumulating y for the vertical stack and taking the widest
    /// section as the frame width.
    /// </summary>
    public void Create(ZUIView tParent, int tCameraDepth, OnAlertDelegate tOnAlert, OnAlertContentDelegate tOnAlertContent)
    {
		ZUIScreen playScreen = PN_SceneManager.GetPlayScreen();
		// Tutorial input blocking is switched off before the dialog appears.
		PN_TutorialManager.Instance.SetTutorialInputBlock(false);

		// The screen is sized to the play screen and handles presses itself, so touches outside
		// the frame reach OnPress.
		mAlertScreen = tParent.AddView<ZUIScreen>("AlertScreen", "2D");
		mAlertScreen.AlignmentCenter();
		mAlertScreen.AnchorCenter();
		mAlertScreen.SetSize(playScreen.GetSize());
		mAlertScreen.colorFill = false;
        mAlertScreen.cameraDepth = tCameraDepth;
        mAlertScreen.interaction.enabled = true;
        mAlertScreen.interaction.throwToParent = false;
		mAlertScreen.SetOnPressDelegate( OnPress );
		
		// This full-screen image sits at depth 0 behind the window and fades in over 0.1 seconds.
		mAlertFadeImage = mAlertScreen.AddView<ZUIImage>("AlertFadeImage");
		mAlertFadeImage.AlignmentCenter();
		mAlertFadeImage.AnchorCenter();
		mAlertFadeImage.SetSize(mAlertScreen.GetSize());
		mAlertFadeImage.SetColor(0x7F000000);
		mAlertFadeImage.depth = 0.0f;
		{
			ZUITransition	t	= mAlertFadeImage.transition;
			ZUIMotion		m	= ScriptableObject.CreateInstance<ZUIMotion>();
			m.duration = 0.1f;
			{
                m.alpha.enabled = true;
                m.alpha.start = 0.0f;
                m.alpha.end = 1.0f;
                m.alpha.curve = ZUICurve.Linear;
                m.alpha.place = ZUIPlace.AbsoluteAndReplace;
			}
			t.Add("Alpha", m);
			t.Play("Alpha");
		}
		
		// The window base scales from 0.1 to 1.0 with ease-out, and OnPress ignores presses while
		// this transition plays.
		mAlertWindowBase = mAlertScreen.AddView<ZUIView>("AlertWindowBase");
		mAlertWindowBase.AlignmentCenter();
		mAlertWindowBase.AnchorCenter();
        mAlertWindowBase.SetSize(mAlertScreen.GetSize());
        mAlertWindowBase.SetLocation(this.windowLocation );
        mAlertWindowBase.SetDepth(-2.0f);
		{
			ZUITransition	t	= mAlertWindowBase.transition;
			ZUIMotion		m	= ScriptableObject.CreateInstance<ZUIMotion>();
			m.duration = 0.1f;
			{
                m.scale.enabled = true;
                m.scale.start = new Vector2(0.1f, 0.1f);
                m.scale.end = new Vector2(1.0f, 1.0f);
                m.scale.curve = ZUICurve.EaseOut;
                m.scale.place = ZUIPlace.AbsoluteAndReplace;
			}
			t.Play(m);
		}
        //カスタムウィンドウ用
        if (windowTexture != null)
        {
            // Its size is set only at the end, once the frame size is known.
            mAlertWindowBaseCustomImage = mAlertWindowBase.AddView<ZUIImage>("AlertWindowImageView");
            mAlertWindowBaseCustomImage.AlignmentCenter();
            mAlertWindowBaseCustomImage.AnchorCenter();
            mAlertWindowBaseCustomImage.SetTexture(windowTexture);
            mAlertWindowBaseCustomImage.SetColor(0xFFFFFFFF);
        }
        else
        {
            // ウッドウィンドウ用
			mAlertWindowBaseDefaultImage = new PN_UI_WoodFrameWindow(
				mAlertWindowBase,
                0.0f, 0.0f,
                0.0f,
                960.0f, 640.0f
			);
        }

        //枠の表面。
		ZUIView awf	= mAlertWindowBase.AddView<ZUIView>("AlertWindowFrame");
		// The frame's own interaction is enabled so that it can receive presses separately from
		// the screen.
		awf.AlignmentCenter();
		awf.AnchorCenter();
		awf.interaction.enabled = true;
		awf.interaction.throwToParent = false;
		
		// Wrap limit for labels: with a 640 screen width and padding 32, it is 640 - 32 - 32 - 16
		// = 560.
		float tWindowWidth = playScreen._w - padding - padding - 8 - 8;
		// Despite its name, this holds the widest section width and becomes the frame width.
		float tWindowHeight	= 0;

		// Running top offset: each section is placed at y and then y grows by its height.
		float y = padding + topPadding;
		// Set once any section is present, so margins go only between sections and never above the
		// first one, except for the title margin.
		bool need_margin = false;
		if( !string.IsNullOrEmpty( titleLabel ) || titleImage != null)
		{
			y +=  titleMargin;
			need_margin = true;
		}

		if( !string.IsNullOrEmpty( titleLabel ) )
		{
			ZUILabel spr		= awf.AddView<ZUILabel>("Title");
			spr.AlignmentCenterTop();
			spr.AnchorCenterTop();
			spr.SetLocation(0, y);
			spr.SetText( titleLabel );
			spr.SetFontSize(titleFontSize);
			spr.SetColor(0xFF390B00);
			// A label wider than the limit gets a line width, which can make it wrap.
			if(spr._w > tWindowWidth)
			{
				spr.SetLineWidth(tWindowWidth);
			}
			// Height is read after any wrap, so a wrapped title pushes the next section down.
			y += spr._h;
			if(spr._w > tWindowHeight)
			{
				tWindowHeight = spr._w;
			}
		}
		else if (titleImage != null)
		{
			ZUIImage spr		= awf.AddView<ZUIImage>("Title");
			spr.AlignmentCenterTop();
			spr.AnchorCenterTop();
			spr.SetLocation(0, y);
			spr.SetTexture(titleImage);
            spr.SetColor(0xFFFFFFFF);
			y += spr._h;
			if(spr._w > tWindowHeight)
			{
				tWindowHeight = spr._w;
			}
		}

		// Worked example with defaults, topPadding and titleMargin 0, and a 50-high title: y is
		// 32, the title ends at 82, and the message starts at 82 + 24 = 106.
		if( !string.IsNullOrEmpty( messageLabel ) || messageImage != null)
		{
			if(need_margin)
            {
				y +=  messageMargin;
            }
			need_margin = true;
		}

		if( !string.IsNullOrEmpty(messageLabel) )
		{
			ZUILabel spr		= awf.AddView<ZUILabel>("Message");
			spr.AlignmentCenterTop();
			spr.AnchorCenterTop();
			spr.SetLocation(0, y);
			spr.SetText( messageLabel );
			spr.SetFontSize(messageFontSize);
			spr.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
			spr.SetEffectColor(0xFF390B00);
			spr.SetColor(0xFFFFFEE7);
			spr.textAlignment = ZUILabel.ZUITextAlignment.Center;
			spr.encoding = true;
			if(spr._w > tWindowWidth)
			{
				spr.SetLineWidth(tWindowWidth);
			}
			y += spr._h;
			if(spr._w > tWindowHeight)
			{
				tWindowHeight = spr._w;
			}
		}
		else if (messageImage != null)
		{
			ZUIImage spr		= awf.AddView<ZUIImage>("Message");
			spr.AlignmentCenterTop();
			spr.AnchorCenterTop();
			spr.SetLocation(0, y);
			spr.SetTexture(messageImage);
			spr.SetColor(0xFFFFFFFF);
			y += spr._h;
			if(spr._w > tWindowHeight)
			{
				tWindowHeight = spr._w;
			}
		}
		
		// Content gets contentMargin only if something sits above it.
		if(tOnAlertContent != null)
		{
			if(need_margin)
			{
				y +=  contentMargin;
			}
			need_margin = true;
			// If the delegate returns null, only the margin is added to y and the width is
			// unchanged.
			ZUIView		spr		= tOnAlertContent( awf, y );
			if( spr != null )
			{
				y	+= spr._h;
				if(spr._w > tWindowHeight)
				{
					tWindowHeight = spr._w;
				}
			}
		}
		
		// The button margin applies if either labels or images exist, even though only one button
		// style is drawn.
		if( ( buttonLabel != null && buttonLabel.Length > 0 ) || (buttonImage != null && buttonImage.Length > 0) )
		{
			if(need_margin)
			{
				y +=  buttonMargin;
			}
			need_margin = true;
		}
		// Text buttons are used only when there are no button images; with images, labels go on
		// top of the images instead.
		if( buttonImage == null && buttonLabel != null && buttonLabel.Length > 0 )
		{
			int						max			= buttonLabel.Length;
			// Each slot is the button width plus half a space on each side. With 2 buttons,
			// spacing 16 and width 160, the slot is 176, the total is 352 and the first centre is
			// -88.
			float 	tButtonWidth 	= buttonSpace * 0.5f + buttonWidth + buttonSpace * 0.5f;
			float	tButtonTotalWidth 	= tButtonWidth * max;
			float 	tButtonX 				= -(tButtonTotalWidth * 0.5f) + tButtonWidth * 0.5f;
			PN_Button[]		spr				= new PN_Button[max];
            // Both variables load the same texture; the first button of a multi-button row is
            // assigned red, and every other button blue.
            UnityEngine.Texture2D		red			= PN_Resources.Load("Sprites/99_Common/btn_brown", "btn_M_brown", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
            UnityEngine.Texture2D		blue		= PN_Resources.Load("Sprites/99_Common/btn_brown", "btn_M_brown", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
			float 							maxButtonWidth		= buttonWidth;
			float							maxButtonHeight		= buttonHeight;
			
			for( int i = 0; i < max; ++i )
			{
				spr[i]		= awf.AddView<PN_Button>("Button");
				spr[i].SetTutorialThresold( eTutorialStatus.Start );
                // The button plays no sound of its own; OnClick here plays the click or cancel
                // sound instead.
                spr[i].se = -1;

				if( i == 0 && max > 1)
				{
					spr[i].SetTexture(red);
				}
				else
				{
					spr[i].SetTexture(blue);
				}
				spr[i].AlignmentCenterTop();
				spr[i].AnchorCenterTop();
                spr[i].SetSize(buttonWidth, buttonHeight);
				spr[i].SetLocation(tButtonX + tButtonWidth * i, y);
				// The index string is parsed back into the result in OnClick.
				spr[i].SetIdentity(string.Empty + i);
				spr[i].interaction.disableInTransition = true;
				spr[i].SetOnClickDelegate(OnClick);




				ZUILabel label = spr[i].AddView<ZUILabel>();
				label.AlignmentCenter();
				label.AnchorCenter();
				label.SetText(buttonLabel[i]);
				label.SetFontSize(buttonFontSize);
				label.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
				label.SetEffectColor(0xFF390B00);
				label.SetColor(0xFFFFFEE7);

				// A button must fit its label plus buttonPadding on each side, and every button
				// grows to the largest such size.
				float	tWidth	= buttonPadding + label.size.x + buttonPadding;
				float	tHeight	= buttonPadding + label.size.y + buttonPadding;
				if(tWidth > maxButtonWidth)
				{
					maxButtonWidth = tWidth;
				}
				if(tHeight > maxButtonHeight)
				{
					maxButtonHeight = tHeight;
				}
			}
			
			// Positions are recomputed with the widest button. A 200-wide label gives 232, a slot
			// of 248 and centres at -124 and 124 for two buttons.
			tButtonWidth 	= buttonSpace * 0.5f + maxButtonWidth + buttonSpace * 0.5f;
			tButtonTotalWidth 	= tButtonWidth * max;
			tButtonX 				= -(tButtonTotalWidth * 0.5f) + tButtonWidth * 0.5f;
			for( int i = 0; i < max; ++i )
			{
				spr[i].SetSize(maxButtonWidth, maxButtonHeight);
				spr[i].SetLocation(tButtonX + tButtonWidth * i, y);
			}
			// y grows by the buttonHeight field, not by the enlarged maxButtonHeight.
			y		+= buttonHeight;
			if(tButtonTotalWidth > tWindowHeight)
			{
				tWindowHeight = tButtonTotalWidth;
			}
		}
		else if(buttonImage != null && buttonImage.Length > 0)
		{
			// Image buttons keep their texture's size, and buttonSpace goes between buttons only,
			// not at the row's ends.
			int				max		= buttonImage.Length;
			PN_Button[]		spr		= new PN_Button[max];
			
			float tButtonTotalWidth		= 0.0f;
            float tButtonHeight = 0.0f;
			for( int i = 0; i < max; ++i )
			{
				spr[i]		= awf.AddView<PN_Button>("Button");
				spr[i].SetTutorialThresold( eTutorialStatus.Start );
                spr[i].se = -1;

				spr[i].SetTexture(buttonImage[i]);
				spr[i].AlignmentCenterTop();
				// Anchored at the left, so each x set later is the button's left edge.
				spr[i].AnchorLeftTop();


				// Each of the four states shows the whole texture unscaled; state 2, which
				// PN_Button uses for the press scale, is darkened to gamma 0.75, and state 3 to
				// 0.5.
				float tWidth  = buttonImage[i].width;
				float tHeight = buttonImage[i].height;
				spr[i].state[0].region = new Rect( 0, 0, tWidth, tHeight );
				spr[i].state[0].border = new RectOffset( 0, 0, 0, 0 );
				spr[i].state[0].scale  = new Vector2( 1.0f, 1.0f );
				spr[i].state[0].SetGamma(1.0f);

				spr[i].state[1].region = new Rect( 0, 0, tWidth, tHeight );
				spr[i].state[1].border = new RectOffset( 0, 0, 0, 0 );
				spr[i].state[1].scale  = new Vector2( 1.0f, 1.0f );
				spr[i].state[1].SetGamma(1.0f);

				spr[i].state[2].region = new Rect( 0, 0, tWidth, tHeight );
				spr[i].state[2].border = new RectOffset( 0, 0, 0, 0 );
				spr[i].state[2].scale  = new Vector2( 1.0f, 1.0f );
				spr[i].state[2].SetGamma(0.75f);

				spr[i].state[3].region = new Rect( 0, 0, tWidth, tHeight );
				spr[i].state[3].border = new RectOffset( 0, 0, 0, 0 );
				spr[i].state[3].scale  = new Vector2( 1.0f, 1.0f );
				spr[i].state[3].SetGamma(0.5f);

				spr[i].SetSize(tWidth, tHeight);
				spr[i].SetLocation(0, y);
				spr[i].SetIdentity(string.Empty + i);
				spr[i].interaction.disableInTransition = true;
				spr[i].SetOnClickDelegate(OnClick);
				
				// A label is added only for indices that have a non-empty entry, so the label
				// array may be shorter than the images.
				if(buttonLabel != null && i < buttonLabel.Length && !string.IsNullOrEmpty(buttonLabel[i]))
				{
					ZUILabel label = spr[i].AddView<ZUILabel>();
					label.AlignmentCenter();
					label.AnchorCenter();
					label.SetText(buttonLabel[i]);
					label.SetFontSize(buttonFontSize);
					label.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
					label.SetEffectColor(0xFF390B00);
					label.SetColor(0xFFFFFEE7);
				}

				tButtonTotalWidth	+= tWidth;
				if(i < max - 1)
				{
					tButtonTotalWidth	+= buttonSpace;
				}
				if(tHeight > tButtonHeight)
				{
					tButtonHeight = tHeight;
				}
			}
			// Widths 100 and 140 with spacing 16 total 256, so the buttons start at -128 and -12.
			float tButtonX = -tButtonTotalWidth * 0.5f;
			for( int i = 0; i < max; ++i )
			{
				// Shorter buttons are pushed down to be centred vertically: heights 60 and 80 give
				// the first button an offset of 10.
				float dy = (tButtonHeight - spr[i]._h) * 0.5f;
				spr[i].SetLocation(tButtonX, spr[i]._y + dy);
				tButtonX += spr[i]._w + buttonSpace;
			}
			y		+= tButtonHeight;
			if(tButtonTotalWidth > tWindowHeight)
			{
				tWindowHeight = tButtonTotalWidth;
			}
		}
		// After bottomPadding and the last padding, y is the frame's full height.
		y		+=  bottomPadding;
		y		+=  padding;
		
		// Padding is added to both sides of the widest section before clamping.
		tWindowHeight		= padding + tWindowHeight + padding;
		// The result is kept between windowWidth and the screen width minus 16; the upper bound is
		// checked last, so it wins if the two conflict.
		if(tWindowHeight < windowWidth)
		{
			tWindowHeight = windowWidth;
		}
		if(tWindowHeight > playScreen._w - 8 - 8)
		{
			tWindowHeight = playScreen._w - 8 - 8;
		}
		
		// The frame uses the clamped width and the full height y.
		awf.SetSize(tWindowHeight, y);
        if( windowTexture != null )
        {
            // The custom image takes, on each axis, the larger of its texture size and the frame
            // size.
            float tImageWidth = windowTexture.width;
            float tImageHeight = windowTexture.height;
            if (tWindowHeight > tImageWidth)
            {
                tImageWidth = tWindowHeight;
            }
            if (y > tImageHeight)
            {
                tImageHeight = y;
            }
            mAlertWindowBaseCustomImage.SetSize(tImageWidth, tImageHeight);
        }
        else
        {
			// The wood frame is created at 960 by 640 and resized here to exactly match the frame.
			mAlertWindowBaseDefaultImage.SetSize(tWindowHeight, y);
        }
		// This overwrites any delegate set earlier, including with null when no callback was
		// passed.
		mOnAlertDelegate = tOnAlert;
	}
	
	private void OnPress(ZUIPointer p)
	{
		// Presses that reach the screen close the dialog only when enabled.
		if(!cancelOnTouchOutside)
			return;
		
		// Presses while the window is still scaling in or out are ignored, which also blocks a
		// second Close during the exit animation.
		if(mAlertWindowBase != null)
		{
			if(mAlertWindowBase.transition.IsPlaying())
				return;
		}
		else
		{
			return;
		}
		// Pointer states 1 and 2 cancel; screen interaction is turned off so that further presses
		// do not restart Close.
		if( p.state == 1 || p.state == 2)
		{
			mResult = -1;	// キャンセルは　-1
            mAlertScreen.interaction.enabled = false;
			Close();
		}
	}

    private void OnClick(ZUIPointer p)
	{
		if(p.state == 0)
		{
			// Pointer state 0 parses the index set by SetIdentity.
			mResult = int.Parse(p.identity);
			
			// The image count takes priority over the label count, matching which button style was
			// drawn.
			int max = 0;
			if(buttonLabel != null)
			{
				max = buttonLabel.Length;
			}
			if(buttonImage != null)
			{
				max = buttonImage.Length;
			}
			// The last button of a multi-button row plays the cancel sound: with 2 buttons, index
			// 0 clicks and index 1 cancels, while a lone button always clicks.
			if(max == 1 || (mResult >= 0 && mResult < max - 1))
			{
				PN_SoundADX.PlaySE(PN_SoundADX.Click);
			}
			else
			{
				// キャンセル音。
				PN_SoundADX.PlaySE(PN_SoundADX.Cancel);
			}
			Close();
		}
	}
	
	public void Close()
	{
		// Reverses the opening animations over 0.1 seconds: the fade goes back to transparent and
		// the window scales down to 0.1.
		ZUITransition		f		= mAlertFadeImage.transition;
		ZUITransition		w		= mAlertWindowBase.transition;
		
		ZUIMotion			fm			= ScriptableObject.CreateInstance<ZUIMotion>();
		ZUIMotion			wm			= ScriptableObject.CreateInstance<ZUIMotion>();
		fm.duration = 0.1f;
		wm.duration = 0.1f;
		{
            fm.alpha.enabled = true;
            fm.alpha.start = 1.0f;
            fm.alpha.end = 0.0f;
            fm.alpha.curve = ZUICurve.Linear;
            fm.alpha.place = ZUIPlace.AbsoluteAndReplace;
			
            wm.scale.enabled = true;
            wm.scale.start = new Vector2(1.0f, 1.0f);
            wm.scale.end = new Vector2(0.1f, 0.1f);
            wm.scale.curve = ZUICurve.EaseOut;
            wm.scale.place = ZUIPlace.AbsoluteAndReplace;
		}
		f.Add("Alpha", fm);
		f.Play("Alpha");
		w.Add("Scale", wm);
		w.Play("Scale");
		// The finish handler is attached to the window's scale transition, so it runs once the
		// window has scaled down.
		w.SetOnFinishDelegate(OnFinish);
	}
	
	public void OnFinish(ZUITransition tTransition)
    {
		// The screen is destroyed before the callback, so the callback may safely open another
		// dialog.
		if(mAlertScreen != null)
        {
			mAlertScreen.Destroy();
            mAlertScreen = null;
		}
        // The callback receives the result stored before Close, or -1 if none was stored.
        if (mOnAlertDelegate != null)
        {
            mOnAlertDelegate(identity, mResult);
        }
    }

}
