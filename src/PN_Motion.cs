/*
 * Builds and starts ready-made UI animations on a ZUIView. Each method returns at once when the
 * view is null, creates new ZUIMotion objects with ScriptableObject.CreateInstance, and turns on
 * only the channels it needs (scale, alpha or location) with start and end values. It then plays
 * them through the view's transition. Pop motions register two named stages linked by next. Fades
 * stop the running transition before adding theirs and then set the view's abort flag. The window
 * and slide methods pass the motion straight to Play, and WindowIn and WindowOut also return it.
 */
using UnityEngine;

/// <summary>
/// ポップアップ
/// </summary>
public static class PN_Motion
{
    //---------------------------------------------------------
	/// <summary>
	/// PopInモーション
	/// </summary>
	public static void PopIn(ZUIView tView, float delay)
	{
		if(tView == null)
		{
			return;
		}
		
        // First stage: after delay, scale shrinks from 1.2 to 0.9 over 0.4 seconds along
        // EaseInCirc.
        ZUIMotion wa0       = ScriptableObject.CreateInstance<ZUIMotion>();
        wa0.duration        = 0.4f;

        wa0.scale.enabled   = true;
        wa0.scale.SetStart(1.2f);
        wa0.scale.SetEnd(0.9f);
        wa0.scale.delay     = delay;
        wa0.scale.curve     = ZUICurve.EaseInCirc;
        wa0.scale.place     = ZUIPlace.AbsoluteAndReplace;
        // next names the stage that follows, so "Second" must be registered under that exact key
        // before the chain reaches it.
        wa0.next            = "Second";
        tView.transition.Add("First", wa0);

        // The second stage brings the view from 0.9 back to full size in 0.2 seconds, a short
        // settle after the shrink.
        ZUIMotion wa1       = ScriptableObject.CreateInstance<ZUIMotion>();
        wa1.duration        = 0.2f;
        wa1.scale.enabled   = true;
        wa1.scale.SetStart(0.9f);
        wa1.scale.SetEnd(1.0f);
        wa1.scale.place     = ZUIPlace.AbsoluteAndReplace;
        tView.transition.Add("Second", wa1);

        // Only First is started here; Second runs through the chain.
        tView.transition.Play("First");
    }

	//---------------------------------------------------------
	/// <summary>
	/// PopIn+上へ座標移動モーション
	/// </summary>
	public static void PopRise(ZUIView tView, float delay)
	{
		if(tView == null)
		{
			return;
		}
		
        ZUIMotion wa0       = ScriptableObject.CreateInstance<ZUIMotion>();
        wa0.duration        = 0.4f;
		
        wa0.scale.enabled   = true;
        wa0.scale.SetStart(1.2f);
        wa0.scale.SetEnd(0.9f);
        wa0.scale.delay     = delay;
        wa0.scale.curve     = ZUICurve.EaseInCirc;
        wa0.scale.place     = ZUIPlace.AbsoluteAndReplace;
		
        // During the first stage the view also moves from 0 to 400 on y, linearly and after the
        // same delay as the scale.
        wa0.location.enabled   = true;
        wa0.location.SetStart(0.0f, 0.0f);
        wa0.location.SetEnd(0.0f, 400.0f);
        wa0.location.delay     = delay;
        wa0.location.curve     = ZUICurve.Linear;
        wa0.location.place     = ZUIPlace.AbsoluteAndReplace;
		
        wa0.next            = "Second";
        tView.transition.Add("First", wa0);
		
        ZUIMotion wa1       = ScriptableObject.CreateInstance<ZUIMotion>();
        wa1.duration        = 0.2f;
		
        wa1.scale.enabled   = true;
        wa1.scale.SetStart(0.9f);
        wa1.scale.SetEnd(1.0f);
        wa1.scale.place     = ZUIPlace.AbsoluteAndReplace;
		
        // The second stage's location is placed relatively, from 0 to -50 on y, and also waits
        // delay, while its scale starts at once.
        wa1.location.enabled   = true;
        wa1.location.SetStart(0.0f, 0.0f);
        wa1.location.SetEnd(0.0f, -50.0f);
        wa1.location.delay     = delay;
        wa1.location.curve     = ZUICurve.Linear;
        wa1.location.place     = ZUIPlace.RelativeAndReplace;
		
        tView.transition.Add("Second", wa1);

        tView.transition.Play("First");
    }

	//---------------------------------------------------------
	/// <summary>
	/// フェードインモーション
	/// </summary>
	public static void FadeIn(ZUIView tView, float delay)
	{
		// Uses a default duration of 0.3 seconds.
		FadeIn(tView, delay, 0.3f);
	}
	
