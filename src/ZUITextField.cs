/*
 * A Unity text-entry view that keeps its string in mText and shows it through a label inside a
 * scrolling clipper, with a blinking cursor and a grey placeholder. On desktop, OnViewUpdate calls
 * ProcessKey each frame while the field is active. ProcessKey edits the text key by key with its
 * own key repeat, drives an IME composition overlay, and in single-line mode reports Return, Up
 * and Down through CallHandler. On iPhone and Android a tap instead opens a TouchScreenKeyboard,
 * which is polled each frame and copied back when it closes. Text changes go through UpdateLabel
 * then UpdateContentViewSize, and cursor moves end in SetCursorPosition, which scrolls the content
 * so the cursor stays visible; SetDefault must run first to build the clipper, label, placeholder
 * and cursor that most methods use without null checks.
 */
using UnityEngine;

public class ZUITextField : ZUIView {
	//=========================================================================
	// テキスト入力のサイクル | Cycle of Text Input
	// ------------------------------------------------------------------------
	// 1. OpenVirtualKeyboard() などで SoftwareKeyboard を開く  Open keyboard
	// 2. SoftwareKeyboard が自己管理で入力対応                 SoftwareKeyboard is in-charge
	// 3. 入力テキストが text プロパティに反映                  Update text property
	// 4. SoftwareKeyboardClosed イベント                       Close keyboard
	//

	//=========================================================================
	public enum ZUITrigger {
		/// <summary>
		/// ProcessKey sends Return, Up and Down only from single-line fields; ReadVirtualKeyboard
		/// sends SoftwareKeyboardClosed whether the keyboard was finished or cancelled.
		/// </summary>
		Return  = 0,
		Up      = 1,
		Down    = 2,
		//
		SoftwareKeyboardClosed = 9,
	}

	//=========================================================================
	public enum ZUILineType {
		/// <summary>
		/// Single strips newlines from text and turns Return/Up/Down into events; Multi inserts
		/// newlines on Return and can wrap at the field width when autoReturn is on.
		/// </summary>
		Single = 0,
		Multi  = 1,
	}

	//=========================================================================
	// - https://developer.apple.com/library/ios/documentation/UIKit/Reference/UIKeyboard_Class/Reference/Reference.html
	//
	public enum ZUIKeyboardType {
		/// <summary>
		/// OpenMobileVirtualKeyboard maps each value one to one onto Unity's
		/// TouchScreenKeyboardType, and any other value falls back to Default there.
		/// </summary>
		Default                = 0,
		ASCIICapable           = 1,
		NumbersAndPunctuation  = 2,
		URL                    = 3,
		NumberPad              = 4,
		PhonePad               = 5,
		NamePhonePad           = 6,
		EmailAddress           = 7,
	}

	//=========================================================================
	public class ZUIEvent {
		/// <summary>
		/// view and textField hold the same field instance. identity is copied when the event is
		/// built, so later changes to the field's identity do not show in an event already sent.
		/// </summary>
		public GameObject gameObject;
		public ZUIView    view;
		public ZUITextField textField;
		public string     identity;
		//
		public ZUITrigger trigger;
		/// <summary>
		/// Cursor position in characters when the event was raised.
		/// </summary>
		public int        index;

		//
		public ZUIEvent(GameObject tGameObject, ZUITextField tTextField, ZUITrigger tTrigger, int tIndex) {
			//
			gameObject = tGameObject;
			view       = tTextField;
			textField  = tTextField;
			identity   = tTextField.identity;
			//
			trigger    = tTrigger;
			index      = tIndex;
		}
	}
	public delegate void OnActionDelegate(ZUIEvent e);

	//=========================================================================
	[SerializeField] [HideInInspector] private ZUIScrollView mClipper;
	[SerializeField] [HideInInspector] private ZUILabel      mLabel;
	[SerializeField] [HideInInspector] private ZUIImage      mCursor;
	//
	[HideInInspector]                  private int mCursorPosition;
	/// <summary>
	/// Cursor tint while IME composition is off; mCursorColorIME is used while it is on. ProcessKey
	/// applies the right one each frame.
	/// </summary>
	[SerializeField] [HideInInspector] private Color32 mCursorColor    = new Color32(0,   0, 0, 255);
	[SerializeField] [HideInInspector] private Color32 mCursorColorIME = new Color32(0, 255, 255, 255);
	//
	[SerializeField] [HideInInspector] private ZUILabel mPlaceholder;
	//
	// キーボードを開くタイミング
	public enum ZUIKeyboardWakeType {
		Normal = 0,//ドラッグとクリックの後
		Simple = 1,//クリックの後
	}
	/// <summary>
	/// Only read on mobile, by OnInnerPress and OnPrivateClick.
	/// </summary>
	public ZUIKeyboardWakeType virtualKeyboardWakeType = ZUIKeyboardWakeType.Simple;
	/// <summary>
	/// When false, a Normal-wake press must last at least 0.5 s without dragging before
	/// OnInnerPress opens the keyboard.
	/// </summary>
	public bool softwareKeyboardNoWait = true;

	//
	[SerializeField] [HideInInspector] private ZUILineType mLineType;
	[SerializeField] [HideInInspector] private string mText             = string.Empty;
	/// <summary>
	/// -1 means no limit, 0 forces empty text, and a positive value truncates in the text setter.
	/// </summary>
	[SerializeField] [HideInInspector] private int mMaximumLength       = -1;
	/// <summary>
	/// At most one character. When set, every non-newline character is drawn as it, and the virtual
	/// keyboard opens in secure mode.
	/// </summary>
	[SerializeField] [HideInInspector] private string mPasswordCode     = string.Empty;
	/// <summary>
	/// When true, the field takes desktop key input even without focus.
	/// </summary>
	[SerializeField] [HideInInspector] private bool mAlwaysReaction     = false;
	/// <summary>
	/// In Multi mode, wrap lines at the visible width instead of letting the content grow sideways.
	/// </summary>
	[SerializeField] [HideInInspector] private bool mAutoReturn         = true;

