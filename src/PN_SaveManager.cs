/*
 * Stores int, float and string values in PlayerPrefs under keys built from a save type and an
 * index, and on Awake clears the save types listed in deleteSaveTypes. The overloads without an
 * index all use index 0.
 */
using UnityEngine;

public class PN_SaveManager : MonoBehaviour
{
    public static PN_SaveManager Instance;

    public eSaveType[] deleteSaveTypes;

    private void Awake()
    {
        // Instance points at whichever component ran Awake most recently.
        Instance = this;

        foreach (var tDeleteType in deleteSaveTypes)
        {
            // Deletes index 0, 1, 2 and so on, stopping at the first missing key; with keys for 0,
            // 1 and 3 present, 0 and 1 are removed and 3 is kept.
            for (int tIndex = 0; DeleteKey(tDeleteType, tIndex); tIndex++)
            {
            }
        }
    }

    /// <summary>
    /// Save data.
    /// </summary>
    /// <param name="tType">save data type.</param>
    /// <param name="tData">save data.</param>
    public void SetData<T>(eSaveType tType, T tData)
    {
        SetData(tType, 0, tData);
    }

    public void SetData<T>(eSaveType tType, int tIndex, T tData)
    {
        var tKey = GetKey(tType, tIndex);
        object tTempData = tData;
        // Dispatch is on the runtime type: any other type is not saved and nothing reports it, and
        // a null value throws at GetType.
        if (tData.GetType() == typeof(int))
        {
            PlayerPrefs.SetInt(tKey, (int)tTempData);
        }
        else if (tData.GetType() == typeof(float))
        {
            PlayerPrefs.SetFloat(tKey, (float)tTempData);
        }
        else if (tData.GetType() == typeof(string))
        {
            PlayerPrefs.SetString(tKey, (string)tTempData);
        }
    }

    /// <summary>
    /// Load data.
    /// </summary>
    public T GetData<T>(eSaveType tType)
    {
        return GetData<T>(tType, 0);
    }

    public T GetData<T>(eSaveType tType, int tIndex)
    {
        var tKey = GetKey(tType, tIndex);
        // Missing keys give the PlayerPrefs defaults (0, 0f or an empty string). For any other T
        // the object stays null, which casts to null for reference types and throws for value
        // types.
        object tDataObject = null;
        if (typeof(T) == typeof(int))
        {
            tDataObject = PlayerPrefs.GetInt(tKey);
        }
        else if (typeof(T) == typeof(float))
        {
            tDataObject = PlayerPrefs.GetFloat(tKey);
        }
        else if (typeof(T) == typeof(string))
        {
            tDataObject = PlayerPrefs.GetString(tKey);
        }
        T tData = (T)tDataObject;
        return tData;
    }

    /// <summary>
    /// Get save key.
    /// </summary>
    /// <param name="tType">save data type.</param>
    /// <returns>key of the save data.</returns>
    string GetKey(eSaveType tType, int tIndex)
    {
        // The key is the enum name, an underscore and the index, so index 0 of a type ends in
        // "_0".
        return tType.ToString() + "_" + tIndex.ToString();
    }

    public bool HasKey(eSaveType tType)
    {
        return HasKey(tType, 0);
    }

    public bool HasKey(eSaveType tType, int tIndex)
    {
        return PlayerPrefs.HasKey(GetKey(tType, tIndex));
    }


    /// <summary>
    /// Save delete.
    /// </summary>
    /// <param name="tType">save data type.</param>
    /// <returns>result delete. true:success, false:fail.</returns>
    public bool DeleteKey(eSaveType tType)
    {
        return DeleteKey(tType, 0);
    }

    public bool DeleteKey(eSaveType tType, int tIndex)
    {
        if (HasKey(tType, tIndex) == false)
        {
            return false;
        }
        PlayerPrefs.DeleteKey(GetKey(tType, tIndex));
        return true;
    }
}
