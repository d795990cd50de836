using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

public static class Extensions
{
	public static string ToNiceString(this string[] stringArray)
	{
		return "["+string.Join(",",stringArray)+"]"; 
	}

	/// <summary>
	/// Null elements are shown as "null"; an array of 1, null, 3 gives "[1,null,3]".
	/// </summary>
	public static string ToNiceString(this Array objectArray)
	{
		string[] stringArray = new string[objectArray.Length];
		for (int i = 0; i < objectArray.Length; i++)
		{
			var o = objectArray.GetValue(i);
			stringArray[i] = (o != null) ? o.ToString() : "null";
		}
		
		return stringArray.ToNiceString();
	}
    
    /// <summary>
    /// Builds the full hierarchy path by recursing to the root, for example "Canvas/Panel/Button".
    /// </summary>
    public static string PathName(this UnityEngine.GameObject go)
    {
        var t = go.transform;
        if (t.parent != null)
        {
            return t.parent.gameObject.PathName() + "/" + go.name;
        }

        return go.name;
    }
    
    /// <summary>
    /// Sets the layer on all of children recursively - obj and all of its children
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="layer"></param>
    public static void SetLayerOnAllRecursive(this GameObject obj, int layer)
    {
        if (obj == null) return;
        obj.layer = layer;
        if (obj.transform == null) return;
        foreach (Transform child in obj.transform)
        {
            if (child == null)
                continue;
            SetLayerOnAllRecursive(child.gameObject, layer);
        }
    }
    
    /// <summary>
    /// Makes the child and sets its parent and optinally sets its layer as well
    /// </summary>
    /// <param name="transform">Transform.</param>
    /// <param name="child">Child.</param>
    /// <param name="layer">Layer.</param>
    public static void MakeChild(this Transform transform, Transform child, int layer = -1)
    {
        child.SetParent(transform, false);
        if (layer >= 0)
        {
            child.gameObject.SetLayerOnAllRecursive(layer);
        }
    }

    /// <summary>
    /// Destroy all the children of a game object (does not render the game object void/null)
    /// </summary>
    public static void DestroyChildren(this Transform parent)
    {
        // Detaching each child first makes childCount drop at once; Destroy only acts at frame
        // end, so without the detach GetChild(0) would return the same child forever.
        while (parent.transform.childCount > 0)
        {
            Transform c = parent.GetChild(0);
            c.parent = null;
            GameObject.Destroy(c.gameObject);
        }
    }

    /// <summary>
    /// Destroy all the children of a game object (does not render the game object void/null)
    /// </summary>
    public static void DestroyChildrenImmediate(this Transform parent)
    {
        // Also detaches before destroying, to keep the loop on GetChild(0) consistent with
        // DestroyChildren.
        while (parent.transform.childCount > 0)
        {
            Transform c = parent.GetChild(0);
            c.parent = null;
            GameObject.DestroyImmediate(c.gameObject);
        }
    }

    public static void AddLocalPosition(this Transform transform, Vector3 delta)
    {
        Vector3 pos = transform.localPosition;
        pos += delta;
        transform.localPosition = pos;
    }

    public static void SetChildrenActive(this GameObject gameObject, bool active)
    {
        foreach (Transform t in gameObject.transform)
        {
            t.gameObject.SetActive(active);
        }
    }
     

    /// <summary>Check if the camera is visable on screen</summary>
    public static bool OnScreen(this Camera camera)
    {
        // camera.rect is in normalized viewport units, 0 to 1, so any edge past those limits
        // leaves the camera fully off screen.
        if (camera.rect.x + camera.rect.width <= 0) return false; //Camera is out of view on the left
        if (camera.rect.y + camera.rect.height <= 0) return false; //Camera is out of view at bottom
        if (camera.rect.x >= 1) return false; //Camera is out of view on the right
        if (camera.rect.y >= 1) return false; //Camera is out of view at top

        // Special checks to load camera on level select, and let go during game
        if (camera.rect.width <= .01) return false;
        if (camera.rect.height <= .01) return false;

        return true;
    }

    /// <summary>Set the first word in this string to uppercase</summary>
    public static string UppercaseFirst(this string s)
    {
        // Check for empty string.
        if (string.IsNullOrEmpty(s))
        {
            return s;
        }
        // Return char and concat substring.
        return char.ToUpper(s[0]) + s.Substring(1);
    }

    /// <summary>
    /// Returns first component of given interface type attached to the game object.
    /// Casts object to given interface type, returns null if fails to do so.
    /// </summary>
    public static T GetInterfaceInGameObject<T>(this GameObject obj) where T : class
    {
        var comp = obj.GetComponent(typeof(T));

        if (comp == null)
            return default(T);
        else
            return comp as T;
    }

