/*
 * Drives a screen that issues and enables an inherit code with a password, redeems another code
 * and password, and authorizes by device through the PN_Sollevik APIs. OnAwake builds the views,
 * OnClick checks input and sets mStep, and OnFixedUpdate runs one step per fixed tick: it starts a
 * request, then polls its result until it reads Succeed or Error. Each outcome opens an alert and
 * parks mStep at -1, and OnAlertDialogDelegate moves mStep to mBack when the dialog returns 0. The
 * code issued in steps 1-2 is kept in mInheritCode, and step 5 enables that code, so issuing must
 * happen before enabling.
 */
using UnityEngine;
using System;

public class PN_Scene_9500_Inherit : PN_SceneController
{
	/// <summary>
	/// Read again at step 1 and at step 5, so any edit made between issuing and enabling is what
	/// gets sent.
	/// </summary>
	private ZUITextField mPasswordView;
	private ZUILabel mInheritCodeView;
	private ZUIButton mEnableButton;
	/// <summary>
	/// Code and password of the account to redeem; Button3 checks them and step 11 sends them.
	/// </summary>
	private ZUITextField mOtherInheritCodeView;
	private ZUITextField mOtherPasswordView;
	private ZUILabel mSollevikIdView;

	/// <summary>
	/// Set in step 2 from the API result; step 3 displays it and step 5 passes it to
	/// UpdatePassword.
	/// </summary>
	private string mInheritCode;
	/// <summary>
	/// 0 matches no branch (idle), -1 waits on an alert, 1-3 issue, 5-7 enable, 11-13 redeem, 90-91
	/// device authorization.
	/// </summary>
	private int mStep;
	/// <summary>
	/// Step restored when an alert returns 0; failures use 0, so the screen goes idle after them.
	/// </summary>
	private int mBack;

	/// <summary>
	/// Shared by the redeem steps (11-12) and the device steps (90-91); each request step replaces
	/// it with a new instance.
	/// </summary>
	private PN_SollevikAuthorizationAPI mAuthorizationAPI;
	/// <summary>
	/// Used for both issuing (1-2) and enabling (5-6); step 5 replaces the instance from step 1.
	/// </summary>
	private PN_SollevikInheritCodeAPI mInheritCodeAPI;