	//
	[SerializeField] [HideInInspector] private KeyCode mIMEKeyCode      = KeyCode.F1;
	//
	[SerializeField] [HideInInspector] private ZUIKeyboardType mKeyboardType;
	/// <summary>
	/// CallHandler calls mOnActionDelegate directly and sends mOnActionListener to mHandler by
	/// SendMessage; both run when both are set.
	/// </summary>
	[SerializeField] [HideInInspector] private GameObject mHandler;
	[SerializeField] [HideInInspector] private string mOnActionListener;
	private OnActionDelegate mOnActionDelegate;

	//
	private ZUIImage mImeBase;
	private ZUILabel mImeText;

	//
	private bool mKeyRepeatFlag;
	private float mKeyRepeatWait;
	private ZUITimer mTimer = new ZUITimer();
	/// <summary>
	/// mKT, mKB and mKE follow a Normal-wake press: time since the press, where it began, and
	/// whether it is still a tap rather than a drag.
	/// </summary>
	private ZUITimer mKT    = new ZUITimer();
	//
	private bool mActivate;
	/// <summary>
	/// Horizontal position in label units, set by MoveCursor. Repeated Up/Down moves aim at it, so
	/// the column is kept across shorter lines; JumpCursor does not update it.
	/// </summary>
	private float mCursorBinder;
	private Vector2 mKB = Vector2.zero;
	private bool mKE;

	//=========================================================================
	// https://developer.apple.com/library/ios/DOCUMENTATION/UIKit/Reference/UITextView_Class/UITextViewDelegate/UITextViewDelegate.html
	private TouchScreenKeyboard mVK;
	private string mVK_Text = string.Empty;

	//=========================================================================
	public ZUITextField() : base() {}

	//=========================================================================
	public ZUIScrollView clipper {
		get {
			return mClipper;
		}
	}

	//=========================================================================
	public ZUILabel label {
		get {
			return mLabel;
		}
		set {
			// A new label is accepted only if it is a direct child of this view; otherwise the
			// call does nothing. In edit mode the old label is destroyed with DestroyImmediate,
			// since Destroy cannot be used outside play mode.
			if (mLabel != value) {
				if (value != null && value.transform.parent != transform) {
					return;
				}
				if (mLabel != null) {
					if (!Application.isPlaying) {
						DestroyImmediate(mLabel.gameObject);
					}
					else {
						Destroy(mLabel.gameObject);
					}
					mLabel = null;
				}
				//
				mLabel = value;
			}
		}
	}

	//=========================================================================
	public ZUIImage cursor {
		get {
			return mCursor;
		}
	}
	//
	public Color32 cursorColor {
		get {
			return mCursorColor;
		}
		set {
			mCursorColor = value;
		}
	}
	//
	public void SetColor(float tR, float tG, float tB, float tA) {
		SetColor(new Color(tR, tG, tB, tA));
	}
	//
	public void SetColor(uint tARGB) {
		// Unpacks 0xAARRGGBB, so 0x80FF0000 gives R 255, G 0, B 0, A 128. Like the other
		// overloads, it sets the cursor colour, not the text colour.
		SetColor(new Color32((byte)((tARGB >> 16) & 0xFF), (byte)((tARGB >>  8) & 0xFF), (byte)((tARGB >>  0) & 0xFF), (byte)((tARGB >> 24) & 0xFF)));
	}
	//
	public void SetColor(Color tColor) {
		cursorColor = tColor;
	}

	//
	public Color32 cursorColorIME {
		get {
			return mCursorColorIME;
		}
		set {
			mCursorColorIME = value;
		}
	}
	//
	public void SetColorIME(float tR, float tG, float tB, float tA) {
		SetColorIME(new Color(tR, tG, tB, tA));
	}
	//
	public void SetColorIME(uint tARGB) {
		// Same ARGB unpacking as SetColor, applied to the IME cursor colour.
		SetColorIME(new Color32((byte)((tARGB >> 16) & 0xFF), (byte)((tARGB >>  8) & 0xFF), (byte)((tARGB >>  0) & 0xFF), (byte)((tARGB >> 24) & 0xFF)));
	}
	//
	public void SetColorIME(Color tColor) {
		cursorColorIME = tColor;
	}

	//=========================================================================
	public string text {
		get {
			return mText;
		}
		set {
			// The comparison uses the raw value, so filtering runs only on a change. Newlines are
			// stripped in Single mode, then the length limit applies: with maximumLength 5,
			// "abcdefg" becomes "abcde". The setter never moves the cursor, so in-place edits call
			// MoveCursor or JumpCursor themselves.
			if (mText != value) {
				mText = value;
				//
				if (mLineType == ZUILineType.Single) {
					mText = mText.Replace("\n", string.Empty);
				}
				if (!string.IsNullOrEmpty(mText)) {
					if (mMaximumLength == 0) {
						mText = string.Empty;
					}
					else if (mMaximumLength > 0 && mText.Length > mMaximumLength) {
						mText = mText.Substring(0, mMaximumLength);
					}
				}
				// The label is laid out first because UpdateContentViewSize reads its new size.
				UpdateLabel(mText);
				UpdateContentViewSize();
			}
		}
	}

	//
	public ZUILabel placeholder {
		get {
			return mPlaceholder;
		}
		set {
			mPlaceholder = value;
		}
	}

	//
	public int maximumLength {
		get {
			return mMaximumLength;
		}
		set {
			// Values below -1 are raised to -1, so any negative limit means unlimited.
			int tM = value;
			if (tM < -1) {
				tM = -1;
			}
			mMaximumLength = tM;
		}
	}
	public void SetMaximumLength(int tMaxmumLength) {
		maximumLength = tMaxmumLength;
	}

	//
	public string passwordCode {
		get {
			return mPasswordCode;
		}
		set {
			if (mPasswordCode != value) {
				mPasswordCode = value;
				// Only the first character is kept, so "ab" becomes "a". The label is then laid
				// out again so the mask, or the plain text, shows at once.
				if (!string.IsNullOrEmpty(mPasswordCode) && mPasswordCode.Length > 1) {
					mPasswordCode = mPasswordCode.Substring(0, 1);
				}
				//
				UpdateLabel(mText);
				UpdateContentViewSize();
			}
		}
	}

