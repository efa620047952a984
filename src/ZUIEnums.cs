/// <summary>
/// UI input and curve settings. Each ZUIClickFilter value is 1 shifted left by the matching
/// ZUIClickType number (for example LateSingle is 1&lt;&lt;3 = 8), so filters OR into one mask.
/// </summary>
public enum ZUIClickFilter
{
	Always = 1,
	Single = 2,
	Double = 4,
	LateSingle = 8,
}

public enum ZUIClickType
{
	Always = 0,
	Single,
	Double,
	LateSingle,
}

/// <summary>
/// EaseInOut, at 6, equals EaseIn | EaseOut, and LinearBack, BounceInBack and BounceOutBack are
/// each one above the member before them.
/// </summary>
public enum ZUICurve
{
	Linear = 0,
	LinearBack = 1,
	EaseIn = 2,
	EaseOut = 4,
	EaseInOut = 6,
	BounceIn = 8,
	BounceInBack = 9,
	BounceOut = 10,
	BounceOutBack = 11,
	EaseInQuad = 100,
	EaseOutQuad = 101,
	EaseInOutQuad = 102,
	EaseInCubic = 103,
	EaseOutCubic = 104,
	EaseInOutCubic = 105,
	EaseInQuart = 106,
	EaseOutQuart = 107,
	EaseInOutQuart = 108,
	EaseInQuint = 109,
	EaseOutQuint = 110,
	EaseInOutQuint = 111,
	EaseInSine = 112,
	EaseOutSine = 113,
	EaseInOutSine = 114,
	EaseInExpo = 115,
	EaseOutExpo = 116,
	EaseInOutExpo = 117,
	EaseInCirc = 118,
	EaseOutCirc = 119,
	EaseInOutCirc = 120,
	EaseInElastic = 121,
	EaseOutElastic = 122,
	EaseInOutElastic = 123,
	EaseInBack = 124,
	EaseOutBack = 125,
	EaseInOutBack = 126,
	EaseInBounce = 127,
	EaseOutBounce = 128,
	EaseInOutBounce = 129,
}

public enum ZUIHoverType
{
	/// <summary>
	/// End is 0 here and in ZUIPressType, so an unset value reads as End.
	/// </summary>
	Start = 1,
	Continue = 2,
	End = 0,
}

public enum ZUIPlace
{
	Relative = 0,
	RelativeAndReplace,
	Absolute,
	AbsoluteAndReplace,
}

public enum ZUIPressType
{
	Start = 1,
	Continue = 2,
	End = 0,
}
