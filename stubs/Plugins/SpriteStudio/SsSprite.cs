// Stands in for SpriteStudio's SsSprite component: plays an SsAnimation by the clock (frames at the
// animation's rate times Speed, PlayCount loops with 0 for ever, start/end frames, play direction),
// fires its parts' user-data keys as the frame passes them, calls AnimationFinished and destroys its
// GameObject at the end when DestroyAtEnd. Nothing is drawn.
using UnityEngine;

public class SsSprite : MonoBehaviour
{
	public delegate void AnimationCallback(SsSprite sprite);

	public bool PlayAtStart = true;
	public int PlayCount;
	public float Speed = 1f;
	public bool DestroyAtEnd;
	public AnimationCallback AnimationFinished;
	public bool hFlip;
	public bool vFlip;
	public Vector3 Rotation;
	public Vector3 Scale = Vector3.one;
	public bool UpdateCollider;
	public bool DrawBoundingBox;

	public float _animeFrame;
	float _startAnimeFrame;
	public float _endAnimeFrame;

	SsAnimation _animation;
	SsPart[] _parts = new SsPart[0];
	SsAnimePlayDirection _playDirection = SsAnimePlayDirection.Forward;
	bool _forwardNow = true;
	bool _isPlaying;
	bool _isFinished;
	bool _fireCurrent;
	int _playedCount;

	public SsAnimation Animation
	{
		get { return _animation; }
		set
		{
			// The same animation again changes nothing; set null first to start it over.
			if ((object)value == (object)_animation)
			{
				return;
			}
			_animation = value;
			BuildParts();
			_startAnimeFrame = 0;
			_endAnimeFrame = value != null ? value.EndFrame : 0;
			Rewind();
		}
	}

	// Swaps the animation and keeps playing from the same frame.
	public void ReplaceAnimation(SsAnimation anim)
	{
		_animation = anim;
		BuildParts();
		_startAnimeFrame = 0;
		_endAnimeFrame = anim != null ? anim.EndFrame : 0;
		_fireCurrent = true;
	}

	public float AnimFrame
	{
		get { return _animeFrame; }
		set
		{
			_animeFrame = value;
			_fireCurrent = true;
		}
	}

	public int EndFrame
	{
		get { return (int)_endAnimeFrame; }
		set { _endAnimeFrame = value; }
	}

	void Start()
	{
		if (PlayAtStart && _animation != null)
		{
			Play();
		}
	}

	// Plays on from the current frame; a finished animation starts over.
	public void Play()
	{
		if (_animation == null)
		{
			return;
		}
		if (_isFinished)
		{
			Rewind();
		}
		_isPlaying = true;
	}

	public void Pause()
	{
		_isPlaying = false;
	}

	public bool IsPlaying()
	{
		return _isPlaying;
	}

	public bool IsAnimationFinished()
	{
		return _isFinished;
	}

	public void SetStartEndFrame(int start, int end)
	{
		_startAnimeFrame = start;
		_endAnimeFrame = end;
		if (_animeFrame < start || _animeFrame > end)
		{
			_animeFrame = _forwardNow ? start : end;
			_fireCurrent = true;
		}
	}

	public void SetPlayDirection(SsAnimePlayDirection dir, bool keepFrame)
	{
		_playDirection = dir;
		_forwardNow = IsForwardFirst();
		if (!keepFrame)
		{
			int start, end;
			GetRange(out start, out end);
			_animeFrame = _forwardNow ? start : end;
			_fireCurrent = true;
		}
	}

	public SsPart GetPart(string name)
	{
		for (int i = 0; i < _parts.Length; i++)
		{
			if (_parts[i]._res.Name == name)
			{
				return _parts[i];
			}
		}
		return null;
	}

	public void RevertAllChangedMaterial()
	{
		for (int i = 0; i < _parts.Length; i++)
		{
			_parts[i].RevertMaterial();
		}
	}

	// Whether the world boxes of the two sprites' shown parts meet (in x and y only when ignoreZ).
	public bool IntersectsByBounds(SsSprite other, bool ignoreZ)
	{
		Vector2 min1, max1, min2, max2;
		if (!GetBounds(out min1, out max1) || !other.GetBounds(out min2, out max2))
		{
			return false;
		}
		if (!ignoreZ && Mathf.Abs(transform.position.z - other.transform.position.z) > 0.001f)
		{
			return false;
		}
		return min1.x <= max2.x && min2.x <= max1.x && min1.y <= max2.y && min2.y <= max1.y;
	}