    /// <summary>
    /// Returns first component of given interface type attached to the game object or its ancestor.
    /// Casts object to given interface type, returns null if fails to do so.
    /// </summary>
    public static T GetInterfaceInChildren<T>(this GameObject obj) where T : class
    {
        var comp = obj.GetComponentInChildren(typeof(T));

        if (comp == null)
            return default(T);
        else
            return comp as T;
    }

    /// <summary>
    /// Returns all components of given interface type attached to the game object or its ancestor.
    /// Casts object to given interface type.
    /// </summary>
    public static List<T> GetAllInterfaces<T>(this GameObject obj, bool includeInactive) where T : class
    {
        List<T> result = new List<T>();

        var comps = obj.GetComponentsInChildren(typeof(T), includeInactive);

        if (comps == null || comps.Length == 0)
        {
            return result;
        }

        for (int i = 0, imax = comps.Length; i < imax; ++i)
        {
            T inter = comps[i] as T;
            if (inter != null)
            {
                result.Add(inter);
            }
        }

        return result;
    }


    ///<summary> Get the last child of the transform, Return the transform itself if it has no child. </summary>
    public static Transform GetLastChild(this Transform transform)
    {
        int childCount = transform.childCount;
        if (childCount == 0)
        {
            return transform;
        }
        return transform.GetChild(childCount - 1);
    }
    
    /// <summary>
    /// Column 3 of a transform matrix holds its translation.
    /// </summary>
    public static Vector3 Position(this Matrix4x4 src)
    {
        return src.GetColumn(3);
    }
    
    public static Quaternion Rotation(this Matrix4x4 src)
    {
        // Columns 2 and 1 are the forward and up axes; a scaled or sheared matrix still gives a
        // valid rotation since LookRotation only takes directions.
        return Quaternion.LookRotation(src.GetColumn(2), src.GetColumn(1));
    }
    
    public static void AddClip(this Animation animComponent, AnimationClip clip)
    {
        //  get the required animation state to update settings for wrap mode further below
        // by default, using this method, Unity uses the animation-clip's name as key for the animation state.
        // these settings are required, or the animation won't loop
        if (animComponent[clip.name] == null)
        {
            animComponent.AddClip(clip, clip.name);
        }
    }
    
    public static void Play(this Animation animComponent, AnimationClip clip, PlayMode mode = PlayMode.StopSameLayer)
    {
        //  get the required animation state to update settings for wrap mode further below
        // by default, using this method, Unity uses the animation-clip's name as key for the animation state.
        // these settings are required, or the animation won't loop
        AddClip(animComponent, clip);
        //  play animation
        animComponent.Play(clip.name, mode);
    }
    
    public static void SetEmission(this ParticleSystem particles, bool state)
    {
        foreach(var ps in particles.GetComponentsInChildren<ParticleSystem>())
        {
        	// Sets emission on this system and every system under it, since
        	// GetComponentsInChildren includes the root; the root is then set once more.
        	ps.enableEmission = state;
        }
        particles.enableEmission = state;
    }

	#region Linq

    /// <summary>
    /// Null dictionary and null or empty key return default(T) instead of throwing.
    /// </summary>
    public static T TryGetValue<T>(this Dictionary<string, T> dict, string key) 
	{
		if (dict == null) return default(T);
		if (string.IsNullOrEmpty(key)) return default(T);

		// The explicit type arguments pick the general overload below; without them this call
		// would resolve back to this method and recurse.
		return dict.TryGetValue<string, T>(key);
	}

    /// <summary>If key not exist return the type's default value</summary>
	public static T TryGetValue<U, T>(this Dictionary<U, T> dict, U key) 
	{
		// The key must not be null here, or ContainsKey throws.
		if (dict.ContainsKey(key)) return dict[key];

		return default(T);
	}

    /// <summary>
    /// To use TryGetValue features on client side, with specific default value. (Interface didn't has a default parameter). We also need to add `Optional` attribute and `[optional]` tag on interface side.
	/// <see cref="https://stackoverflow.com/q/12202286/536843"/>
    /// </summary>
	public static T TryGetValueDefault<U, T>(this Dictionary<U, T> dict, U key, [Optional] T defaultValue)
	{
		if (dict.ContainsKey(key)) return dict[key];

		return defaultValue;
	}

	/// <summary>Gets a random element from the array</summary>
	public static T GetRandomElement<T>(this T[] array)
	{
		if (array == null || array.Length == 0) return default(T); 
		
		// The int overload of Random.Range excludes the max, so every index from 0 to Length-1 is
		// reachable.
		return array[UnityEngine.Random.Range(0, array.Length)];
	}