	//
	public ZUILineType lineType {
		get {
			return mLineType;
		}
		set {
			if (mLineType != value) {
				// Only a switch away from Multi strips newlines. It writes mText directly, so the
				// length limit is not reapplied.
				if (mLineType == ZUILineType.Multi) {
					//
					mText = mText.Replace("\n", string.Empty);
					UpdateLabel(mText);
					UpdateContentViewSize();
				}
				//
				mLineType = value;
			}
		}
	}

	//
	public bool alwaysReaction {
		get {
			return mAlwaysReaction;
		}
		set {
			if (mAlwaysReaction != value) {
				mAlwaysReaction = value;
				// Activation is recomputed; when alwaysReaction is now true, this shows the cursor
				// even though false is passed.
				SetCursorActivate(false);
			}
		}
	}

	//
	public bool autoReturn {
		get {
			return mAutoReturn;
		}
		set {
			if (mAutoReturn != value) {
				mAutoReturn = value;
				UpdateLabel(mText);
				UpdateContentViewSize();
			}
		}
	}

	//
	public KeyCode imeKeyCode {
		get {
			return mIMEKeyCode;
		}
		set {
			mIMEKeyCode = value;
		}
	}
	//
	public void SetIMEKeyCode(KeyCode tKeyCode) {
		imeKeyCode = tKeyCode;
	}

	//
	public ZUIKeyboardType keyboardType {
		get {
			return mKeyboardType;
		}
		set {
			mKeyboardType = value;
		}
	}

	//
	[SerializeField] [HideInInspector] private bool mAutoResize = true;
	[SerializeField] [HideInInspector] private Vector2 mResize = Vector2.zero;
	//
	public bool autoResize {
		get {
			return mAutoResize;
		}
		set {
			if (mAutoResize != value) {
				mAutoResize = value;
				// Turning it on forces a full Resize; turning it off leaves the current scales as
				// they are.
				if (mAutoResize) {
					Resize(true);
				}
			}
		}
	}

	//
	public GameObject handler {
		get {
			return mHandler;
		}
		set {
			mHandler = value;
		}
	}
	//
	public string onActionListener {
		get {
			return mOnActionListener;
		}
		set {
			mOnActionListener = value;
		}
	}
	//
	public void SetOnActionListener(string tOnActionListener) {
		onActionListener = tOnActionListener;
	}
	public string GetActionListener() {
		return mOnActionListener;
	}
	//
	public OnActionDelegate onActionDelegate {
		get {
			return mOnActionDelegate;
		}
		set {
			mOnActionDelegate = value;
		}
	}
	//
	public void SetOnActionDelegate(OnActionDelegate tOnActionDelegate) {
		onActionDelegate = tOnActionDelegate;
	}

	//=========================================================================
	protected internal override void Initialize() {
		base.Initialize();
		//
		interaction.enabled = true;
	}

	//=========================================================================
	protected internal override void SetDefault() {
		// The first character of the object's name picks the layout. "S" gives a single-line bar
		// one tenth of the screen high, "M" a full-screen multi-line area, and any other name
		// keeps the current size and line type. The name must be non-empty for Substring.
		string tType = name.Substring(0, 1);
		//
		Vector2 tScreenSize = GetScreenSize();
		float tSF = 1.0f;
		if (tScreenSize != Vector2.zero) {
			if (tType == "S") {
				size = new Vector2(tScreenSize.x * 1.0f, tScreenSize.y * 0.10f);
			}
			else if (tType == "M") {
				size = new Vector2(tScreenSize.x * 1.0f, tScreenSize.y * 1.00f);
			}
			// Font sizes scale with screen height against 480: on a 960-high screen tSF is 2 and
			// fonts become 40.
			tSF = tScreenSize.y / 480.0f;
		}
		//
		mClipper = this.AddView<ZUIScrollView>("- Clipper");
		mClipper.colorFill = false;
		mClipper.depthFill = false;
		mClipper.AlignmentCenter();
		mClipper.AnchorCenter();
		mClipper.size = size;
		//
		mLabel = mClipper.contentView.AddView<ZUILabel>("- Text");
		if (tType == "S") {
			mLabel.AlignmentLeftCenter();
			mLabel.AnchorLeftCenter();
		}
		else if (tType == "M") {
			mLabel.AlignmentLeftTop();
			mLabel.AnchorLeftTop();
		}
		mLabel.anchorCalculation = ZUIView.ZUIAnchorCalculation.SizeAndScale;
		mLabel.color = Color.black;
		mLabel.fontSize = tSF * 20.0f;
		mLabel.fontAspect = Vector2.one;
		mLabel.text = string.Empty;
		//
		mPlaceholder = mClipper.contentView.AddView<ZUILabel>("- Placeholder");
		if (tType == "S") {
			mPlaceholder.AlignmentLeftCenter();
			mPlaceholder.AnchorLeftCenter();
		}
		else if (tType == "M") {
			mPlaceholder.AlignmentLeftTop();
			mPlaceholder.AnchorLeftTop();
		}
		mPlaceholder.anchorCalculation = ZUIView.ZUIAnchorCalculation.SizeAndScale;
		mPlaceholder.color = new Color32(128, 128, 128, 255);
		mPlaceholder.fontSize = tSF * 20.0f;
		mPlaceholder.fontAspect = Vector2.one;
		mPlaceholder.text = "テキストを入力します";
		mPlaceholder.hideMesh = true;
		//
		mCursor = mLabel.AddView<ZUIImage>("- Cursor");
		mCursor.AlignmentLeftTop();
		mCursor.AnchorLeftTop();
		mCursor.depth = -4;
		mCursor.size = new Vector2(2.0f, mLabel.fontSize);
		mCursor.color = Color.black;
		mCursor.transition.enabled = true;
		ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotion.duration = 0.25f;
		tMotion.repeat = -1;
		tMotion.alpha.enabled = true;
		tMotion.alpha.start = 1.00f;
		tMotion.alpha.end = 0.0f;
		tMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
		tMotion.alpha.curve = ZUICurve.Linear;
		mCursor.transition.Play(tMotion);
		//
		mClipper.margin = new RectOffset(4, 4, 4, 4);
		mClipper.clipType = ZUIScreen.ZUIClipType.Soft;
		mClipper.clipSoftness = new Vector2(4, 4);
		// The content view starts at the inner size: the field size less the 4-pixel margin on
		// each side.
		mClipper.contentView.size = new Vector2(size.x - mClipper.margin.horizontal, size.y - mClipper.margin.vertical);
		mClipper.SetContentViewLocation(0, 0);
		mClipper.contentView.SetScale(1, 1);
		// Clicks on the clipper go to OnPrivateClick, which opens the mobile keyboard.
		mClipper.SetOnClickDelegate(OnPrivateClick);
		//
		if (tType == "S") {
			mLineType = ZUILineType.Single;
			mAutoResize = true;
		}
		else if (tType == "M") {
			mLineType = ZUILineType.Multi;
			mAutoResize = true;
		}
		//
		Resize(true);
	}
	//
	private void Resize(bool tAE) {
		// With tAE false, this does nothing unless size changed since the last call, which keeps
		// the per-frame call in OnViewUpdate cheap; tAE true forces the work.
		if (!tAE && mResize == size) {
			return;
		}
		mResize = size;
		//
		mClipper.size = size;
		// When autoResize is off, only the clipper follows the new size; label scale and content
		// size are left alone.
		if (!tAE && !mAutoResize) {
			return;
		}
		//
		UpdateContentViewSize();
		//
		float innerHeight = size.y - mClipper.margin.vertical;
		float scaleFactor;
		// In Single mode the label and placeholder are scaled so one line fills the inner height.
		// For example, size.y 48 less 4+4 margin gives 40, so a 20-high label gets scale 2.
		if (mLineType == ZUILineType.Single) {
			scaleFactor = innerHeight / mLabel.size.y;
			mLabel.SetScale(scaleFactor, scaleFactor);
		}
		if (mLineType == ZUILineType.Single) {
			scaleFactor = innerHeight / mPlaceholder.size.y;
			mPlaceholder.SetScale(scaleFactor, scaleFactor);
		}
	}