	protected override void OnAwake()
	{
		mPlayScreen = PN_SceneManager.GetPlayScreen();

		// The root also routes taps to OnClick, but its identity "Root" matches no branch there,
		// so background taps do nothing.
		mRoot = mPlayScreen.AddView<ZUIView>("Root");
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(mPlayScreen.GetSize());
		mRoot.interaction.enabled = true;
		mRoot.SetOnClickDelegate(this.OnClick);
		mRoot.identity = "Root";

		ZUIImage tBG = mRoot.AddView<ZUIImage>("BG");
		tBG.AlignmentCenter();
		tBG.AnchorCenter();
		tBG.SetSize(mRoot.size);

		{
			// Rows are 96 high: device button at y 0, password row at 96, code labels at 192,
			// enable button at 288.
			float tLocationY = 0;
		
			mEnableButton = tBG.AddView<ZUIButton>("AuthorizeWithDevice");
			mEnableButton.SetLocation(0,tLocationY);
			mEnableButton.SetSize(mRoot.size.x,96);
			mEnableButton.AddLabel("AuthorizeWithDevice");
			mEnableButton.SetOnClickDelegate(this.OnClick);
			mEnableButton.identity="Button0";
			mEnableButton.SetActive(true);
			tLocationY += 96;

                        mPasswordView = tBG.AddView<ZUITextField>("Password");
                        mPasswordView.SetLocation(0, tLocationY);
                        // Width _w - 160 leaves exactly the 160-wide button placed at x = _w - 160
                        // on the same row.
                        mPasswordView.SetSize(mRoot._w - 160, 96);
                        mPasswordView.placeholder.SetText("パスワードを入力");
						mPasswordView.softwareKeyboardNoWait = true;

                        ZUIButton tCreateInheritCodeButton = tBG.AddView<ZUIButton>("Button");
                        tCreateInheritCodeButton.SetLocation(mRoot._w - 160, tLocationY);
                        tCreateInheritCodeButton.SetSize(160, 96);
                        tCreateInheritCodeButton.AddLabel("決定");
                        tCreateInheritCodeButton.SetOnClickDelegate(this.OnClick);
                        // These identity strings are what OnClick compares against to pick a flow.
                        tCreateInheritCodeButton.identity="Button1";

			tLocationY += 96;

			mInheritCodeView = tBG.AddView<ZUILabel>("Inherit Code");
			mInheritCodeView.SetLocation(0,tLocationY);
			mInheritCodeView.SetFontSize(64);
			mInheritCodeView.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
			mInheritCodeView.SetEffectColor(0x0FF00000);
			mInheritCodeView.SetColor(0xFFFFFFFF);

			// Shares the y 192 row with the code label; right-top alignment and anchor keep it on
			// the opposite edge.
			mSollevikIdView = tBG.AddView<ZUILabel>("Sollevik Id");
			mSollevikIdView.SetLocation(0, tLocationY);
			mSollevikIdView.SetFontSize(64);
			mSollevikIdView.AlignmentRightTop();
			mSollevikIdView.AnchorRightTop();
			mSollevikIdView.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
			mSollevikIdView.SetEffectColor(0x0FF00000);
			mSollevikIdView.SetColor(0xFFFF00FF);
			string tSollevikId = PN_Sollevik.GetGuid();
			// With no stored guid the label keeps its default text.
			if( !String.IsNullOrEmpty(tSollevikId) )
			{
				mSollevikIdView.text = tSollevikId;
			}
			
			tLocationY += 96;

			mEnableButton = tBG.AddView<ZUIButton>("Enable Button");
			mEnableButton.SetLocation(0,tLocationY);
			mEnableButton.SetSize(mRoot.size.x,96);
			mEnableButton.AddLabel("引き継ぎコードを有効化する");
			mEnableButton.SetOnClickDelegate(this.OnClick);
			mEnableButton.identity="Button2";
			// Hidden until step 3, so enabling cannot be requested before a code has been issued.
			mEnableButton.SetActive(false);
		}

		{
			// Second block: title at y 384, code field at 384 + 32 = 416, password field and 実行
			// button at 416 + 96 = 512.
			float tLocationY = 384;

			ZUILabel tLabel;
			tLabel = tBG.AddView<ZUILabel>("Label");
			tLabel.SetText("以下は引き継ぎ用");
			tLabel.SetLocation(0,tLocationY);
			tLabel.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
			tLabel.SetEffectColor(0x0FF00000);
			tLabel.SetColor(0xFF00FF00);
			tLabel.SetFontSize(32);
			tLocationY += 32;
			
			mOtherInheritCodeView = tBG.AddView<ZUITextField>("Other Inherit Code");
			mOtherInheritCodeView.SetLocation(0,tLocationY);
			mOtherInheritCodeView.SetSize(mRoot._w-160,96);
			mOtherInheritCodeView.placeholder.SetText("引き継ぎコードを入力");
			mOtherInheritCodeView.softwareKeyboardNoWait = true;
			tLocationY += 96;

			mOtherPasswordView = tBG.AddView<ZUITextField>("Other Password");
			mOtherPasswordView.SetLocation(0,tLocationY);
			mOtherPasswordView.SetSize(mRoot._w-160,96);
			mOtherPasswordView.placeholder.SetText("パスワードを入力");
			mOtherPasswordView.softwareKeyboardNoWait = true;

			ZUIButton tButton;
			tButton = tBG.AddView<ZUIButton>("Button");
			tButton.SetLocation(mRoot._w-160,tLocationY);
			tButton.SetSize(160,96);
			tButton.AddLabel("実行");
			tButton.SetOnClickDelegate(this.OnClick);
			tButton.identity="Button3";
		}
	}

	protected override void OnStart()
	{
	}

	protected override void OnUpdate()
	{
	}