	/// <summary>Get a random element from a List</summary>
	public static T GetRandomElement<T>(this List<T> list)
	{
		if (list == null || list.Count == 0) return default(T);
		
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

    private static readonly System.Random s_weightedRandom = new System.Random();

    /// <summary>Get a weighted random element from a Enumerable
    /// 
    /// This function can behave a little unexpectedly with System.Collections.Generic.HashSet
    /// </summary>
    /// <param name="enumerable">The enumerable type to consider</param>
    /// <typeparam name="T">The type of item contained within the enumerable</typeparam>
    /// <param name="weightFunc">The function to use to calculate the weight of a given element.
    /// Larger weights means it will be more likely to be selected</param>
	public static T Random<T>(this IEnumerable<T> enumerable, Func<T, int> weightFunc)
	{
		// First, compute the cumulative weights
		int totalWeight = 0;
		// Use T's default
		T selected = default(T);
		// random number between (0, totalWeight)
		var r = s_weightedRandom;

		foreach (var item in enumerable)
		{
			int weight = weightFunc(item);
			// Weights must not be negative, or Next throws once the sum is negative; an item of
			// weight 0 after a positive total is never chosen.
			int randWeight = r.Next(totalWeight + weight);
			if (randWeight >= totalWeight)
				selected = item;

			totalWeight += weight;
		}
		// Returns default(T) for an empty sequence.
		return selected;
	}

    /// <summary>Gets the random element in a dictionary.</summary>
    /// <typeparam name="T"> The key type.</typeparam>
    /// <typeparam name="U"> The value type.</typeparam>
	public static U GetRandomElement<T, U>(this Dictionary<T, U> dict) 
	{
		if (dict == null || dict.Count == 0) return default(U);

		// Copies all keys to a list on every call, which costs O(n) for each pick.
		T randomKey = dict.Keys.ToList().GetRandomElement<T>();
		return (dict[randomKey]);	
	}

	#endregion
	
	#region Numbers

	/// <summary>
	/// Rounds up the number and takes into account errors
	/// </summary>
	public static int CeilToInt(this float n)
	{
		// A fractional part of 0.00001 or less counts as float error: 3.000001 gives 3 instead of
		// 4. For negatives, n % 1 is zero or below, so (int) truncates toward zero, which already
		// is the ceiling.
		if (n % 1 > 0.00001f)
		{
			return Mathf.CeilToInt(n);
		}
		return (int)n;    		
	}

    /// <summary>
    /// Floors a number and takes into account errors
    /// </summary>
    public static int FloorToInt(this float number)
    {
        // For positives (int) already truncates down, which is the floor; for a negative like
        // -2.5, n % 1 is -0.5, so Mathf.FloorToInt gives -3.
        if(number % 1 < -0.00001f)
        {
            return Mathf.FloorToInt(number);
        }
        return (int)number;
    }

    /// <summary>Truncate a given float with digits (used floor for positive values)</summary>
    public static float TruncateUsingFloor(this float number, uint digits = 0)
    {
        if (digits == 0)
            return number.FloorToInt();

        const int Base = 10;
        // With digits 2, factor is 100: 1.239 becomes 123.9, floored to 123, then 1.23.
        float factor = Mathf.Pow(Base, digits);
        return (number * factor).FloorToInt() / factor;
    }

    /// <summary>Truncate a given float with digits (used ceil for negative values)</summary>
    public static float TruncateUsingCeil(this float number, uint digits = 0)
    {
        if (digits == 0)
            return number.CeilToInt();
    
        const int Base = 10;
        // With digits 2, 1.231 becomes 123.1, ceiled to 124, then 1.24; a fraction of 0.00001 or
        // less after scaling is dropped instead.
        float factor = Mathf.Pow(Base, digits);
        return (number * factor).CeilToInt() / factor;
    }

    /// <summary>Get the color from a hey value (0x, #, or will just raw string rgb></summary>
    public static Color32 GetColorFromHexValue(this string hexValue)
    {
        // Accepts "0x", "#" or bare hex; fewer than six digits after stripping makes Substring
        // throw, and bad digits make Parse throw.
        hexValue = hexValue.Replace("0x", string.Empty);
        hexValue = hexValue.Replace("#", string.Empty);
        byte a = 255;
        byte r = byte.Parse(hexValue.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hexValue.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hexValue.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        
        // Check if we have alpha to use
        if (hexValue.Length == 8)
        {
            a = byte.Parse(hexValue.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        }

        return new Color32(r, g, b, a);
    }

    /// <summary>
    /// Determines whether some success rate chance should be true or false.
    /// For example: if successRate is 0.9f (90%) there's 90% chance
    /// of this method returning true, and 10% of returning false
    /// </summary>
    public static bool GetRandomChance(this float successRate)
    {
        // Random.value spans 0 to 1, so a rate of 0 or less never succeeds and a rate above 1
        // always does.
        return successRate > UnityEngine.Random.value;
    }

    /// <summary>Checks if the two values are nearly equal. This comes in handy when comparing another (inexact) float</summary>
    public static bool NearlyEquals(this float value1, float value2, float unimportantDifference = 0.0001f)
    {
        // The == check lets two equal infinities count as equal, since their difference would be
        // NaN.
        return (value1 == value2 || Math.Abs(value1 - value2) < unimportantDifference);
    }
	#endregion

    #region Spine Extenstions

    /// <summary>
    /// Shared scratch buffer that grows and is reused between calls to avoid allocation, so this
    /// method must only run on one thread.
    /// </summary>
    private static float[] m_boundVerts;
    public static Bounds GetBounds(this SkeletonRenderer renderer, bool localPosition)
    {
        // With localPosition the box is centred on zero, otherwise on the renderer's world
        // position; vertices are added in world space either way.
        Vector3 pos = localPosition ? Vector3.zero : renderer.transform.position;
        Spine.Skeleton skeleton = renderer.skeleton;
        Bounds bounds = new Bounds(pos, Vector3.zero);

        // Minimum and maximum vertices
        if (skeleton != null)
        {
            float minX = float.MaxValue;
            float maxX = float.MinValue;
            float minY = float.MaxValue;
            float maxY = float.MinValue;

            // Eight floats are the four x,y corners of a region attachment.
            if (m_boundVerts == null)
                m_boundVerts = new float[8];

            foreach (Spine.Slot slot in skeleton.Slots)
            {
                Spine.Attachment attachment = slot.Attachment;

                if (attachment == null)
                    continue;

                int vertsWritten = 0;

                if (attachment is Spine.RegionAttachment)
                {
                    Spine.RegionAttachment region = attachment as Spine.RegionAttachment;
                    region.ComputeWorldVertices(slot.Bone, m_boundVerts);
                    vertsWritten = 8;
                }
                else
                {
                    // Mesh attachments only count when the renderer draws meshes.
                    if (!renderer.renderMeshes)
                        continue;

                    if (attachment is Spine.MeshAttachment)
                    {
                        Spine.MeshAttachment mesh = attachment as Spine.MeshAttachment;
                        int vertexCount = mesh.vertices.Length;

                        if (m_boundVerts.Length < vertexCount)
                            m_boundVerts = new float[vertexCount];

                        mesh.ComputeWorldVertices(slot, m_boundVerts);
                        vertsWritten = vertexCount;
                    }
                    else if (attachment is Spine.SkinnedMeshAttachment)
                    {
                        Spine.SkinnedMeshAttachment mesh = attachment as Spine.SkinnedMeshAttachment;
                        int vertexCount = mesh.uvs.Length;

                        if (m_boundVerts.Length < vertexCount)
                            m_boundVerts = new float[vertexCount];

                        mesh.ComputeWorldVertices(slot, m_boundVerts);
                        vertsWritten = vertexCount;
                    }
                }

                // Scans only the entries just written for this attachment.
                for (int i = 0; i < vertsWritten; i += 2)
                {
                    minX = Mathf.Min(minX, m_boundVerts[i]);
                    minY = Mathf.Min(minY, m_boundVerts[i + 1]);
                    maxX = Mathf.Max(maxX, m_boundVerts[i]);
                    maxY = Mathf.Max(maxY, m_boundVerts[i + 1]);
                }
            }

            // With no attachment scanned, min stays MaxValue and max stays MinValue, so the result
            // is an inverted box.
            bounds.min = new Vector3(minX, minY, pos.z);
            bounds.max = new Vector3(maxX, maxY, pos.z);
        }

        return bounds;
    }

    #endregion //Spine

    #region Image

    public static Rect GetZeroPivotRect(this Texture texture)
    {
        return new Rect(0, 0, texture.width, texture.height);
    }

    /// <summary>
    /// A pivot of Vector2.zero puts the sprite origin at its bottom left corner; a texture that is
    /// not a Texture2D is passed on as null.
    /// </summary>
    public static Sprite GetZeroPivotSprite(this Texture texture)
    {
        return Sprite.Create(texture as Texture2D, texture.GetZeroPivotRect(), Vector2.zero);
    }

    /// <summary> Download and set sprite from asset bundle only for giving image ui object </summary>
    public static IEnumerator DownloadAndSetSpriteFromAssetBundle(this UnityEngine.UI.Image image, string assetName, int bundleId, UnityEngine.Component proxy = null)
    {
        if (string.IsNullOrEmpty(assetName))
        {
            Log.Error("Trying to load an asset with an empty/null assetName. BundleId: " + bundleId);
            yield break;
        }

        // The extension picks the loader: ".prefab" in any case loads through PrefabProxy,
        // anything else as a texture.
        string assetNameExtension = System.IO.Path.GetExtension(assetName).ToLower();

        if (assetNameExtension.Equals(".prefab"))
        {
            // The proxy argument is cast with as, so a proxy of the wrong type arrives as null and
            // a temporary one is made.
            yield return Singleton<AssetFactory>.instance.StartCoroutine(DownloadAndSetSpriteFromPrefabProxy(image, assetName, bundleId, proxy as PrefabProxy));
        }
        else
        {
            yield return Singleton<AssetFactory>.instance.StartCoroutine(DownloadAndSetSpriteFromTexture2DProxy(image, assetName, bundleId, proxy as Texture2DProxy));
        }
    }

    public static IEnumerator DownloadAndSetSpriteFromTexture2DProxy(this UnityEngine.UI.Image image, string assetPath, int bundleId, Texture2DProxy proxy = null)
    {
        // Validate image
        if (image == null)
        {
            Log.Error("Trying to load an asset with an null UI.Image. AssetName: {0}, bundleId: {1}", assetPath, bundleId);
            yield break;
        }

        //Get texture2d proxy
        var tProxy = proxy;
        if (tProxy == null)
        {
            // A temporary proxy is hosted on the AssetFactory object and destroyed once the sprite
            // is set.
            tProxy = Singleton<AssetFactory>.instance.gameObject.AddComponent<Texture2DProxy>();
        }
        //Load Texture2d from asset factory
        yield return Singleton<AssetFactory>.instance.StartCoroutine(tProxy.ChangeAssetCoroutine(assetPath, bundleId));

        if (image != null)
        {
            // The image is hidden while its material and sprite change, then shown again.
            image.enabled = false;
            // Clearing the material returns the image to the default UI material.
            image.material = null;
            image.sprite = tProxy.texture.GetZeroPivotSprite();
            image.enabled = true;
        }

        // Destroy proxy if it's not assigned previously.
        if (proxy == null)
        {
            UnityEngine.Object.Destroy(tProxy);
        }
    }

    public static IEnumerator DownloadAndSetSpriteFromPrefabProxy(this UnityEngine.UI.Image image, string assetPath, int bundleId, PrefabProxy proxy = null)
    {
        if (Singleton<AssetFactory>.instance == null)
        {
            yield break;
        }
        // Validate image
        if (image == null)
        {
            yield break;
        }

        //Get prefab proxy
        var pProxy = proxy;
        if (pProxy == null)
        {
            pProxy = Singleton<AssetFactory>.instance.gameObject.AddComponent<PrefabProxy>();
        }
        //Load prefab from asset factory
        yield return Singleton<AssetFactory>.instance.StartCoroutine(pProxy.ChangeAssetCoroutine(assetPath, bundleId, image.gameObject.layer, false));

        UnityEngine.UI.RawImage[] rawImages = null;
        if (pProxy != null && pProxy.Prefab != null)
        {
            rawImages = pProxy.Prefab.GetComponentsInChildren<UnityEngine.UI.RawImage>(true);
        }

        // The image is checked again since it may have been destroyed during the download; without
        // a RawImage in the prefab the image keeps its old sprite.
        if (rawImages != null && rawImages.Length > 0 && image != null)
        {
            // Protection, Example: if we loading a prefab that doesn't have a rawImage or it's empty we don't want to show anything on image ui object
            image.enabled = false;
            // Only the first RawImage found in the prefab is used, for both material and texture.
            image.material = rawImages[0].material;
            image.sprite = rawImages[0].texture.GetZeroPivotSprite();
            image.enabled = true;
        }

        // Destroy proxy if it's not assigned previously.
        if (proxy == null)
        {
            // Only a proxy made here has its loaded prefab instance destroyed; a caller's proxy
            // keeps its prefab.
            if (pProxy != null && pProxy.Prefab != null)
            {
                UnityEngine.Object.Destroy(pProxy.Prefab);
            }

            if (pProxy != null)
            {
                UnityEngine.Object.Destroy(pProxy);
            }
        }
    }

    #endregion // Image
}
