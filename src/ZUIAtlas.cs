/*
 * Stores a texture and a list of named rectangular regions ("sources"), each with border and
 * padding offsets, as a ScriptableObject asset. Callers add, look up, rename, clone, remove and
 * list sources by name with linear scans, and adding under an existing name replaces the earlier
 * entry. Sources come from single calls, from slicing the texture into a grid, or from packing
 * several textures into a new atlas with Texture2D.PackTextures. The packed rectangles are
 * converted to pixel rectangles whose y is measured from the top. Serialized editor state
 * (selected names, preview mode, confirmation flags, grid, label) lives beside the data, and
 * MarkSourceAsDirty asks images that use this atlas to rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZUIAtlas : ScriptableObject
{
    [System.Serializable]
    public class ZUISource
    {
        public string name = "Dummy";
        /// <summary>
        /// AddGrid and Create fill this in texture pixels, with y counted from the top of the
        /// texture.
        /// </summary>
        public Rect region = new Rect(0, 0, 1, 1); // (x, y, w, h)
        public RectOffset border = new RectOffset(); // (l, r, u, d)
        public RectOffset padding = new RectOffset(); // (l, r, u, d)

        public ZUISource()
        {
        }

        public void SetName(string tName)
        {
            this.name = tName;
        }

        public void SetRegion(float x, float y, float w, float h)
        {
            this.SetRegion(new Rect(x, y, w, h));
        }

        public void SetRegion(Rect tRegion)
        {
            this.region = tRegion;
        }

        public void SetBorder(int l, int r, int u, int d)
        {
            this.SetBorder(new RectOffset(l, r, u, d));
        }

        public void SetBorder(RectOffset tBorder)
        {
            this.border = tBorder;
        }

        public void SetPadding(int l, int r, int u, int d)
        {
            this.SetPadding(new RectOffset(l, r, u, d));
        }

        public void SetPadding(RectOffset tPadding)
        {
            this.padding = tPadding;
        }

        public float width
        {
            get
            {
                // Padding widens the reported size, e.g. a region 32 wide with left padding 2 and
                // right padding 3 gives 37.
                return this.region.width + this.padding.horizontal;
            }
        }

        public float GetWidth()
        {
            return this.width;
        }

        public float height
        {
            get
            {
                return this.region.height + this.padding.vertical;
            }
        }

        public float GetHeight()
        {
            return this.height;
        }

        public Vector2 size
        {
            get
            {
                return new Vector2(this.region.width + this.padding.horizontal, this.region.height + this.padding.vertical);
            }
        }

        public Vector2 GetSize()
        {
            return this.size;
        }
    }

    [HideInInspector][SerializeField] Texture2D mTexture;
    /// <summary>
    /// Only the setter below touches this, and it never lets the value become zero or negative.
    /// </summary>
    [HideInInspector][SerializeField] protected float mTargetResolution = 1f;

    [HideInInspector][SerializeField] List<ZUISource> mSourceList = new List<ZUISource>();

    public Texture2D texture
    {
        get
        {
            return this.mTexture;
        }

        set
        {
            this.mTexture = value;
        }
    }

    public void SetTexture(Texture2D tTexture)
    {
        this.texture = tTexture;
    }

    public Texture2D LoadTexture(string tPath)
    {
        this.texture = Resources.Load(tPath, typeof(Texture2D)) as Texture2D;
        return this.mTexture;
    }

    public float targetResolution
    {
        get
        {
            return this.mTargetResolution;
        }

        set
        {
            // A zero or negative value is ignored and the previous resolution is kept.
            if (this.mTargetResolution != value && value > 0f)
            {
                this.mTargetResolution = value;
            }
        }
    }

    public List<ZUISource> sourceList
    {
        get
        {
            return this.mSourceList;
        }
    }

    /// <summary>
    /// The getter uses the index-hinted lookup with hint 0, so item 0 is checked first before a
    /// full scan. The setter goes through AddSource, so assigning replaces any entry with that
    /// name, and assigning null removes it.
    /// </summary>
    public ZUISource this[string tSourceName]
    {
        get
        {
            int tIgnoresource = 0;
            return this.GetSource(tSourceName, ref tIgnoresource);
        }

        set
        {
            this.AddSource(tSourceName, value);
        }
    }

    [SerializeField]
    [HideInInspector]
    string mSourceNameNew;

    public string sourceNameNew
    {
        get
        {
            return this.mSourceNameNew;
        }
        set
        {
            this.mSourceNameNew = value;
        }
    }

    [SerializeField]
    [HideInInspector]
    string mSourceName;

    public string sourceName
    {
        get
        {
            return this.mSourceName;
        }
        set
        {
            this.mSourceName = value;
        }
    }

    public enum ZUIPreview
    {
        Atlas,
        Source,
    }

    [SerializeField]
    [HideInInspector]
    ZUIPreview mPreviewSelector;

    public ZUIPreview previewSelector
    {
        get
        {
            return this.mPreviewSelector;
        }
        set
        {
            this.mPreviewSelector = value;
        }
    }

    [SerializeField]
    [HideInInspector]
    bool mConfirmDelete;
    [SerializeField]
    [HideInInspector]
    bool mConfirmDeleteAll;
    [HideInInspector][SerializeField] Vector2 mGrid = Vector2.one;
    [HideInInspector][SerializeField] string mLabel = string.Empty;
    [SerializeField]
    [HideInInspector]
    bool mConfirmGridAdd;

    public bool confirmDelete
    {
        get
        {
            return this.mConfirmDelete;
        }
        set
        {
            this.mConfirmDelete = value;
        }
    }

    public bool confirmDeleteAll
    {
        get
        {
            return this.mConfirmDeleteAll;
        }
        set
        {
            this.mConfirmDeleteAll = value;
        }
    }

    public Vector2 grid
    {
        get
        {
            return this.mGrid;
        }
        set
        {
            this.mGrid = value;
        }
    }

    public string label
    {
        get
        {
            return this.mLabel;
        }
        set
        {
            this.mLabel = value;
        }
    }

    public bool confirmGridAdd
    {
        get
        {
            return this.mConfirmGridAdd;
        }
        set
        {
            this.mConfirmGridAdd = value;
        }
    }

    public bool Rename
(
         string tSourceNameOld,
         string tSourceNameNew)
    {
        return this.RenameSource(tSourceNameOld,
       tSourceNameNew);
    }

    public bool RenameSource
(
         string tSourceNameOld,
         string tSourceNameNew)
    {
        if (this.mSourceList.Count == 0)
        {
            return false;
        }
        // Only the first source with the old name is renamed; false means no match or an empty
        // list.
        foreach (ZUISource tSource in this.mSourceList)
        {
            if (tSource.name.Equals(tSourceNameOld))
            {
                tSource.name = tSourceNameNew;
                return true;
            }
        }
        return false;
    }

    public ZUISource Get(string tSourceName)
    {
        return this.GetSource(tSourceName);
    }

    public ZUISource GetSource(string tSourceName)
    {
        if (this.mSourceList.Count == 0)
        {
            return null;
        }
        int tCount = this.mSourceList.Count;
        for (int i = 0; i < tCount; i++)
        {
            if (this.mSourceList[i].name.Equals(tSourceName))
            {
                return this.mSourceList[i];
            }
        }
        return null;
    }

    public ZUISource Get
(
         string tSourceName, ref int tSourceIndex)
    {
        return this.GetSource(tSourceName, ref tSourceIndex);
    }

    /// <summary>
    /// tSourceIndex is a cached position. If the entry there already has the name it is returned
    /// without scanning. Otherwise a scan runs and the index is updated to the match, e.g. hint 3
    /// with the name now at 5 returns item 5 and sets the hint to 5.
    /// </summary>
    public ZUISource GetSource
(
         string tSourceName, ref int tSourceIndex)
    {
        if (this.mSourceList.Count == 0)
        {
            return null;
        }
        int tCount = this.mSourceList.Count;
        if ((tSourceIndex >= 0) && (tSourceIndex < tCount) && this.mSourceList[tSourceIndex].name.Equals(tSourceName))
        {
            return this.mSourceList[tSourceIndex];
        }
        for (int i = 0; i < tCount; i++)
        {
            if (this.mSourceList[i].name.Equals(tSourceName))
            {
                tSourceIndex = i;
                return this.mSourceList[i];
            }
        }
        // On a miss the hint is reset to 0 so a later call starts from a valid position whenever
        // the list is non-empty.
        tSourceIndex = 0;
        return null;
    }

    public bool IsExist(string tSourceName)
    {
        return this.IsExistSource(tSourceName);
    }

    public bool IsExistSource(string tSourceName)
    {
        // Null or empty names are rejected up front, so they never match.
        if (string.IsNullOrEmpty(tSourceName))
        {
            return false;
        }
        if (this.mSourceList.Count == 0)
        {
            return false;
        }
        foreach (ZUISource tSource in this.mSourceList)
        {
            if (tSource.name.Equals(tSourceName))
            {
                return true;
            }
        }
        return false;
    }

    public string[] GetNameArray()
    {
        return this.GetNameArray(null);
    }

    /// <summary>
    /// Returns the names in sorted order, e.g. names "b" and "a" with tNoSelect "None" give
    /// ["None", "a", "b"].
    /// </summary>
    public string[] GetNameArray(string tNoSelect)
    {
        List<string> tNameList = new List<string>();
        if (this.mSourceList.Count > 0)
        {
            foreach (ZUISource tSource in this.mSourceList)
            {
                tNameList.Add(tSource.name);
            }
            tNameList.Sort();
        }
        if (!string.IsNullOrEmpty(tNoSelect))
        {
            // Inserted after sorting so the no-selection entry always stays first.
            tNameList.Insert(0, tNoSelect);
        }
        return tNameList.ToArray();
    }

    public bool AddGrid(int gx, int gy)
    {
        // Cells are sized from the texture, so a texture is required.
        if (this.mTexture == null)
        {
            return false;
        }
        if ((gx <= 0) || (gy <= 0))
        {
            return false;
        }
        // The digit count comes from the highest index, e.g. a 4x3 grid has indices 0 to 11, so
        // two digits and names label+"00" to label+"11".
        int tMaximum = gx * gy;
        if (tMaximum > 0)
        {
            tMaximum = tMaximum - 1;
        }
        int tDigit = tMaximum.ToString().Length;
        for (int y = 0; y < gy; y++)
        {
            for (int x = 0; x < gx; x++)
            {
                // Row-major numbering: the index runs left to right, then top to bottom.
                int tGridIndex = (y * gx) + x;
                string tSourceName = this.mLabel + string.Format("{0,0:d" + tDigit + "}", tGridIndex);
                ZUISource tSource = new ZUISource();
                // Cell sizes are not rounded, e.g. a 100-pixel-wide texture in 3 columns gives
                // cells about 33.33 wide.
                float tWidth = ((float)this.mTexture.width) / ((float)gx);
                float tHeight = ((float)this.mTexture.height) / ((float)gy);
                float tPosX = tWidth * x;
                float tPosY = tHeight * y;
                tSource.region = new Rect(tPosX, tPosY, tWidth, tHeight);
                tSource.border = new RectOffset();
                tSource.padding = new RectOffset();
                // A name already present is replaced, so rerunning with the same label overwrites
                // the earlier cells.
                this.Add(tSourceName, tSource);
            }
        }
        return true;
    }

    public bool Add
(
         string tSourceName,
         ZUISource tSourceNew)
    {
        return this.AddSource(tSourceName,
       tSourceNew);
    }

    public bool AddSource
(
         string tSourceName,
         ZUISource tSourceNew)
    {
        if (string.IsNullOrEmpty(tSourceName))
        {
            return false;
        }
        // Any existing source with the same name is removed before the null check. Passing null
        // therefore deletes the old entry and returns false.
        if (this.mSourceList.Count > 0)
        {
            foreach (ZUISource tSource in this.mSourceList)
            {
                if (tSource.name.Equals(tSourceName))
                {
                    this.mSourceList.Remove(tSource);
                    // Leaving the loop right after Remove keeps the enumerator from running over a
                    // modified list.
                    break;
                }
            }
        }
        if (tSourceNew == null)
        {
            return false;
        }
        // The key overrides whatever name the source carried.
        tSourceNew.name = tSourceName;
        // Replacements go to the end of the list, so positions shift and cached indices used by
        // GetSource may need a rescan.
        this.mSourceList.Add(tSourceNew);
        return true;
    }

    public bool Add
(
         string tSourceName,
         Rect tRegion)
    {
        return this.AddSource(tSourceName,
       tRegion);
    }

    public bool AddSource
(
         string tSourceName,
         Rect tRegion)
    {
        ZUISource tSource = new ZUISource();
        tSource.region = tRegion;
        // Fresh offsets give this source its own border and padding objects.
        tSource.border = new RectOffset();
        tSource.padding = new RectOffset();
        return this.Add(tSourceName, tSource);
    }

    public bool Add
(
         string tSourceName, float x, float y, float w, float h)
    {
        return this.AddSource(tSourceName, x,
        y, w, h);
    }

    public bool AddSource
(
         string tSourceName, float x, float y, float w, float h)
    {
        ZUISource tSource = new ZUISource();
        tSource.region = new Rect(x, y, w, h);
        tSource.border = new RectOffset();
        tSource.padding = new RectOffset();
        return this.Add(tSourceName, tSource);
    }

    public bool Add
(
         string tSourceName,
         Rect tRegion,
         RectOffset tBorder)
    {
        return this.AddSource(tSourceName, tRegion,
       tBorder);
    }

    public bool AddSource
(
         string tSourceName,
         Rect tRegion,
         RectOffset tBorder)
    {
        ZUISource tSource = new ZUISource();
        tSource.region = tRegion;
        // RectOffset is a class, so the caller's border object is stored, not copied, and later
        // edits to it show here.
        tSource.border = tBorder;
        tSource.padding = new RectOffset();
        return this.Add(tSourceName, tSource);
    }

    public bool Add
(
         string tSourceName,
         Rect tRegion,
         RectOffset tBorder,
         RectOffset tPadding)
    {
        return this.AddSource(tSourceName, tRegion,
       tBorder, tPadding);
    }

    public bool AddSource
(
         string tSourceName,
         Rect tRegion,
         RectOffset tBorder,
         RectOffset tPadding)
    {
        ZUISource tSource = new ZUISource();
        tSource.region = tRegion;
        tSource.border = tBorder;
        tSource.padding = tPadding;
        return this.Add(tSourceName, tSource);
    }

    public ZUISource Clone
(
         string tSourceName,
         string tSourceNameNew)
    {
        return this.CloneSource(tSourceName,
       tSourceNameNew);
    }

    /// <summary>
    /// Builds a copy under a new name but does not add it to the list; the caller must Add it.
    /// Returns null if the source is not found.
    /// </summary>
    public ZUISource CloneSource
(
         string tSourceName,
         string tSourceNameNew)
    {
        int tIgnoreIndex = 0;
        ZUISource tSource = this.Get(tSourceName,
       ref tIgnoreIndex);
        if (tSource == null)
        {
            return null;
        }
        ZUISource tSourceNew = new ZUISource();
        tSourceNew.name = tSourceNameNew;
        // Rect is a struct and is copied, but border and padding below are RectOffset references
        // shared with the original.
        tSourceNew.region = tSource.region;
        tSourceNew.border = tSource.border;
        tSourceNew.padding = tSource.padding;
        return tSourceNew;
    }

    public bool Remove
(
         string tSourceName)
    {
        return this.RemoveSource(tSourceName);
    }

    public bool RemoveSource
(
         string tSourceName)
    {
        if (string.IsNullOrEmpty(tSourceName))
        {
            return false;
        }
        if (this.mSourceList.Count == 0)
        {
            return false;
        }
        // Removes only the first match and returns at once, so the list is not enumerated after
        // being changed.
        foreach (ZUISource tSource in this.mSourceList)
        {
            if (tSource.name.Equals(tSourceName))
            {
                this.mSourceList.Remove(tSource);
                return true;
            }
        }
        return false;
    }

    public void Clear()
    {
        this.ClearSource();
    }

    public void ClearSource()
    {
        this.mSourceList.Clear();
    }

    public void MarkSourceAsDirty()
    {
        // Sets refreshMesh on each image returned by ZUIUtility.FindActive whose atlas is this
        // asset; other images are left alone.
        ZUIImage[] tImageAry = ZUIUtility.FindActive<ZUIImage>();
        foreach (ZUIImage tImage in tImageAry)
        {
            if (tImage.atlas == this)
            {
                tImage.refreshMesh = true;
            }
        }
    }

    public static ZUIAtlas Create(Texture2D[] tTextures)
    {
        // Defaults are no padding and a 4096-pixel maximum size.
        return Create(tTextures, 0, 4096);
    }

    public static ZUIAtlas Create(Texture2D[] tTextures, int tPadding)
    {
        return Create(tTextures, tPadding, 4096);
    }

    public static ZUIAtlas Create(Texture2D[] tTextures, int tPadding, int tMaximum)
    {
        if (tTextures == null)
        {
            return null;
        }
        if (tTextures.Length <= 0)
        {
            return null;
        }
        // Padding between packed textures is clamped to the range 0 to 8.
        if (tPadding < 0)
        {
            tPadding = 0;
        }
        else
        {
            if (tPadding > 8)
            {
                tPadding = 8;
            }
        }
        // Only powers of two from 64 to 4096 are accepted as the maximum size; anything else
        // returns null before an asset is made.
        if (tMaximum != 64 && tMaximum != 128 && tMaximum != 256 && tMaximum != 512 && tMaximum != 1024 && tMaximum != 2048 && tMaximum != 4096)
        {
            return null;
        }
        ZUIAtlas tAtlas = ScriptableObject.CreateInstance<ZUIAtlas>();
        // A 1x1 placeholder that PackTextures resizes to fit the packed textures.
        Texture2D tAtlasTexture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
        // PackTextures returns one rectangle per input, in input order. Each rectangle is
        // normalized to 0..1 with its origin at the bottom left.
        Rect[] tRects = tAtlasTexture.PackTextures(tTextures, tPadding, tMaximum);
        tAtlas.texture = tAtlasTexture;
        float tAtlasW = tAtlasTexture.width;
        float tAtlasH = tAtlasTexture.height;
        for (int i = 0; i < tTextures.Length; i++)
        {
            float tPosX = Mathf.Round(tAtlasW * tRects[i].x);
            // Converts to pixels with y from the top. For example, a 256x256 atlas with rect x
            // 0.5, y 0.25, w 0.25, h 0.125 gives x 128, y 256 - 96 = 160, w 64, h 32.
            float tPosY = tAtlasH - Mathf.Round(tAtlasH * (tRects[i].y + tRects[i].height));
            float tWidth = Mathf.Round(tAtlasW * tRects[i].width);
            float tHeight = Mathf.Round(tAtlasH * tRects[i].height);
            // Sources are keyed by texture name, so two inputs with the same name leave only the
            // later region.
            tAtlas.Add(tTextures[i].name, new Rect(tPosX, tPosY, tWidth, tHeight));
        }
        return tAtlas;
    }
}