	protected override void OnFixedUpdate()
	{
		// Request steps (1, 5, 11) call the API once and advance; poll steps (2, 6, 12) check
		// result every tick, and any result other than Succeed or Error leaves mStep as is so the
		// next tick checks again.
		if( mStep == 1 )
		{
			string tPassword = mPasswordView.text;
			
			mInheritCodeAPI = new PN_SollevikInheritCodeAPI();
			
			// A false return means no request was started, so there is nothing to poll; the alert
			// resumes at 0.
			if( !mInheritCodeAPI.CreateWithPassword(tPassword) )
			{
				PN_AlertDialog.Open(mRoot,"引き継ぎコードが取得出来ません１","OK",this.OnAlertDialogDelegate).identity="Error";
				
				mStep = -1;
				mBack = 0;
				
				return;
			}
			
			mStep = 2;
		}
		else if( mStep == 2 )
		{
			if( mInheritCodeAPI.result == PN_SollevikResult.Succeed )
			{
				mInheritCode = mInheritCodeAPI.data.code;
				
				PN_AlertDialog.Open(mRoot,"引き継ぎコードの取得に成功しました(" + mInheritCodeAPI.data.available + ")","OK",this.OnAlertDialogDelegate);
				
				mStep = -1;
				// After OK, step 3 shows the code and reveals the enable button.
				mBack = 3;
			}
			else if( mInheritCodeAPI.result == PN_SollevikResult.Error )
			{
				PN_AlertDialog.Open(mRoot,"引き継ぎコードが取得出来ません(" + mInheritCodeAPI.errorCode + " " + mInheritCodeAPI.errorMessage + ")","OK",this.OnAlertDialogDelegate);
				
				mStep = -1;
				mBack = 0;
				
				return;
			}
		}
		else if( mStep == 3 )
		{
			// mStep stays 3, so these calls repeat every tick with the same values until a button
			// moves mStep.
			mInheritCodeView.text = mInheritCode;
			mInheritCodeView.SetColor(0xFFFF0000);
			mEnableButton.SetActive(true);
		}
		else if( mStep == 5 )
		{
			string tPassword = mPasswordView.text;
			
			mInheritCodeAPI = new PN_SollevikInheritCodeAPI();
			
			// Enables the code from step 2 using the password field's current text.
			if( !mInheritCodeAPI.UpdatePassword(mInheritCode,tPassword) )
			{
				PN_AlertDialog.Open(mRoot,"引き継ぎコードを有効化出来ません","OK",this.OnAlertDialogDelegate);
				
				mStep = -1;
				mBack = 0;
				
				return;
			}
			
			mStep = 6;
		}
		else if( mStep == 6 )
		{
			if( mInheritCodeAPI.result == PN_SollevikResult.Succeed )
			{
				PN_AlertDialog.Open(mRoot,"引き継ぎコードの有効化に成功しました(" + mInheritCodeAPI.data.available + ")","OK",this.OnAlertDialogDelegate);
				
				mStep = -1;
				mBack = 7;
			}
			else if( mInheritCodeAPI.result == PN_SollevikResult.Error )
			{
				PN_AlertDialog.Open(mRoot,"引き継ぎコードの有効化に失敗しました(" + mInheritCodeAPI.errorCode + " " + mInheritCodeAPI.errorMessage + ")","OK",this.OnAlertDialogDelegate);
				
				mStep = -1;
				mBack = 0;
				
				return;
			}
		}
		else if( mStep == 7 )
		{
			// Like step 3, this repeats every tick until another button changes mStep.
			mInheritCodeView.SetColor(0xFF0000FF);
		}
		else if( mStep == 11 )
		{
			string tInheritCode = mOtherInheritCodeView.text;
			string tPassword    = mOtherPasswordView.text;
			
			mAuthorizationAPI = new PN_SollevikAuthorizationAPI();
			
			if( !mAuthorizationAPI.AuthorizeWithCode(tInheritCode,tPassword) )
			{
				PN_AlertDialog.Open(mRoot,"引き継ぎを実効出来ません","OK",this.OnAlertDialogDelegate);

				mStep = -1;
				mBack = 0;
				
				return;
			}
			
			mStep = 12;
		}
		else if( mStep == 12 )
		{
			if( mAuthorizationAPI.result == PN_SollevikResult.Succeed )
			{
				string tGuid = mAuthorizationAPI.data.guid;
				// An empty guid leaves the previously shown id in place; the alert still shows the
				// raw value.
				if( !String.IsNullOrEmpty(tGuid) )
				{
					mSollevikIdView.text = tGuid;
				}
				PN_AlertDialog.Open(mRoot,"引き継ぎに成功しました(" + mAuthorizationAPI.data.guid + ")","OK",this.OnAlertDialogDelegate);

				mStep = -1;
				mBack = 13;
			}
			else if( mAuthorizationAPI.result == PN_SollevikResult.Error )
			{
				PN_AlertDialog.Open(mRoot,"引き継ぎに失敗しました(" + mAuthorizationAPI.errorCode + ":" + mAuthorizationAPI.errorMessage + ")","OK",this.OnAlertDialogDelegate);

				mStep = -1;
				mBack = 0;
				
				return;
			}
		}
		else if( mStep == 13 )
		{
		}

		// A separate if chain; the chain above never sets mStep to 90 or 91, so only Button0
		// starts this path.
		if( mStep == 90 )
		{
			mAuthorizationAPI = new PN_SollevikAuthorizationAPI();
			// The return value is not checked here; mStep moves to 91 regardless and polling
			// decides the outcome.
			mAuthorizationAPI.AuthorizeWithDevice();

			mStep = 91;
		}
		else if( mStep == 91 )
		{
			if( mAuthorizationAPI.result == PN_SollevikResult.Succeed )
			{
				string tGuid = mAuthorizationAPI.data.guid;
				if( !String.IsNullOrEmpty(tGuid) )
				{
					mSollevikIdView.text = tGuid;
				}
				Debug.Log("認証成功");

				PN_AlertDialog.Open(mRoot,"デバイス認証成功(" + mAuthorizationAPI.data.guid + ")","OK",this.OnAlertDialogDelegate);

				mStep = -1;
				// Success resumes at 0 (idle), unlike the other flows, which resume at a display
				// step.
				mBack = 0;
			}
			else if( mAuthorizationAPI.result == PN_SollevikResult.Error )
			{
				Debug.Log("認証失敗");

				PN_AlertDialog.Open(mRoot,"デバイス認証失敗","OK",this.OnAlertDialogDelegate);
				
				mStep = -1;
				mBack = 0;
				
				return;
			}
		}
	}