	//---------------------------------------------------------
	/// <summary>
	/// フェードインモーション
	/// </summary>
	public static void FadeIn(ZUIView tView, float delay, float duration)
	{
		if(tView == null)
		{
			return;
		}
		
		// Any running transition is stopped before the new motion is added and played.
		tView.transition.Stop();
		
        ZUIMotion w0       = ScriptableObject.CreateInstance<ZUIMotion>();
		w0.duration        = duration;

        w0.alpha.enabled   = true;
        // Alpha goes linearly from fully transparent to opaque over duration, after delay.
        w0.alpha.SetStart(0.0f);
        w0.alpha.SetEnd(1.0f);
        w0.alpha.delay     = delay;
        w0.alpha.curve     = ZUICurve.Linear;
        w0.alpha.place     = ZUIPlace.AbsoluteAndReplace;

		tView.transition.Add("FadeIn", w0);

        tView.transition.Play("FadeIn");
		// In this class, abort is set to false after fade-ins and to true after fade-outs.
		tView.abort	= false;
	}

	//---------------------------------------------------------
	/// <summary>
	/// フェードインモーション (マスク用)(00000098)
	/// </summary>
	public static void FadeInMask(ZUIView tView, float delay)
	{
		if(tView == null)
		{
			return;
		}
		
		tView.transition.Stop();
		
        ZUIMotion w0       = ScriptableObject.CreateInstance<ZUIMotion>();
		w0.duration        = 0.3f;

        w0.alpha.enabled   = true;
        w0.alpha.SetStart(0.0f);
        // Mask fades peak at 0.6 alpha rather than 1, so what lies behind the mask stays partly
        // visible.
        w0.alpha.SetEnd(0.6f);
        w0.alpha.delay     = delay;
        w0.alpha.curve     = ZUICurve.Linear;
        w0.alpha.place     = ZUIPlace.AbsoluteAndReplace;

		tView.transition.Add("FadeIn", w0);

        tView.transition.Play("FadeIn");
		tView.abort	= false;
	}
	
	//---------------------------------------------------------
	/// <summary>
	/// フェードアウトモーション (マスク用)(00000098)
	/// </summary>
	public static void FadeOutMask(ZUIView tView, float delay)
	{
		if(tView == null)
		{
			return;
		}
		
		tView.transition.Stop();
		
		ZUIMotion w0	   = ScriptableObject.CreateInstance<ZUIMotion>();
		w0.duration		   = 0.3f;
		
		w0.alpha.enabled   = true;
		// Starts at 0.6, the level FadeInMask ends at.
		w0.alpha.SetStart(0.6f);
		w0.alpha.SetEnd(0.0f);
		w0.alpha.delay	   = delay;
		w0.alpha.curve	   = ZUICurve.Linear;
		w0.alpha.place	   = ZUIPlace.AbsoluteAndReplace;
		
		tView.transition.Add("FadeOut", w0);
		
		tView.transition.Play("FadeOut");
		tView.abort = true;
	}
	
	//---------------------------------------------------------
	/// <summary>
	/// フェードスケールインモーション
	/// </summary>
	public static void FadeScaleIn(ZUIView tView, float delay)
	{
		// Uses a default duration of 0.3 seconds.
		FadeScaleIn(tView, delay, 0.3f);
	}
	
	//---------------------------------------------------------
	/// <summary>
	/// フェードスケールインモーション
	/// </summary>
	public static void FadeScaleIn(ZUIView tView, float delay, float duration)
	{
		if(tView == null)
		{
			return;
		}
		
		tView.transition.Stop();
		
        ZUIMotion w0			= ScriptableObject.CreateInstance<ZUIMotion>();
		w0.duration				= duration;
		
        w0.alpha.enabled		= true;
        w0.alpha.SetStart(0.0f);
        w0.alpha.SetEnd(1.0f);
        w0.alpha.delay			= delay;
        w0.alpha.curve			= ZUICurve.EaseOut;
        w0.alpha.place			= ZUIPlace.AbsoluteAndReplace;
		
        // Scale grows from 0.8 to 1.0 alongside the alpha, both EaseOut, so the view fades in
        // while it enlarges.
        w0.scale.enabled		= true;
        w0.scale.SetStart(0.8f);
        w0.scale.SetEnd(1.0f);
        w0.scale.delay			= delay;
        w0.scale.curve			= ZUICurve.EaseOut;
        w0.scale.place			= ZUIPlace.AbsoluteAndReplace;
		
		tView.transition.Add("FadeIn", w0);
		
        tView.transition.Play("FadeIn");
		tView.abort				= false;
	}
	
