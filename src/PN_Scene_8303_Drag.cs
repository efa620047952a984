/*
 * Runs a drag-and-drop test inside a 900x600 screen: a scroll strip holds 27 monster icon buttons,
 * and a large drop area receives spawned monsters. Pressing a button stores its id in mMonsterId.
 * Holding on the strip then shows a drag icon at the press point and stops scrolling; release
 * hides it and clears the id. A drop with an id set spawns an idle sprite at the drop point, and
 * spawned views are kept in mMonsterViewList so the clear button can destroy them.
 */
using UnityEngine;
using System.Collections.Generic;

public class PN_Scene_8303_Drag : PN_Scene_83_TestWelvorioBase {
		
		private TA_ButtonInfo[] buttonInfos = {
			new TA_ButtonInfo("clear",   "クリア",   0f,   0f, 120f, 40f, eTA_AnchorType.LeftTop, eTA_AnchorType.LeftTop),
			new TA_ButtonInfo("backScene", "戻る", 0f, 0f, 120f, 40f, eTA_AnchorType.RightTop, eTA_AnchorType.RightTop),
		};

		protected override void RemoveSubSceneController() { PN_Scene_83_Controller.RemoveScene(); }
		protected override void ChangeSubScene(int subSceneId) { PN_Scene_83_Controller.ChangeScene((PN_Scene_83_Controller.SCENE)subSceneId); }
		
		private ZUIScrollView mScrollView;
		private ZUIScreen mRootScreen;
		private ZUIImage mDragImageView;
		/// <summary>
		/// Button names are this prefix plus the monster id, which GetMonsterIdForButton parses
		/// back.
		/// </summary>
		private const string mBtnName = "DragIconBtn_";
		
		private List<ZUIView> mMonsterViewList = new List<ZUIView>();
		
