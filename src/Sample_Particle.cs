/*
 * Places four particle views around the center of the play screen, one at each combination of x
 * ±240 and y ±120. The pair at y -120 is built from a texture, one in grayscale and one not. The
 * pair at y 120 is built from the same smoke prefab, with larger start speed and start size.
 */
using UnityEngine;

public class Sample_Particle : MonoBehaviour {
	// --------------------------------------------------------------------------
	private void Awake() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		ZUIScreen	__screen0, __screen1;
		
		__screen0 = ZUIScreen.Create2D( 0, 640 );
		__screen0.name = "FullScreen2D";
		__screen0.cameraDepth = 1;
		__screen0.targetLayerEnabled = false;
		__screen0.SetBackgroundColor( 0xFF000000 );

		__screen1 = ZUIScreen.Create2D( 960, 640 );
		__screen1.name = "PlayScreen2D";
		__screen1.cameraDepth = 2;
		__screen1.targetLayerEnabled = true;
		__screen1.SetBackgroundColor( 0xFF00FF00 );
		
		// Texture型を流し込みながら実体化する
		Texture2D __texture = Resources.Load( "Textures/Icon72x72", typeof(Texture2D) ) as Texture2D;
		ZUIParticle __p0 = __screen1.AddView<ZUIParticle>( );
		__p0.AlignmentCenter();
		__p0.AnchorCenter();
		__p0.SetLocation( -240, -120 );
		__p0.MakeParticleObject( __texture );
		// grayscale is set after MakeParticleObject and is the only setting besides x that differs
		// between the two texture views.
		__p0.grayscale = true;
		
		ZUIParticle __p1 = __screen1.AddView<ZUIParticle>( );
		__p1.AlignmentCenter();
		__p1.AnchorCenter();
		__p1.SetLocation( 240, -120 );
		__p1.MakeParticleObject( __texture );
		__p1.grayscale = false;
		
		
		// GameObjectをリソースから流し込む
		GameObject __prefab = Resources.Load( "Effect/FortressSmoke/smoke3/smoke3", typeof(GameObject) ) as GameObject;
		ZUIParticle __p2 = __screen1.AddView<ZUIParticle>( );
		__p2.AlignmentCenter();
		__p2.AnchorCenter();
		__p2.SetLocation( -240, 120 );
		__p2.SetParticleObject( __prefab );
		// パラメータの調整（小さすぎるため）
		__p2.system.startSpeed = 200;
		__p2.system.startSize = 100;
		
		ZUIParticle __p3 = __screen1.AddView<ZUIParticle>( );
		__p3.AlignmentCenter();
		__p3.AnchorCenter();
		__p3.SetLocation( 240, 120 );
		__p3.SetParticleObject( __prefab );
		// パラメータの調整（小さすぎるため）
		__p3.system.startSpeed = 200;
		__p3.system.startSize = 100;
	}

	// --------------------------------------------------------------------------
	private void Start () {
	}

	// --------------------------------------------------------------------------
	private void Update () {
	}
}