	bool GetBounds(out Vector2 min, out Vector2 max)
	{
		min = new Vector2(float.MaxValue, float.MaxValue);
		max = new Vector2(float.MinValue, float.MinValue);
		Vector3 scale = transform.lossyScale;
		Vector3 origin = transform.position;
		bool any = false;
		for (int i = 0; i < _parts.Length; i++)
		{
			SsPart part = _parts[i];
			if (!part.IsShown || part._res.Size == Vector2.zero)
			{
				continue;
			}
			// Sprite space is y up: undo the view-space flip of the offset.
			Vector2 offset = part.ViewOffset(1f);
			Vector2 center = new Vector2(offset.x * Scale.x * scale.x + origin.x, -offset.y * Scale.y * scale.y + origin.y);
			Vector2 half = new Vector2(Mathf.Abs(part._res.Size.x * Scale.x * scale.x) * 0.5f, Mathf.Abs(part._res.Size.y * Scale.y * scale.y) * 0.5f);
			min = new Vector2(Mathf.Min(min.x, center.x - half.x), Mathf.Min(min.y, center.y - half.y));
			max = new Vector2(Mathf.Max(max.x, center.x + half.x), Mathf.Max(max.y, center.y + half.y));
			any = true;
		}
		return any;
	}

	void BuildParts()
	{
		if (_animation == null || _animation.PartList == null)
		{
			_parts = new SsPart[0];
			return;
		}
		SsPartRes[] list = _animation.PartList;
		_parts = new SsPart[list.Length];
		for (int i = 0; i < list.Length; i++)
		{
			int parent = list[i].ParentIndex;
			_parts[i] = new SsPart(this, list[i], parent >= 0 && parent < i ? _parts[parent] : null);
		}
	}

	void Rewind()
	{
		_forwardNow = IsForwardFirst();
		int start, end;
		GetRange(out start, out end);
		_animeFrame = _forwardNow ? start : end;
		_playedCount = 0;
		_isFinished = false;
		_fireCurrent = true;
	}

	bool IsForwardFirst()
	{
		return _playDirection == SsAnimePlayDirection.Forward || _playDirection == SsAnimePlayDirection.RoundTrip;
	}

	bool IsRoundTrip()
	{
		return _playDirection == SsAnimePlayDirection.RoundTrip || _playDirection == SsAnimePlayDirection.ReverseRoundTrip;
	}

	// The frames played: start..end within the animation (its EndFrame may have been shortened since).
	void GetRange(out int start, out int end)
	{
		int last = _animation != null ? Mathf.Max(_animation.EndFrame, 0) : 0;
		end = Mathf.Clamp((int)_endAnimeFrame, 0, last);
		start = Mathf.Clamp((int)_startAnimeFrame, 0, end);
	}

	void Update()
	{
		if (!_isPlaying || _animation == null)
		{
			return;
		}
		Advance(Speed * _animation.FPS * Time.deltaTime);
	}

	// Moves the frame on by step frames. t counts frames from where the current pass starts; the
	// frame shown is start + floor(t) going forward, end - floor(t) going back.
	void Advance(float step)
	{
		SsAnimation anim = _animation;
		for (int guard = 0; guard < 64; guard++)
		{
			int start, end;
			GetRange(out start, out end);
			int length = end - start + 1;
			float t = Mathf.Clamp(_forwardNow ? _animeFrame - start : end - _animeFrame, 0f, length);
			float to = t + Mathf.Max(step, 0f);
			int first = _fireCurrent ? (int)t : (int)t + 1;
			int last = Mathf.Min((int)to, length - 1);
			_fireCurrent = false;
			for (int k = first; k <= last; k++)
			{
				float frame = _forwardNow ? start + k : end - k;
				_animeFrame = frame;
				for (int i = 0; i < _parts.Length; i++)
				{
					_parts[i].FireKeys((int)frame);
				}
				// A key's handler may pause, move or change the animation: stop here then.
				if (!_isPlaying || _animation != anim || _animeFrame != frame)
				{
					return;
				}
			}
			if (to < length)
			{
				_animeFrame = _forwardNow ? start + to : end - to;
				return;
			}
			step = to - length;
			if (IsRoundTrip() && _forwardNow == IsForwardFirst())
			{
				// Turn round; the turning frame is not fired twice.
				_forwardNow = !_forwardNow;
				_animeFrame = _forwardNow ? start : end;
				continue;
			}
			_playedCount++;
			if (PlayCount > 0 && _playedCount >= PlayCount)
			{
				_animeFrame = _forwardNow ? end : start;
				Finish();
				return;
			}
			_forwardNow = IsForwardFirst();
			_animeFrame = _forwardNow ? start : end;
			_fireCurrent = true;
			if (PlayCount <= 0 && step >= length)
			{
				step %= length;
			}
		}
	}

	void Finish()
	{
		_isPlaying = false;
		_isFinished = true;
		if (AnimationFinished != null)
		{
			AnimationFinished(this);
		}
		if (DestroyAtEnd)
		{
			Destroy(gameObject);
		}
	}
}