	//---------------------------------------------------------
	/// <summary>
	/// フェードアウトモーション
	/// </summary>
	public static void FadeOut(ZUIView tView, float delay)
	{
		// Uses a default duration of 0.3 seconds.
		FadeOut(tView, delay, 0.3f);
	}
	
	//---------------------------------------------------------
	/// <summary>
	/// フェードアウトモーション
	/// </summary>
	public static void FadeOut(ZUIView tView, float delay, float duration)
	{
		if(tView == null)
		{
			return;
		}
		
		tView.transition.Stop();
		
        ZUIMotion w0	   = ScriptableObject.CreateInstance<ZUIMotion>();
		w0.duration		   = duration;
		
        w0.alpha.enabled   = true;
        w0.alpha.SetStart(1.0f);
        w0.alpha.SetEnd(0.0f);
        w0.alpha.delay	   = delay;
        w0.alpha.curve	   = ZUICurve.Linear;
        w0.alpha.place	   = ZUIPlace.AbsoluteAndReplace;

		tView.transition.Add("FadeOut", w0);

        tView.transition.Play("FadeOut");
		tView.abort = true;
	}
	
	//---------------------------------------------------------
	/// <summary>
	/// フェードスケールアウトモーション
	/// </summary>
	public static void FadeScaleOut(ZUIView tView, float delay)
	{
		// Uses a default duration of 0.3 seconds.
		FadeScaleOut(tView, delay, 0.3f);
	}
	
	//---------------------------------------------------------
	/// <summary>
	/// フェードスケールアウトモーション
	/// </summary>
	public static void FadeScaleOut(ZUIView tView, float delay, float duration)
	{
		if(tView == null)
		{
			return;
		}
		
		tView.transition.Stop();
		
        ZUIMotion w0			= ScriptableObject.CreateInstance<ZUIMotion>();
		w0.duration				= duration;
		
        w0.alpha.enabled		= true;
        w0.alpha.SetStart(1.0f);
        w0.alpha.SetEnd(0.0f);
        w0.alpha.delay			= delay;
        w0.alpha.curve			= ZUICurve.EaseOut;
        w0.alpha.place			= ZUIPlace.AbsoluteAndReplace;
		
        // This mirrors FadeScaleIn: alpha goes from 1 to 0 while scale shrinks to 0.8.
        w0.scale.enabled		= true;
        w0.scale.SetStart(1.0f);
        w0.scale.SetEnd(0.8f);
        w0.scale.delay			= delay;
        w0.scale.curve			= ZUICurve.EaseOut;
        w0.scale.place			= ZUIPlace.AbsoluteAndReplace;

		tView.transition.Add("FadeOut", w0);

        tView.transition.Play("FadeOut");
		tView.abort				= true;
	}
	
	//---------------------------------------------------------
	/// <summary>
	/// バルーン出現モーション
	/// </summary>
	public static void BallonAppear(ZUIView tView, float delay)
	{
		if(tView == null)
		{
			return;
		}
		
        ZUIMotion wa0       = ScriptableObject.CreateInstance<ZUIMotion>();
        wa0.duration        = 0.4f;
        // Here the delay is set on the motion itself, not on the scale channel as in the pop
        // motions.
        wa0.delay           = delay;

        wa0.scale.enabled   = true;
        // Scale grows from 0 to full size over 0.4 seconds.
        wa0.scale.SetStart(0.0f);
        wa0.scale.SetEnd(1.0f);
        wa0.scale.place		= ZUIPlace.AbsoluteAndReplace;

        // Registered under the key "locale" and played at once by that key.
        tView.transition.Add("locale", wa0);

        tView.transition.Play("locale");
    }

	//---------------------------------------------------------
	/// <summary>
	/// ウィンドウインモーション
	/// </summary>
	public static ZUIMotion WindowIn(ZUIView tView)
	{
		if(tView == null)
		{
			return	null;
		}
		
        // Scale 0.3 to 1 and alpha 0 to 1 both run 0.2 seconds with EaseIn; durations are set per
        // channel rather than on the motion.
        ZUIMotion wa			= ScriptableObject.CreateInstance<ZUIMotion>();
		
        wa.scale.enabled		= true;
        wa.scale.start			= new Vector2(0.3f, 0.3f);
        wa.scale.end			= new Vector2(1.0f, 1.0f);
        wa.scale.curve			= ZUICurve.EaseIn;
        wa.scale.duration		= 0.2f;

        wa.alpha.enabled		= true;
        wa.alpha.start			= 0.0f;
        wa.alpha.end			= 1.0f;
        wa.alpha.curve			= ZUICurve.EaseIn;
        wa.alpha.duration		= 0.2f;
		
        wa.ignoreTimeScale		= true;
		
        tView.transition.Play(wa);
		
		// Returned so the caller can keep a reference to the motion that is playing.
		return	wa;
    }

