/*
 * Reads and writes the system clipboard through GUIUtility's non-public static systemCopyBuffer
 * property, which is found by reflection on first use and cached in a static field.
 */
using UnityEngine;
using System.Reflection;


/// <summary>
/// クリップボードへのアクセス手段を提供するクラスです。
/// </summary>
public class PN_ClipboardMan : MonoBehaviour 
{
	//-----------------------------------------------------------------------
	// static プロパティ
	//-----------------------------------------------------------------------
	private static PropertyInfo m_systemCopyBufferProperty = null;
	private static PropertyInfo GetSystemCopyBufferProperty ()
	{
		if (m_systemCopyBufferProperty == null)
		{
			// get internal member
			System.Type T = typeof( UnityEngine.GUIUtility );
			m_systemCopyBufferProperty = T.GetProperty( "systemCopyBuffer",
			                                           BindingFlags.NonPublic | BindingFlags.Static );
			if (m_systemCopyBufferProperty == null)
			{
				// Nothing is cached on this failure, so each later access looks the property up
				// again and throws again.
				throw new System.Exception( "Can't access internal member 'GUIUtility.systemCopyBuffer' it may have been removed / renamed" );
			}
		}
		return m_systemCopyBufferProperty;
	}


	public static string clipBoard
	{
		get
		{
			PropertyInfo item = GetSystemCopyBufferProperty();
			// The property is static, so no target instance is passed.
			return (string)item.GetValue( null, null );
		}
		set
		{
			PropertyInfo item = GetSystemCopyBufferProperty();
			item.SetValue(null, value, null);
		}
	}

}
