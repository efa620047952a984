/*
 * Part kinds numbered 0 to 4, and Num, at 5, counts them.
 */
using UnityEngine;

public enum SsPartType {
	Normal = 0,
	Root,
	Null,
	Bound,
	Sound,
	Num
}
