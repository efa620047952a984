/*
 * In Start, finds an existing GameObject named "Button" and, if it carries a ZUIButton, adds a
 * label to it, starts a repeating gamma motion and registers two click handlers. OnClickDelegate
 * is passed directly as a delegate. OnClickListener is registered by name, with this GameObject
 * set as the handler. Both handlers test the same four pointer states, and their logs differ only
 * by the D: and L: prefix.
 */
using UnityEngine;

public class Sample_GUI_Button : MonoBehaviour {

	// --------------------------------------------------------------------------
	// Use this for initialization
	void Start () {
		GameObject __go0;
		ZUIButton __button0;
		ZUILabel __label;
		ZUIMotion __motion;

		// GameObject.Find returns null when no active object has this name; in that case, and when
		// the object lacks a ZUIButton, all setup is skipped.
		__go0 = GameObject.Find( "Button" );
		if( __go0 != null ) {
			__button0 = __go0.GetComponent<ZUIButton>();
			if( __button0 != null ) {
				// 子供に文字列ビューを追加する
				__label = __button0.AddLabel( "ボタン" );
				__label.SetFontSize( 24 );
				__label.SetColor( 0xFFFF0000 );
				__label.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
				__label.SetEffectColor(0xFF3F3F3F);

				// モーションデータの更新と適応
				__motion = ScriptableObject.CreateInstance<ZUIMotion>();
				__motion.repeat = -1;
				__motion.duration = 1.0f;
				__motion.gamma.enabled = true;
				__motion.gamma.SetStart( 1.0f );
				__motion.gamma.SetEnd( 0.5f );
				__button0.interaction.disableInTransition = false;
				__button0.transition.Play ( __motion );

				// 直接呼ばれるコールバック関数を登録
				__button0.SetOnClickDelegate( OnClickDelegate );

				// メッセージ通知する場合の登録
				__button0.SetInteractionHandler( gameObject );
				__button0.SetOnClickListener( "OnClickListener" );
			}
		}
	}

	// --------------------------------------------------------------------------
	void Update () {
	}

	// --------------------------------------------------------------------------
	void OnClickDelegate( ZUIPointer p ) {
		// Each branch tests one state; a state matching none of the four logs nothing.
		if( p.state == ZUIPointerStatus.Click ) {
			Debug.Log ( "D:とにかくクリックされた" );
		}
		else if( p.state == ZUIPointerStatus.SingleClick ) {
			Debug.Log ( "D:即時反応のシングルクリック" );
		}
		else if( p.state == ZUIPointerStatus.DoubleClick ) {
			Debug.Log ( "D:ダブルクリックされた" );
		}
		else if( p.state == ZUIPointerStatus.LongClick ) {
			Debug.Log ( "D:遅延反応のシングルクリック" );
		}
	}

	// --------------------------------------------------------------------------
	void OnClickListener( ZUIPointer p ) {
		if( p.state == ZUIPointerStatus.Click ) {
			Debug.Log ( "L:とにかくクリックされた" );
		}
		else if( p.state == ZUIPointerStatus.SingleClick ) {
			Debug.Log ( "L:即時反応のシングルクリック" );
		}
		else if( p.state == ZUIPointerStatus.DoubleClick ) {
			Debug.Log ( "L:ダブルクリックされた" );
		}
		else if( p.state == ZUIPointerStatus.LongClick ) {
			Debug.Log ( "L:遅延反応のシングルクリック" );
		}
	}
}
