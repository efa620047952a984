/*
 * Declares a serializable class with no fields or behavior.
 */
using UnityEngine;


[System.Serializable]
public class ZUIRendererMorph
{
}