	//=========================================================================
	private bool IsMobile() {
		//
		// http://docs.unity3d.com/Documentation/ScriptReference/RuntimePlatform.html
		if (Application.platform == RuntimePlatform.IPhonePlayer
			 || Application.platform == RuntimePlatform.Android) {
			return true;
		}
		return false;
	}

	//=========================================================================
	protected internal override void OnViewStart() {
		// Start with IME composition off, the cursor shown only if already allowed, and layout and
		// scroll matched to the stored size and cursor.
		base.OnViewStart();
		//
		Input.imeCompositionMode = IMECompositionMode.Off;
		//
		SetCursorActivate(false);
		//
		Resize(false);
		SetCursorPosition();
	}

	//
	protected internal override void OnViewUpdate() {
		// Outside play mode no input is read, but Resize still runs, so size changes made in the
		// editor show.
		if (Application.isPlaying) {
			if (!IsMobile()) {
				// Desktop keys are read only while focused or when alwaysReaction is set; on
				// mobile the open TouchScreenKeyboard is polled instead.
				if (mAlwaysReaction || mActivate) {
					ProcessKey();
				}
			}
			else {
				ReadVirtualKeyboard();
			}
		}
		Resize(false);
	}

	//=========================================================================
	private void SetCursorActivate(bool tFocus) {
		// The cursor is active in edit mode, with alwaysReaction, or on focus, but never while a
		// virtual keyboard is open.
		if (!Application.isPlaying || mAlwaysReaction || tFocus) {
			mActivate = true;
		}
		else {
			mActivate = false;
		}
		//
		if (mVK != null) {
			mActivate = false;
		}
		//
		if (mActivate) {
			if (mCursor != null) {
				// The blink restarts only when the cursor was hidden, so repeated activation does
				// not reset it mid-fade.
				if (mCursor.hideMesh) {
					mCursor.transition.Stop();
					//
					ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
					tMotion.duration = 0.25f;
					tMotion.repeat = -1;
					tMotion.alpha.enabled = true;
					tMotion.alpha.start = 1.00f;
					tMotion.alpha.end = 0.0f;
					tMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
					tMotion.alpha.curve = ZUICurve.Linear;
					mCursor.transition.Play(tMotion);
				}
				//
				mCursor.hideMesh = false;
			}
			//
			if (mPlaceholder != null) {
				mPlaceholder.hideMesh = true;
			}
		}
		else {
			if (mCursor != null) {
				mCursor.hideMesh = true;
			}
			//
			if (string.IsNullOrEmpty(mText)) {
				if (mPlaceholder != null) {
					mPlaceholder.hideMesh = false;
				}
			}
		}
	}
	//
	private void SetCursorPosition() {
		// The index is clamped to the label's limit before its glyph rectangle is read, so the
		// cursor lands on a laid-out position.
		if (mCursorPosition > mLabel.limit) {
			mCursorPosition = mLabel.limit;
		}
		Rect tRect = mLabel.GetRegionOfIndex(mCursorPosition);
		mCursor.location = new Vector2(tRect.x, tRect.y);
		mCursor.size = new Vector2(2.0f, mLabel.fontSize);
		//
		float tLSx = mLabel.scale.x * mClipper.contentView.scale.x;
		float tLSy = mLabel.scale.y * mClipper.contentView.scale.y;
		float tL3 = mLabel.fontSize + mLabel.lineSpace;
		float tL2 = mLabel.fontSize * 0.5f;
		//
		float tC2 = tRect.x * tLSx;
		float tC3 = tRect.y * tLSy;
		float tL2S = tL2 * tLSx;
		float tL3S = tL3 * tLSy;
		//
		Vector2 tCV = mClipper.GetContentViewLocation();
		Vector2 tCVZ = mClipper.GetContentViewSize();
		tCVZ.x -= mClipper.margin.horizontal;
		tCVZ.y -= mClipper.margin.vertical;
		//
		float tW = size.x - mClipper.margin.horizontal;
		// Horizontal scroll. Wrapping multi-line text is pinned left. If the inner width is no
		// wider than half a glyph, the cursor is pinned to the left edge. Otherwise the content
		// moves just enough to keep tCL..tCR inside 0..tW: with tW 100, cursor x 120, offset 0 and
		// tL2S 10, tCR is 130 and the offset becomes -30.
		if (mLineType == ZUILineType.Multi && mAutoReturn) {
			tCV.x = 0.0f;
		}
		else if (tW <= tL2S) {
			tCV.x = - tC2;
		}
		else {
			float tCL = tC2 + tCV.x;
			float tCR = tC2 + tCV.x + tL2S;
			if (tCL < 0.0f) {
				tCV.x -= tCL;
			}
			else if (tCR > tW) {
				tCV.x += (tW - tCR);
			}
		}
		//
		float tH = size.y - mClipper.margin.vertical;
		if (tH <= tL3S) {
			tCV.y = -(tC3 + (tL3S - tH) * 0.5f);
		}
		else if (size.y <= tL3S * 2) {
			float tCT = tC3 + tCV.y;
			float tCB = tC3 + tCV.y + tL3S;
			if (tCT < 0.0f) {
				tCV.y -= tCT;
			}
			else if (tCB > tH) {
				tCV.y += (tH - tCB);
			}
		}
		else {
			float tCT = tC3 + tCV.y;
			float tCB = tC3 + tCV.y + tL3S;
			if (tCT < 0.0f) {
				if (tCT > -1.0f) {
					tCV.y -= tCT;
				}
				else {
					tCV.y += tL3S;
					if (tCV.y > 0.0f) {
						tCV.y = 0.0f;
					}
				}
			}
			else if (tCB > tH) {
				if (tCB - tH < 1.0f) {
					tCV.y += (tH - tCB);
				}
				else {
					tCV.y -= tL3S;
					if (tCV.y < tH - tCVZ.y) {
						tCV.y = tH - tCVZ.y;
					}
				}
			}
		}
		mClipper.SetContentViewLocation(tCV);
		mClipper.ResetGesture();
	}