		/// <summary>
		/// -1 means no monster is picked; OnDrop and the hold branch do nothing while it holds.
		/// </summary>
		private int mMonsterId = -1;
		
		
		protected override void OnAwake()
		{
			base.OnAwake();
			
			mRoot.interaction.enabled = true;
			
			ZUIScreen rootScreen = mRoot.AddView<ZUIScreen>("rootscreen");
			rootScreen.SetSize(900f, 600f);
			rootScreen.SetBackgroundColor(0xff888888);
			rootScreen.AlignmentCenter();
			rootScreen.AnchorCenter();
			mRootScreen = rootScreen;

			SetupButton( mRoot, buttonInfos );

			ZUIView parent = mRootScreen;		
			{
				//　ScrollView
				ZUIScrollView scrollView = parent.AddView<ZUIScrollView>("scrollview");
				scrollView.AlignmentCenterBottom();
				scrollView.AnchorCenterBottom();
				scrollView.SetSize(800f, 70f);
				scrollView.SetLocationY(-5f);
				scrollView.SetBackgroundColor(0xff444444);
				// The content width fits 27 buttons at 65-unit steps: the last starts at 26·65 =
				// 1690 and ends at 1750, leaving 5 spare.
				scrollView.contentView.SetSize(1755f, 70f);
				scrollView.SetBounces(true);
				scrollView.SetScalingEnabled(false);
				scrollView.SetOnPressDelegate(OnPressScrollView);
				mScrollView = scrollView;
				
				//　ScrollView内にモンスターボタンを生成する
				ZUIButton button = null;
				for (int count = 0; count < 27; count++) {
					// Buttons get ids 1001 to 1027.
					int drawNumber = 1001 + count;
					
					//　ボタンの生成
					button = scrollView.contentView.AddView<ZUIButton>( mBtnName + drawNumber.ToString() );
					button.SetSize(60f, 60f);
					button.AlignmentLeftCenter();
					button.AnchorLeftCenter();
					button.SetLocationX(count * 65f);
					button.SetCancelBySlide(true);
					button.SetOnPressDelegate(OnPressScrollBtn);
					button.SetOnClickDelegate(OnClickScrollBtn);
					
					//　アイコンの貼り付け
					Texture2D iconTexture2D = PN_MonsterSprite.LoadTexture(drawNumber, "Icon");
					ZUIImage image = button.AddView<ZUIImage>("icon");
					image.SetTexture(iconTexture2D);
					image.AlignmentCenter();
					image.AnchorCenter();
					image.SetSize(55f, 55f);
				}
				
				//　ドラッグボタン
				ZUIImage imageView = parent.AddView<ZUIImage>("dragimageview");
				imageView.SetSize(55f, 55f);
				imageView.AlignmentLeftTop();
				imageView.AnchorCenter();
				imageView.visible = false;
				mDragImageView = imageView;
				
				//　DropView
				ZUIImage dropView = parent.AddView<ZUIImage>("dropview");
				dropView.AlignmentCenter();
				dropView.AnchorCenter();
				dropView.SetSize(800f, 400f);
				dropView.SetColor(0xff444444);
				dropView.SetOnDropDelegate(this.OnDrop);
			}
		}
		
		
		protected override void OnClicked(ZUIPointer p)
		{
				if (p.state != (int)ZUIEvent.State.Click) {
					return;
				}
				switch (p.name) {
				case "clear":
					ClearMonster();
					break;
				case "backScene":
					StartCoroutine(IE_ChangeSubScene(0));
					break;
				}
			}
			
			
			private void ClearMonster()
			{
				if (mMonsterViewList != null) {
					foreach(ZUIView element in mMonsterViewList) {
						// The Unity bool check skips entries whose object is already destroyed.
						if (element) {
							element.Destroy();
						}
					}
				mMonsterViewList.Clear();
			}
		}
		
		
		private void OnPressScrollView(ZUIPointer p)
		{
			switch(p.state) {
				case (int)ZUIEvent.State.Press:
					break;
				case (int)ZUIEvent.State.Hold:
					// The drag icon appears only while the root screen reports a press, the root's
					// press location y is 540 or less, and a button press has set an id.
					if (mRootScreen.interaction.isPress && mRoot.interaction.pressLocation.y <= 540f && mMonsterId != -1) {
						Texture2D iconTexture2D = PN_MonsterSprite.LoadTexture(mMonsterId, "Icon");
						mDragImageView.SetTexture(iconTexture2D);
						mDragImageView.depth = -200;
						mScrollView.SetScrollingEnabled(false);
						mDragImageView.visible = true;
						Vector2 pos = mRootScreen.interaction.pressLocation;
						mDragImageView.SetLocation(pos);
					}
					break;
				case (int)ZUIEvent.State.Release:
					// Release clears the picked id, so a later drop spawns nothing until another
					// button press.
					mMonsterId = -1;
					mDragImageView.visible = false;
					mScrollView.SetScrollingEnabled(true);
					break;
				}
		}
		
		
		private void OnPressScrollBtn(ZUIPointer p)
		{
			if (p.state == (int)ZUIEvent.State.Press) {
				mMonsterId = GetMonsterIdForButton(p.hitGameObject.name);
			}
		}
		
		
		private void OnClickScrollBtn(ZUIPointer p)
		{
			Debug.Log("OnClickScrollBtn:" + p.state.ToString());
		}
		
		
		private int GetMonsterIdForButton(string name)
		{
			// For DragIconBtn_1001 this splits into DragIconBtn and 1001 and returns 1001; a name
			// with no _ or @ returns -1, and a non-numeric second part makes int.Parse throw.
			string[] split_name = name.Split('_', '@');
			if (split_name.Length < 2) {
				Debug.Log("no monster id.");
				return -1;
			}
			return int.Parse(split_name[1]);
		}
		
		
		public void OnDrop(ZUIPointer p)
		{
			if (mMonsterId == -1) {
				return;
			}
			
			// The monster is parented to whichever view was hit and placed at the pointer
			// location.
			ZUIView parent = p.hitGameObject.GetComponent<ZUIView>();
			if (parent) {
				SsAnimation animation = PN_MonsterSprite.LoadAnimation(mMonsterId, "idle"); 
				if (animation) {
					ZUIView monsterView = PN_MonsterSprite.CreateSpriteView(parent, -100f, animation, 0, false, false);
					monsterView.SetLocation(p.location);
					monsterView.name = "DropMonster_" + mMonsterId.ToString();
					mMonsterViewList.Add(monsterView);
				}
			}
		}
}