	//---------------------------------------------------------
	/// <summary>
	/// ウィンドウアウトモーション
	/// </summary>
	public static ZUIMotion WindowOut(ZUIView tView)
	{
		if(tView == null)
		{
			return	null;
		}
		
        // Reverse of WindowIn: scale 1 to 0.3 and alpha 1 to 0 over 0.2 seconds, with absolute
        // placement on both channels.
        ZUIMotion wa			= ScriptableObject.CreateInstance<ZUIMotion>();
		
        wa.scale.enabled		= true;
        wa.scale.start			= new Vector2(1f, 1f);
        wa.scale.end			= new Vector2(0.3f, 0.3f);
        wa.scale.curve			= ZUICurve.EaseIn;
        wa.scale.duration		= 0.2f;
        wa.scale.place			= ZUIPlace.AbsoluteAndReplace;

        wa.alpha.enabled		= true;
        wa.alpha.start			= 1f;
        wa.alpha.end			= 0f;
        wa.alpha.curve			= ZUICurve.EaseIn;
        wa.alpha.duration		= 0.2f;
        wa.alpha.place			= ZUIPlace.AbsoluteAndReplace;

        tView.transition.Play(wa);
		// Interaction is turned off as the window starts to close, so input is ignored during and
		// after the motion; nothing here turns it back on.
		tView.interaction.enabled = false;
		
		return	wa;
    }

	//---------------------------------------------------------
	/// <summary>
	/// 位置スライドモーション
	/// </summary>
	public static void SlideLocation(ZUIView tView, float tX, float tY, float tDuration)
	{
		if(tView == null)
		{
			return;
		}
		
        ZUIMotion wa			= ScriptableObject.CreateInstance<ZUIMotion>();
		
        wa.location.enabled		= true;
        // Starts at the view's current location and ends at that location plus the offset: a view
        // at (100, 50) with tX 0 and tY -20 slides to (100, 30).
        wa.location.start		= tView.location;
        wa.location.end			= new Vector2(tView.location.x + tX, tView.location.y + tY);
        wa.location.curve		= ZUICurve.EaseIn;
        wa.location.duration	= tDuration;
        wa.location.place		= ZUIPlace.AbsoluteAndReplace;

        tView.transition.Play(wa);
    }

	//---------------------------------------------------------
	/// <summary>
	/// 位置スライドモーション２
	/// </summary>
	public static void SlideLocation2(ZUIView tView, float tX, float tY, float tDuration)
	{
		if(tView == null)
		{
			return;
		}
		
        ZUIMotion wa			= ScriptableObject.CreateInstance<ZUIMotion>();
		
        wa.location.enabled		= true;
        // Reverse of SlideLocation: the view starts at the offset position and returns to its
        // current location with BounceOut; at (100, 50) with tY 30 it starts from (100, 80).
        wa.location.start		= new Vector2(tView.location.x + tX, tView.location.y + tY);
        wa.location.end			= tView.location;
        wa.location.curve		= ZUICurve.BounceOut;
        wa.location.duration	= tDuration;
        wa.location.place		= ZUIPlace.AbsoluteAndReplace;

        tView.transition.Play(wa);
    }

	//---------------------------------------------------------
	/// <summary>
	/// 位置スライドモーション２
	/// </summary>
	public static void SlideLocation(ZUIView tView, Vector2 tFrom, Vector2 tTo, float tDuration, ZUICurve tCurve)
	{
		if(tView == null)
		{
			return;
		}
		
        ZUIMotion wa			= ScriptableObject.CreateInstance<ZUIMotion>();
		
        wa.location.enabled		= true;
        // Unlike the other slides, tFrom and tTo are used as given with relative placement, and
        // the caller chooses the curve.
        wa.location.SetStart(tFrom.x, tFrom.y);
        wa.location.SetEnd(tTo.x, tTo.y);
        wa.location.curve		= tCurve;
        wa.location.duration	= tDuration;
        wa.location.place		= ZUIPlace.RelativeAndReplace;

        tView.transition.Play(wa);
	}
}