	//=========================================================================
	private void UpdateLabel(string tText) {
		// Wrap width is set before the text so the label lays out with it; 0 means no wrapping. It
		// is the inner width divided by the combined scale, so inner 200 with content scale 1 and
		// label scale 2 gives lineWidth 100 in label units.
		if (mLabel != null) {
			if (mLineType == ZUILineType.Single) {
				mLabel.lineWidth = 0;
			}
			else if (!mAutoReturn) {
				mLabel.lineWidth = 0;
			}
			else {
				mLabel.lineWidth = (size.x - mClipper.margin.horizontal) / (mClipper.contentView.scale.x * mLabel.scale.x);
			}
			//
			if (string.IsNullOrEmpty(tText) || string.IsNullOrEmpty(mPasswordCode)) {
				mLabel.text = tText;
			}
			else {
				char[] tN = new char[tText.Length]; 
				for (int tC = 0; tC < tText.Length; ++tC) {
					if (tText[tC] != '\n') {
						tN[tC] = mPasswordCode[0];
					}
					else {
						tN[tC] = '\n';
					}
				}
				mLabel.text = new string(tN);
			}
		}
	}
	//
	private void UpdateContentViewSize() {
		//
		// set width
		float tW;
		if (mLineType == ZUILineType.Single) {
			// Without wrapping, the width adds half a font size so a cursor after the last
			// character stays inside the scrollable area. Label units are then scaled to content
			// units.
			tW = (mLabel.size.x + mLabel.fontSize * 0.5f) * mLabel.scale.x;
		}
		else if (!mAutoReturn) {
			tW = (mLabel.size.x + mLabel.fontSize * 0.5f) * mLabel.scale.x;
		}
		else {
			tW = mLabel.size.x * mLabel.scale.x;
		}
		// Content never shrinks below the inner area, so short text still fills the field and can
		// be tapped anywhere.
		float tMinW = size.x - mClipper.margin.horizontal;
		if (tW < tMinW) {
			tW = tMinW;
		}
		//
		float tH;
		float tMinH = size.y - mClipper.margin.vertical;
		// Single-line content is always exactly the inner height; multi-line content grows with
		// the label.
		if (mLineType == ZUILineType.Single) {
			tH = tMinH;
		}
		else {
			tH = mLabel.size.y * mLabel.scale.y;
			if (tH < tMinH) {
				tH = tMinH;
			}
		}
		//
		mClipper.contentView.size = new Vector2(tW, tH);
	}

	//=========================================================================
	private void MoveCursor(int m) {
		// Relative move, clamped to 0..text length. The clamp also absorbs a move past the end
		// when the text setter truncated an insert.
		mCursorPosition += m;
		if (mCursorPosition < 0) {
			mCursorPosition = 0;
		}
		else if (mCursorPosition > mText.Length) {
			mCursorPosition = mText.Length;
		}
		Rect tRect = mLabel.GetRegionOfIndex(mCursorPosition);
		mCursorBinder = tRect.x;
		//
		UpdateContentViewSize();
		SetCursorPosition();
	}

	//
	private void JumpCursor(int m) {
		// Absolute move. The only clamp is the upper bound to mLabel.limit in SetCursorPosition,
		// and mCursorBinder is left unchanged.
		mCursorPosition = m;
		//
		UpdateContentViewSize();
		SetCursorPosition();
	}

