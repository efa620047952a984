/*
 * Builds a player data form with text fields for a name, a numeric player ID and a year, month and
 * day, and checks them when the close-texture button is clicked. The fields are kept in members so
 * that clickTest can read them through TextCheck. TextCheck requires a name and an ID, accepts
 * only ASCII letters and digits in the ID, and needs the three date parts to parse as a date. A
 * passing check is only logged.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class PN_Scene_1501_MyData : PN_SceneController
{
	private ZUITextField playerNameText;
	private ZUITextField playerIdText;
	private ZUITextField yearText;
	private ZUITextField monthText;
	private ZUITextField dayText;

	protected override void OnAwake()
	{
		this.mPlayScreen = PN_SceneManager.GetPlayScreen();
		this.CreateView();
	}

	private void LoadTexture()
	{
	}

	private void CreateView()
	{
		this.mRoot = this.mPlayScreen.AddView<ZUIView>("Root");
		this.mRoot.AlignmentCenter();
		this.mRoot.AnchorCenter();
		this.mRoot.SetSize(this.mPlayScreen.size);
		ZUIImage tBGImage = this.mRoot.AddView<ZUIImage>("BGImage");
		tBGImage.AlignmentCenter();
		tBGImage.AnchorCenter();
		tBGImage.depth = 10f;
		tBGImage.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/bg/", "bg", typeof(Texture2D)) as Texture2D);
		tBGImage.SetScale(1.1111112f, 1f);
		ZUIImage tBGMaskImage = this.mRoot.AddView<ZUIImage>("BGMaskImage");
		tBGMaskImage.AlignmentCenter();
		tBGMaskImage.AnchorCenter();
		tBGMaskImage.depth = 9f;
		tBGMaskImage.SetSize(this.mRoot.size);
		tBGMaskImage.SetColor(2566914048u);
		ZUIView tMainView = this.mRoot.AddView<ZUIView>("main");
		tMainView.depth = 8f;
		tMainView.SetSize(776f, 494f);
		tMainView.AlignmentCenter();
		tMainView.AnchorCenter();
		ZUIImage tBaseImage = this.AddImageView(tMainView, "Sprites/99_Common/", "status_base_4_1", Vector2.zero, new Vector2(776f, 494f), -1f);
		tBaseImage.AlignmentCenter();
		tBaseImage.AnchorCenter();
		ZUIImage tTitleImage = this.AddImageView(tMainView, "Textures/_Scene_15_Option", "text_mydata_01", new Vector2(0f, 10f), Vector2.zero, -10f);
		tTitleImage.AlignmentCenterTop();
		tTitleImage.AnchorCenterTop();
		this.SetButton(tMainView, "Sprites/99_Common/", "btn_close", new Vector2(690f, 10f), new Vector2(76f, 68f), -3f, new ZUIInteraction.OnClickDelegate(this.clickTest));
		// The sub view starts right below the title image and takes the main view's remaining
		// height; for example, a 60-high title leaves 494 - 60 = 434.
		ZUIView tSubView = tMainView.AddView<ZUIView>("subView");
		Vector2 tSubViewLocation = new Vector2(0f, 0f);
		tSubViewLocation.y = tTitleImage.size.y;
		Vector2 tSubViewSize = tMainView.size;
		tSubViewSize -= new Vector2(0f, tTitleImage.size.y);
		tSubView.SetLocation(tSubViewLocation);
		tSubView.SetSize(tSubViewSize);
		ZUIImage tFormImage = this.AddImageView(tSubView, "Textures/_Scene_15_Option", "maydata", new Vector2(0f, 0f), new Vector2(648f, 226f), -3f);
		tFormImage.AlignmentCenter();
		tFormImage.AnchorCenter();
		this.playerNameText = this.CreateTextField(tFormImage, "playerName", new Vector2(400f, 40f), new Vector2(-15f, 5f), "ユーザー名入力");
		this.playerNameText.AlignmentRightTop();
		this.playerNameText.AnchorRightTop();
		this.playerNameText.keyboardType = ZUITextField.ZUIKeyboardType.Default;
		this.playerIdText = this.CreateTextField(tFormImage, "playerId", new Vector2(400f, 40f), new Vector2(-15f, 0f), "プレイヤーId");
		this.playerIdText.AlignmentRightCenter();
		this.playerIdText.AnchorRightCenter();
		this.playerIdText.keyboardType = ZUITextField.ZUIKeyboardType.NumberPad;
		this.yearText = this.CreateTextField(tFormImage, "yearText", new Vector2(100f, 40f), new Vector2(-305f, -3f), "1990");
		this.yearText.AlignmentRightBottom();
		this.yearText.AnchorRightBottom();
		this.yearText.keyboardType = ZUITextField.ZUIKeyboardType.NumberPad;
		this.monthText = this.CreateTextField(tFormImage, "monthText", new Vector2(80f, 40f), new Vector2(-154f, -3f), "05");
		this.monthText.AlignmentRightBottom();
		this.monthText.AnchorRightBottom();
		this.monthText.keyboardType = ZUITextField.ZUIKeyboardType.NumberPad;
		this.dayText = this.CreateTextField(tFormImage, "dayText", new Vector2(80f, 40f), new Vector2(-14f, -3f), "19");
		this.dayText.AlignmentRightBottom();
		this.dayText.AnchorRightBottom();
		this.dayText.keyboardType = ZUITextField.ZUIKeyboardType.NumberPad;
	}

	/// <summary>
	/// Creates a named text field of the given size and location, giving the placeholder and the
	/// typed label the same font, font size, colour and centering.
	/// </summary>
	private ZUITextField CreateTextField(ZUIView _rootView, string _name, Vector2 _size, Vector2 _location, string _placeholder)
	{
		ZUIFont tFont = PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont;

		var tTextField = _rootView.AddView<ZUITextField>(_name);
		tTextField.SetSize(_size);
		tTextField.SetLocation(_location);
		tTextField.placeholder.SetText(_placeholder);
		tTextField.placeholder.AlignmentCenter();
		tTextField.placeholder.AnchorCenter();
		tTextField.placeholder.SetFont(tFont);
		tTextField.placeholder.SetColor(4294967015u);
		tTextField.placeholder.SetFontSize(21f);
		tTextField.label.SetFontSize(21f);
		tTextField.label.SetColor(4294967015u);
		tTextField.label.AlignmentCenter();
		tTextField.label.AnchorCenter();
		tTextField.label.SetFont(tFont);
		tTextField.softwareKeyboardNoWait = true;
		return tTextField;
	}

	private PN_Button SetButton(ZUIView _rootView, string _path, string _name, Vector2 _location, Vector2 _size, float _depth, ZUIInteraction.OnClickDelegate clickEvent)
	{
		Texture2D texture = PN_Resources.Load(_path, _name, typeof(Texture2D)) as Texture2D;
		PN_Button tButton = _rootView.AddView<PN_Button>();
		tButton.depth = _depth;
		tButton.SetTexture(texture);
		tButton.SetOnClickDelegate(clickEvent);
		tButton.SetSize(_size);
		tButton.SetLocation(_location);
		return tButton;
	}

	private ZUIImage AddImageView(ZUIView _rootView, string _path, string _name, Vector2 _location, Vector2 _size, float _depth)
	{
		ZUIImage tImage = _rootView.AddView<ZUIImage>(_name);
		Texture2D texture = PN_Resources.Load(_path, _name, typeof(Texture2D)) as Texture2D;
		tImage.AlignmentLeftTop();
		tImage.AnchorLeftTop();
		tImage.SetTexture(texture);
		tImage.SetLocation(_location);
		if (_size != Vector2.zero)
		{
			tImage.SetSize(_size);
		}
		tImage.SetDepth(_depth);
		return tImage;
	}

	/// <summary>
	/// Runs the form check only for clicks in state ZUIClickType.Always; other pointer states and a
	/// failed check do nothing.
	/// </summary>
	private void clickTest(ZUIPointer p)
	{
		if (p.state != (int)ZUIClickType.Always)
		{
			return;
		}
		if (this.TextCheck())
		{
			Debug.Log("end");
		}
	}

	/// <summary>
	/// Fails on a null name or ID, on an ID that is empty or holds anything but ASCII letters and
	/// digits (the + needs at least one character), and on an unparsable date. For example, ID
	/// "abc12" passes and "ab-1" fails.
	/// </summary>
	private bool TextCheck()
	{
		if (this.playerNameText.text == null)
		{
			return false;
		}
		if (this.playerIdText.text == null)
		{
			return false;
		}
		string tPlayerId = this.playerIdText.text;
		Regex regex = new Regex("^[a-zA-Z0-9]+$");
		if (!regex.IsMatch(tPlayerId))
		{
			return false;
		}
		Debug.Log(string.Concat(new string[]
		{
			"PlayerName : ",
			this.playerNameText.text,
			", PlayerId : ",
			tPlayerId
		}));
		if (!this.DateJudge(this.yearText.text, this.monthText.text, this.dayText.text))
		{
			Debug.LogError("DateParceError");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Null or empty parts fail at once. Otherwise the parts are joined with slashes, so 2001, 3
	/// and 7 become "2001/3/7", and handed to the string overload.
	/// </summary>
	private bool DateJudge(string _year, string _month, string _day)
	{
		if (string.IsNullOrEmpty(_year) || string.IsNullOrEmpty(_month) || string.IsNullOrEmpty(_day))
		{
			return false;
		}
		string tDate = _year + "/" + _month + "/" + _day;
		return this.DateJudge(tDate);
	}

	/// <summary>
	/// Uses DateTime.Parse with the current culture, so a string it cannot read, such as
	/// "2001/13/40", returns false through the caught FormatException.
	/// </summary>
	private bool DateJudge(string _date)
	{
		try
		{
			DateTime dateTime = DateTime.Parse(_date);
			Debug.Log(dateTime);
		}
		catch (FormatException)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Integer variant of the check, building the date from its three parts and logging it.
	/// </summary>
	private bool DateJudge(int _year, int _month, int _day)
	{
		try
		{
			DateTime dateTime = new DateTime(_year, _month, _day);
			Debug.Log(dateTime);
		}
		catch (FormatException)
		{
			return false;
		}
		return true;
	}

	protected override void OnLateUpdate()
	{
	}
}
