/*
 * Builds a play screen with a drop box near the top and three numbered buttons in a row below it.
 * Awake wires the box's drop delegate to OnDrop and keeps the box's hidden label in mNumber. When
 * something is dropped on the box, OnDrop takes the dragged GameObject from the pointer and reads
 * its ZUIView identity. It then shows that identity in the label at the drop location.
 */
using UnityEngine;

public class Sample_DragAndDrop : MonoBehaviour {
	/// <summary>
	/// Label inside the drop box; it stays invisible until the first drop and then shows the
	/// dropped view's identity.
	/// </summary>
	private ZUILabel	mNumber;
	// --------------------------------------------------------------------------
	private void Awake() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		ZUIScreen	__screen0, __screen1;
		ZUIImage	__droppedView;
		
		__screen0 = ZUIScreen.Create2D( 0, 640 );
		__screen0.name = "FullScreen2D";
		__screen0.cameraDepth = 1;
		__screen0.targetLayerEnabled = false;
		__screen0.SetBackgroundColor( 0xFF000000 );

		__screen1 = ZUIScreen.Create2D( 960, 640 );
		__screen1.name = "PlayScreen2D";
		__screen1.cameraDepth = 2;
		__screen1.targetLayerEnabled = true;
		__screen1.SetBackgroundColor( 0xFF0000FF );

		__droppedView = __screen1.AddView<ZUIImage>("DropBox");
		__droppedView.AlignmentCenterTop();
		__droppedView.AnchorCenterTop();
		__droppedView.SetLocation( 0, 32 );
		__droppedView.SetSize( 640, 320 );
		__droppedView.interaction.enabled = true;
		__droppedView.SetOnDropDelegate( OnDrop );

		mNumber = __droppedView.AddView<ZUILabel>("Number");
		mNumber.AlignmentLeftTop();
		mNumber.AnchorCenter();
		mNumber.SetFontSize( 48 );
		mNumber.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
		mNumber.SetEffectColor(0xFF000000);
		mNumber.SetColor ( 0xFF00FF00 );
		mNumber.visible = false;

		for( int __i0=0; __i0<3; __i0++ )
		{
			ZUIButton	__button;
			__button = __screen1.AddView<ZUIButton>("Button" + (__i0+1));
			__button.AlignmentCenter();
			__button.AnchorCenter();
			__button.SetSize( 96, 96 );
			// The x offset is 240*(index-1), so indices 0, 1 and 2 sit at -240, 0 and 240, all at
			// y 240.
			__button.SetLocation( 240 * (__i0-1), 240 );
			// The identity is the 1-based index as text; OnDrop reads it back from whichever
			// button is dragged onto the box.
			__button.SetIdentity( (__i0+1).ToString() );
			ZUILabel	__label;
			__label = __button.AddView<ZUILabel>("Label" + (__i0+1));
			__label.AlignmentCenter();
			__label.AnchorCenter();
			__label.SetFontSize( 60 );
			__label.SetText( (__i0+1).ToString() );
			__label.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
			__label.SetEffectColor(0xFF000000);
		}
	}

	public void OnDrop( ZUIPointer p ) {
		// This log runs before the null check below, so it checks p.drag itself.
		Debug.Log ( "ドロップされました:" + ( p.drag != null ? p.drag.name : "null" ) );
		GameObject go = p.drag;
		ZUIView view;
		// Stays "Unknown" when nothing was dragged or the dragged object has no ZUIView.
		string identity = "Unknown";
		if( go != null ) {
			view = go.GetComponent<ZUIView>();
			if( view != null ) {
				identity = view.identity;
			}
		}
		mNumber.SetText( identity );
		mNumber.SetLocation( p.location );
		mNumber.visible = true;

	}
	
	// --------------------------------------------------------------------------
	private void Start () {
	}
	
	// --------------------------------------------------------------------------
	private void Update () {
	}
}