	//
	private void ProcessKey() {
		//
		if (Input.GetKeyDown(mIMEKeyCode)) {
			if (Input.imeCompositionMode == IMECompositionMode.Off) {
				Input.imeCompositionMode = IMECompositionMode.On;
			}
			else {
				Input.imeCompositionMode = IMECompositionMode.Off;
			}
		}
		//
		if (Input.imeCompositionMode == IMECompositionMode.On) {
			// The overlay is a white box under the label at the cursor, holding a blue label that
			// shows the uncommitted composition.
			if (mImeBase == null) {
				mImeBase = mLabel.AddView<ZUIImage>("- ImeBase");
				mImeBase.AlignmentLeftTop();
				mImeBase.AnchorLeftTop();
				mImeBase.color = Color.white;
				mImeBase.location = mCursor.location;
			}
			if (mImeText == null) {
				if (mImeBase != null) {
					mImeText = mImeBase.AddView<ZUILabel>("- ImeText");
					mImeText.AlignmentLeftTop();
					mImeText.AnchorLeftTop();
					mImeText.color = Color.blue;
					mImeText.fontSize = mLabel.fontSize;
					mImeText.fontAspect = mLabel.fontAspect;
				}
			}
			//
			mCursor.color = mCursorColorIME;
		}
		else {
			// Leaving IME mode restores the normal cursor colour and removes the overlay.
			mCursor.color = mCursorColor;
			//
			if (mImeText != null) {
				Destroy(mImeText.gameObject);
				mImeText = null;
			}
			//
			if (mImeBase != null) {
				Destroy(mImeBase.gameObject);
				mImeBase = null;
			}
		}
		
		//
		string tPrevTextIME = string.Empty;
		if (Input.imeCompositionMode == IMECompositionMode.On) {
			//
			// mImeText がフォーカス取得後でないと、
			// Input.compositionString のサイズがリセットされない場合があるので。
			tPrevTextIME = mImeText.text;
			//
			// 余計な入力をされると困る
			if (!string.IsNullOrEmpty(tPrevTextIME) && string.IsNullOrEmpty(Input.compositionString)) {
			}
			else {
				// tPrevTextIME keeps last frame's composition only on the frame when it had text
				// and the current composition is empty, meaning it was just committed. Otherwise
				// it is cleared, so the filter on typed text does nothing.
				tPrevTextIME = string.Empty;
			}
			//
			mImeText.text = Input.compositionString;
			mImeBase.size = mImeText.size;
			mImeBase.location = mCursor.location;
		}

		//
		if (Input.GetKey(KeyCode.Backspace)) {
			bool tOK = false;
			if (!mKeyRepeatFlag) {
				tOK = true;
				//
				mKeyRepeatFlag = true;
				mKeyRepeatWait = 0.4f;
				mTimer.Start();
			}
			else if (mTimer.GetTotal() >= mKeyRepeatWait) {
				tOK = true;
				mKeyRepeatWait = 0.04f;
				mTimer.Start();
			}
			//
			if (tOK && mText.Length >= 1 && mCursorPosition > 0) {
				text = mText.Remove(mCursorPosition - 1, 1);
				UpdateLabel(mText);
				MoveCursor(-1);
			}
		}
		//
		else if (Input.GetKey(KeyCode.Delete)) {
			// The first frame removes the character at the cursor. Once held for 0.8 s, tLift
			// becomes 2 and everything from the cursor to the end is removed. The timer is not
			// restarted, so this repeats each frame while the key is held.
			int tLift = 0;
			if (!mKeyRepeatFlag) {
				tLift = 1;
				//
				mKeyRepeatFlag = true;
				mKeyRepeatWait = 0.8f;
				mTimer.Start();
			}
			else if (mTimer.GetTotal() >= mKeyRepeatWait) {
				tLift = 2;
			}
			//
			if (tLift == 1) {
				if (mText.Length >= 1 && mCursorPosition < mText.Length) {
					text = mText.Remove(mCursorPosition, 1);
					UpdateLabel(mText);
				}
			}
			else if (tLift == 2) {
				if (mText.Length >= 1 && mCursorPosition < mText.Length) {
					text = mText.Remove(mCursorPosition);
					UpdateLabel(mText);
				}
			}
		}

		//
		else if (Input.GetKey(KeyCode.LeftArrow)) {
			bool tOK = false;
			if (!mKeyRepeatFlag) {
				tOK = true;
				//
				mKeyRepeatFlag = true;
				mKeyRepeatWait = 0.4f;
				mTimer.Start();
			}
			else if (mTimer.GetTotal() >= mKeyRepeatWait) {
				tOK = true;
				mKeyRepeatWait = 0.04f;
				mTimer.Start();
			}
			//
			if (tOK && mCursorPosition > 0) {
				MoveCursor(-1);
			}
		}
		//
		else if (Input.GetKey(KeyCode.RightArrow)) {
			bool tOK = false;
			if (!mKeyRepeatFlag) {
				tOK = true;
				//
				mKeyRepeatFlag = true;
				mKeyRepeatWait = 0.4f;
				mTimer.Start();
			}
			else if (mTimer.GetTotal() >= mKeyRepeatWait) {
				tOK = true;
				mKeyRepeatWait = 0.04f;
				mTimer.Start();
			}
			//
			if (tOK && mCursorPosition < mText.Length) {
				MoveCursor(1);
			}
		}

		//
		else if (Input.GetKey(KeyCode.UpArrow)) {
			bool tOK = false;
			if (!mKeyRepeatFlag) {
				tOK = true;
				//
				mKeyRepeatFlag = true;
				mKeyRepeatWait = 0.4f;
				mTimer.Start();
			}
			else if (mTimer.GetTotal() >= mKeyRepeatWait) {
				tOK = true;
				mKeyRepeatWait = 0.04f;
				mTimer.Start();
			}
			//
			if (tOK) {
				// Single-line fields hand Up to the handler. Multi-line fields move to the nearest
				// index on the line above at the remembered column, and do nothing on the first
				// line.
				if (mLineType == ZUILineType.Single) {
					CallHandler(ZUITrigger.Up, mCursorPosition);
				}
				else {
					int tLN = mLabel.GetLineNumberOfIndex(mCursorPosition);
					if (tLN > 0) {
						JumpCursor(mLabel.GetIndexOfNearPoint(tLN - 1, mCursorBinder));
					}
				}
			}
		}
		//
		else if (Input.GetKey(KeyCode.DownArrow)) {
			bool tOK = false;
			if (!mKeyRepeatFlag) {
				tOK = true;
				//
				mKeyRepeatFlag = true;
				mKeyRepeatWait = 0.4f;
				mTimer.Start();
			}
			else if (mTimer.GetTotal() >= mKeyRepeatWait) {
				tOK = true;
				mKeyRepeatWait = 0.04f;
				mTimer.Start();
			}
			//
			if (tOK) {
				if (mLineType == ZUILineType.Single) {
					CallHandler(ZUITrigger.Down, mCursorPosition);
				}
				else {
					int tLN = mLabel.GetLineNumberOfIndex(mCursorPosition);
					// Down stops at the last line.
					if (tLN < mLabel.lines.Count - 1) {
						JumpCursor(mLabel.GetIndexOfNearPoint(tLN + 1, mCursorBinder));
					}
				}
			}
		}

		//
		else if (Input.GetKey(KeyCode.Return)) {
			bool tOK = false;
			if (!mKeyRepeatFlag) {
				tOK = true;
				//
				mKeyRepeatFlag = true;
				mKeyRepeatWait = 0.4f;
				mTimer.Start();
			}
			else if (mTimer.GetTotal() >= mKeyRepeatWait) {
				tOK = true;
				mKeyRepeatWait = 0.04f;
				mTimer.Start();
			}
			//
			if (tOK) {
				// Return fires the Return event in Single mode and inserts a newline in Multi
				// mode.
				if (mLineType == ZUILineType.Single) {
					CallHandler(ZUITrigger.Return, mCursorPosition);
				}
				else {
					text = mText.Insert(mCursorPosition, "\n");
					UpdateLabel(mText);
					MoveCursor(1);
				}
			}
		}

		//
		else {
			string t = Input.inputString;
			if (!string.IsNullOrEmpty(t)) {
				//
				// 以下の現象が確認された
				// Android: [a] が確定された場合、
				//          Input.compositionString は空になり、
				//          Input.inputString が [a] になった。
				// iOS: [あ*] が確定された場合、
				//      Input.compositionString は空になり、
				//      Input.inputString は [あ*あ*] になった。
				if (!string.IsNullOrEmpty(tPrevTextIME) && !tPrevTextIME.Equals(t)) {
					// When a composition was just committed and the typed text differs from it,
					// text equal to the composition doubled is inserted once, and anything else is
					// dropped. For example, committed "xy" with input "xyxy" inserts "xy".
					if (t.Equals(tPrevTextIME + tPrevTextIME)) {
						t = tPrevTextIME;
					}
					else {
						t = string.Empty;
					}
				}
	
				//
				int tN = t.Length;
				if (tN >= 1) {
					int tI;

					//
					int tRealLength = 0;
					// Keeps printable ASCII 0x20-0x7E and code points 256 and above, and drops
					// control characters such as backspace, return and newline, along with 0x7F
					// and 128-255. The first pass counts so the second can fill an exact-size
					// array: "a\rb" gives "ab" and the cursor moves 2.
					for (tI = 0; tI < tN; tI++) {
						if ((t[tI] >= 0x20 && t[tI] <= 0x7E) || t[tI] >= 256) {
							++tRealLength;
						}
					}
					if (tRealLength > 0) {
						//
						char[] tN2 = new char[tRealLength];
						tRealLength = 0;
						for (tI = 0; tI < tN; tI++) {
							if ((t[tI] >= 0x20 && t[tI] <= 0x7E) || t[tI] >= 256) {
								tN2[tRealLength] = t[tI];
								++tRealLength;
							}
						}
						//
						text = mText.Insert(mCursorPosition, new string(tN2));
						UpdateLabel(mText);
						MoveCursor(tRealLength);
					}
				}
			}
		}
	
		//
		if (!Input.anyKey) {
			// Releasing all keys ends key repeat, so the next press acts at once.
			mKeyRepeatFlag = false;
			mTimer.Stop();
		}
	}