	private void OnClick(ZUIPointer p)
	{
		// Only pointer events whose state equals ZUIClickType.Always act; other states are
		// ignored.
		if( p.state == (int)ZUIClickType.Always )
		{
			if( p.identity == "Button0" )
			{
				mStep = 90;
			}

			if( p.identity == "Button1" )
			{
				string tPassword = mPasswordView.text;
				
				// An empty password stops here; setting -1 also halts any step in progress until
				// the alert closes.
				if( String.IsNullOrEmpty(tPassword) )
				{
					PN_AlertDialog.Open(mRoot,"パスワードが入力されていません","OK",this.OnAlertDialogDelegate);
					
					mStep = -1;
					mBack = 0;
					
					return;
				}
				
				mStep = 1;
			}

			if( p.identity == "Button2" )
			{
				mStep = 5;
			}

			if( p.identity == "Button3" )
			{
				string tInheritCode = mOtherInheritCodeView.text;
				string tPassword    = mOtherPasswordView.text;
				
				// Both fields must be non-empty before step 11 may send them.
				if( String.IsNullOrEmpty(tInheritCode) || String.IsNullOrEmpty(tPassword) )
				{
					PN_AlertDialog.Open(mRoot,"引き継ぎコードまたはパスワードが入力されていません","OK",this.OnAlertDialogDelegate);
					
					mStep = -1;
					mBack = 0;
					
					return;
				}

				mStep = 11;
			}
		}
	}
	
	public void OnAlertDialogDelegate( string tIdentity, int tResult )
	{
		// Any other result leaves mStep at -1, so nothing further runs until another button is
		// pressed.
		if( tResult == 0 )
		{
			mStep = mBack;
		}
	}
}
