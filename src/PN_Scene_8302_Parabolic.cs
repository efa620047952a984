/*
 * Builds a parabola test: six labelled number fields, a ground strip and two monster sprites
 * placed distance/2 either side of centre. The fire button reads the fields and runs a coroutine.
 * The coroutine moves a circle frame by frame from the left monster along a path set by speed,
 * angle and gravity, then destroys it. Each TA_ParabolicTextField holds its own parsed value,
 * which the scene reads through textFieldDict by field name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Data for one field: its view name and dictionary key, label text, vertical position and starting
/// value.
/// </summary>
[System.Serializable]
public class TA_ParabolicTextFieldInfo
{
	public string name;
	public string text;
	public float y;
	public float value;
	
	public TA_ParabolicTextFieldInfo(string _name, string _text, float _y, float _value)
	{
		name = _name;
		text = _text;
		y = _y;
		value = _value;
	}
}


/// <summary>
/// Builds a 400x30 row with a label on the left and an editable text field on the right, and keeps
/// the last parsed number in value.
/// </summary>
[System.Serializable]
public class TA_ParabolicTextField
{
	private ZUITextField mTextField;
	
	public float value;
	
	public TA_ParabolicTextField(ZUIView root, TA_ParabolicTextFieldInfo info)
	{
		//　下地
		ZUIView baseView = root.AddView<ZUIView> ("base_" + info.name);
		baseView.SetSize( 400f, 30f );
		baseView.SetLocationY( info.y );
		
		// ラベル
		ZUILabel label = baseView.AddView<ZUILabel> ("label");
		label.text = info.text;
		label.SetSize( 50f, 30f );
		label.AlignmentLeftCenter();
		label.AnchorLeftCenter();
		
		//　テキストフィールド
		mTextField = baseView.AddView<ZUITextField> (info.name);
		mTextField.SetSize( 200f, 30f );
		mTextField.SetColorIME( 0xffffffff );
		mTextField.SetColor( 0xffffff00 );
		mTextField.AlignmentRightCenter();
		mTextField.AnchorRightCenter();
		mTextField.SetOnActionDelegate(OnTextFieldAction);
		mTextField.text = info.value.ToString();
		value = info.value;
		
		mTextField.label.SetColor(0xffffffff);
		mTextField.clipper.colorFill = true;
		mTextField.clipper.SetBackgroundColor(0xff333333);
	}
	
	private void OnTextFieldAction(ZUITextField.ZUIEvent tEvent)
	{
		// Only the trigger event is parsed, not every edit.
		if( (int)tEvent.trigger != (int)ZUIEvent.State.Trigger ) return;
		
		// TryParse sets value to 0 on failure, so typing abc leaves value 0 and rewrites the field
		// text to 0; a valid entry such as 3.5 keeps the text as typed.
		if( float.TryParse(tEvent.textField.text, out value) == false )
		{
			mTextField .text = value.ToString();
		}
	}
}


public class PN_Scene_8302_Parabolic : PN_Scene_83_TestWelvorioBase {
	
		private Dictionary<string, TA_ParabolicTextField> textFieldDict = new Dictionary<string, TA_ParabolicTextField>();
		private TA_ParabolicTextFieldInfo[] textFieldInfos = 
		{
			new TA_ParabolicTextFieldInfo("time", "X 到達時間", 45f, 5f),
			new TA_ParabolicTextFieldInfo("angle", "角度", 90f, 45f),
			new TA_ParabolicTextFieldInfo("fliction", "抵抗/s", 135f, 0.1f),
			new TA_ParabolicTextFieldInfo("gravity", "重力/s", 180f, 1f),
			new TA_ParabolicTextFieldInfo("distance", "X 距離", 225f, 400f),
			new TA_ParabolicTextFieldInfo("speed", "初速", 270f, 200f),
		};
		
		private TA_ButtonInfo[] buttonInfos = {
			new TA_ButtonInfo("fire"    , "発射", 0f, 0f, 40f, 40f, eTA_AnchorType.RightBottom, eTA_AnchorType.RightBottom),
			new TA_ButtonInfo("backScene", "戻る", 0f, 0f, 120f, 40f, eTA_AnchorType.RightTop, eTA_AnchorType.RightTop),
		};
		
		private ZUIView mStartMonsterView;
		private ZUIView mEndMonsterView;

		protected override void RemoveSubSceneController() { PN_Scene_83_Controller.RemoveScene(); }
		protected override void ChangeSubScene(int subSceneId) { PN_Scene_83_Controller.ChangeScene((PN_Scene_83_Controller.SCENE)subSceneId); }
		
		protected override void OnAwake()
		{
			base.OnAwake();

			mPlayScreen.SetBackgroundColor(0f, 0f, 0.2f, 1f);
	
			SetupParabolicTextField(textFieldInfos);
			SetupButton(mRoot, buttonInfos);
	
			ZUIImage groundView = mRoot.AddView<ZUIImage>("groundimage");
			groundView.SetSize(1200f, 20f);
			groundView.AlignmentCenterBottom();
			groundView.AnchorCenterBottom();
			groundView.SetColor(0xff008811);
	
			mStartMonsterView = SetupMonster(1001, true);
			mEndMonsterView = SetupMonster(1002, false);
	
	
			// Places the monsters for the starting distance; with 400 they sit at x -200 and +200.
			UpdateDistance(textFieldDict["distance"].value);
		}
	
		private ZUIView SetupMonster(int id, bool bHFlip)
		{
			SsAnimation animation = PN_MonsterSprite.LoadAnimation(id, "Idle"); 
	
			if (animation == null) { return null; }
	
			ZUIView monsterView = PN_MonsterSprite.CreateSpriteView(mRoot, 100f, animation, 0, bHFlip, false);
	
			monsterView.AlignmentCenterBottom();
			monsterView.AnchorCenter();
			monsterView.SetLocationY(-20f);
	
			return monsterView;
		}
	
		private void UpdateDistance(float distance)
		{
			float harf_distance = distance / 2f;
			
			mStartMonsterView.SetLocationX(-harf_distance);
			mEndMonsterView.SetLocationX(harf_distance);
		}
	
		private void SetupParabolicTextField(TA_ParabolicTextFieldInfo[] infos)
		{
			foreach (TA_ParabolicTextFieldInfo info in infos) {
				TA_ParabolicTextField textField = new TA_ParabolicTextField(mRoot, info);
				// Field names are the keys, so two infos with one name would make Add throw.
				textFieldDict.Add(info.name, textField);
			}
		}


		protected override void OnClicked(ZUIPointer p)
		{
			if (p.state != (int)ZUIEvent.State.Click) {
				return;
			}
			switch (p.name) {
			case "fire":
				StartCoroutine(IE_FireBall());
				break;
			case "backScene":
				StartCoroutine(IE_ChangeSubScene(0));
				break;
			}
		}
		
		private IEnumerator IE_FireBall()
		{		
			float time = textFieldDict["time"].value;
			float angle = textFieldDict["angle"].value;
			float fliction = textFieldDict["fliction"].value;
			float gravity = textFieldDict["gravity"].value;
			float speed = textFieldDict["speed"].value;
			
			// A zero or negative angle, or a fliction of 1 or more, ends the coroutine without
			// firing; fliction is used only in this check.
			if (angle <= 0f) { yield break; }
			if (fliction >= 1f) { yield break; }
			
			UpdateDistance(textFieldDict["distance"].value);
			
			//　発射
			ZUICircle circle = mRoot.AddView<ZUICircle>("tama");
			circle.AlignmentCenterBottom();
			circle.AnchorCenter();
			circle.SetSize(20f, 20f);
			circle.SetLocation(mStartMonsterView.location.x, mStartMonsterView.location.y);
			
			float elapsedTime = 0f;
			Vector3 initialVelocity = Vector3.right * speed;
			Debug.Log( initialVelocity );
			
			Vector2 startPos = circle.GetLocation();
			
			// Rotating Vector3.right*speed about Y by angle gives x = speed·cos(angle) and z =
			// -speed·sin(angle); with speed 200 and angle 45, x ≈ 141.4 and z ≈ -141.4.
			initialVelocity = Quaternion.Euler(0f, angle, 0f) * initialVelocity;
			
			while (elapsedTime <= time)
			{
				Vector2 pos = Vector2.zero;
				
				pos.x += initialVelocity.x * elapsedTime;
				// The rotated z component is used as the screen y velocity.
				pos.y += initialVelocity.z * elapsedTime;
				
				pos += startPos;

				// Gravity adds 0.5·g·t² to y; at t = 5 with the default fields, the offset from
				// the start is x ≈ 707 and y ≈ -707 + 12.5 = -694.5.
				pos.y += 0.5f * gravity * elapsedTime * elapsedTime;
				
				circle.SetLocation(pos);
				
				// Takes one position step per frame; elapsed time grows by that frame's deltaTime,
				// and the loop ends once it passes time.
				yield return null;
				
				elapsedTime += Time.deltaTime;
			}
			
			circle.Destroy();
		}
}