	//=========================================================================
	private void CallHandler(ZUITrigger tTrigger, int tIndex) {
		//
		if (!Application.isPlaying) {
			return;
		}
		ZUIEvent tEvent = new ZUIEvent(this.gameObject, this, tTrigger, tIndex);
		if (mOnActionDelegate != null) {
			mOnActionDelegate(tEvent);
		}
		if (mHandler != null && !string.IsNullOrEmpty(mOnActionListener)) {
			mHandler.SendMessage(mOnActionListener, tEvent, SendMessageOptions.DontRequireReceiver);
		}
	}

	//=========================================================================
	protected internal override Vector2 OnInnerPress(ZUIPointer p) {
		// On state 1, the pointer is converted to label units by removing the content offset and
		// top-left margin and dividing by the combined scale. For example, offset -30, margin 4,
		// pointer x 50 and scale 2 give (30 - 4 + 50) / 2 = 38.
		if (p.state == 1) {
			//
			// grid
			Vector2 tCV = mClipper.GetContentViewLocation();
			Vector2 tIV = Vector2.zero;
			tIV.x = (- tCV.x - mClipper.margin.left + p.position[0].x) / (mClipper.contentView.scale.x * mLabel.scale.x);
			tIV.y = (- tCV.y - mClipper.margin.top  + p.position[0].y) / (mClipper.contentView.scale.y * mLabel.scale.y);
			int tCP = mLabel.GetIndexOfNearPoint(tIV);
			// A negative index from GetIndexOfNearPoint leaves the cursor where it was.
			if (tCP >= 0) {
				JumpCursor(tCP);
			}
			//
			if (IsMobile() && virtualKeyboardWakeType == ZUIKeyboardWakeType.Normal) {
				mKT.Start();
				mKB = p.position[0];
				mKE = true;
			}
		}
		else if (p.state == 2) {
			if (IsMobile() && virtualKeyboardWakeType == ZUIKeyboardWakeType.Normal) {

				Vector2 tSS = GetScreenSize();
				float tSF = tSS.y / 480.0f;
				Vector2 tKD = p.position[0] - mKB;
				tKD.x = Mathf.Abs(tKD.x);
				tKD.y = Mathf.Abs(tKD.y);
				// Movement of 10 screen-scaled pixels on either axis (20 on a 960-high screen)
				// marks a drag and stops the keyboard opening for this press.
				float tTH = 10 * tSF;
				if (tKD.x >= tTH || tKD.y >= tTH) {//iPhoneは6pixe位ブレる
					mKE = false;
				}
				//
				bool tOK = false;
				// With softwareKeyboardNoWait false, the keyboard waits until the press has lasted
				// 0.5 s. OpenMobileVirtualKeyboard returns early once a keyboard is open, so
				// repeat calls here have no effect.
				if (!softwareKeyboardNoWait && mKT.GetTotal() < 0.5f) {
					tOK = true;
				}

				//========================
				// ドラッグ中にキーボードが開くのを止める
				//==========================
				if (mKE && !tOK) {
				OpenMobileVirtualKeyboard();
				}

			}
		}
		//
		return Vector2.zero;
	}
	//
	private void OnPrivateClick(ZUIPointer p) {
		// Simple wake opens on state 1 and Normal wake on state 2. With Normal, this and
		// OnInnerPress may both try to open, and only the first call opens a keyboard.
		if (p.state == 1) {
			if (IsMobile() && virtualKeyboardWakeType == ZUIKeyboardWakeType.Simple) {
				OpenMobileVirtualKeyboard();
			}
		}
		else if (p.state == 2) {
			if (IsMobile() && virtualKeyboardWakeType == ZUIKeyboardWakeType.Normal) {
				OpenMobileVirtualKeyboard();
			}
		}
	}

	//=========================================================================
	protected internal override bool OnInnerFocus(ZUIPointer p) {
		//
		if (p.state == 1) {
			SetCursorActivate(true);
		}
		else if (p.state == 0) {
			SetCursorActivate(false);
		}
		return true;
	}

	//=========================================================================
	// https://developer.apple.com/library/ios/DOCUMENTATION/UIKit/Reference/UITextView_Class/UITextViewDelegate/UITextViewDelegate.html
	public void OpenVirtualKeyboard() {
		// The no-argument form resets the keyboard type to Default.
		OpenVirtualKeyboard(ZUIKeyboardType.Default);
	}
	//
	public void OpenVirtualKeyboard(ZUIKeyboardType tKeyboardType) {
		// The type is stored before the platform check; taps that open the keyboard later also
		// read mKeyboardType.
		mKeyboardType = tKeyboardType;
		//
		if (IsMobile()) {
			OpenMobileVirtualKeyboard();
		}
	}
	//
	private void OpenMobileVirtualKeyboard() {
		//
		if (mVK != null) {
			// Only one keyboard is open at a time.
			return;
		}
		//
		SetCursorActivate(false);
		//
		TouchScreenKeyboardType tKeyboardType = TouchScreenKeyboardType.Default;
		if (mKeyboardType == ZUIKeyboardType.Default) {
			tKeyboardType = TouchScreenKeyboardType.Default;
		}
		else if (mKeyboardType == ZUIKeyboardType.ASCIICapable) {
			tKeyboardType = TouchScreenKeyboardType.ASCIICapable;
		}
		else if (mKeyboardType == ZUIKeyboardType.NumbersAndPunctuation) {
			tKeyboardType = TouchScreenKeyboardType.NumbersAndPunctuation;
		}
		else if (mKeyboardType == ZUIKeyboardType.URL) {
			tKeyboardType = TouchScreenKeyboardType.URL;
		}
		else if (mKeyboardType == ZUIKeyboardType.NumberPad) {
			tKeyboardType = TouchScreenKeyboardType.NumberPad;
		}
		else if (mKeyboardType == ZUIKeyboardType.PhonePad) {
			tKeyboardType = TouchScreenKeyboardType.PhonePad;
		}
		else if (mKeyboardType == ZUIKeyboardType.NamePhonePad) {
			tKeyboardType = TouchScreenKeyboardType.NamePhonePad;
		}
		else if (mKeyboardType == ZUIKeyboardType.EmailAddress) {
			tKeyboardType = TouchScreenKeyboardType.EmailAddress;
		}
		//
		//
		bool tLmt;
		// A multiline keyboard is requested only for Multi fields, and secure entry whenever a
		// password code is set.
		if (mLineType == ZUILineType.Single) {
			tLmt = false;
		}
		else {
			tLmt = true;
		}
		//
		bool tSecure;
		if (string.IsNullOrEmpty(mPasswordCode)) {
			tSecure = false;
		}
		else {
			tSecure = true;
		}
		//
		//
		TouchScreenKeyboard.hideInput = false;
		// Arguments are: initial text, type, autocorrection on, multiline, secure, alert off, and
		// the placeholder's text as the keyboard's placeholder.
		mVK = TouchScreenKeyboard.Open(mText, tKeyboardType, true, tLmt, tSecure, false, mPlaceholder.text);
	}

	//=========================================================================
	private void ReadVirtualKeyboard() {
		if (mVK == null) {
			return;
		}
		//
		//
		if (!mVK.done) {
			// Text is copied only while the keyboard is not done, so the value committed is the
			// last one seen during editing.
			mVK_Text = mVK.text;
		}
		//
		//
		// http://answers.unity3d.com/questions/289617/ios-keyboard-closes-on-return-button.html
		// http://forum.unity3d.com/threads/v4-0-iphone-keyboard-return-key-possible.174408/#post-1232956
		if (mVK.done) {
			// The commit writes mText directly rather than through the text setter, so the length
			// limit and newline stripping there are not applied. The cursor goes to the end of the
			// new text, or to 0 when it is empty.
			if (mText != mVK_Text ) {
				mText = mVK_Text;
				UpdateLabel(mText);
				//
				if (string.IsNullOrEmpty(mText)) {
					JumpCursor(0);
				}
				else {
					JumpCursor(mText.Length);
				}
			}
			//
			mVK = null;
			// mVK is cleared first because SetCursorActivate refuses to activate while a keyboard
			// is set; this lets the cursor show again before the close event goes out.
			SetCursorActivate(true);
			CallHandler(ZUITrigger.SoftwareKeyboardClosed, mCursorPosition);
		}
		//
		else if (mVK.wasCanceled || !mVK.active) {
			// A cancelled or no-longer-active keyboard closes without copying text, but
			// SoftwareKeyboardClosed is still sent.
			mVK = null;
			SetCursorActivate(true);
			CallHandler(ZUITrigger.SoftwareKeyboardClosed, mCursorPosition);
		}
	}
	//=========================================================================
}
