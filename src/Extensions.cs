using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Extension methods on engine and game types.
/// </summary>
public static class Extensions
{
	public static Vector3 SetX(this Vector3 vector, float x)
	{
		vector.x = x;
		return vector;
	}

	public static Vector3 SetY(this Vector3 vector, float y)
	{
		vector.y = y;
		return vector;
	}

	/// <summary>
	/// A copy of the colour with this alpha.
	/// </summary>
	public static Color SetAlpha(this Color color, float alpha)
	{
		color.a = alpha;
		return color;
	}

	/// <summary>
	/// Changes only the alpha of the image's colour.
	/// </summary>
	public static void SetAlpha(this Image image, float alpha)
	{
		image.color = image.color.SetAlpha(alpha);
	}

	public static void SetPositionX(this Transform transform, float x)
	{
		transform.position = transform.position.SetX(x);
	}

	public static void SetPositionY(this Transform transform, float y)
	{
		transform.position = transform.position.SetY(y);
	}

	public static void SetPositionZ(this Transform transform, float z)
	{
		Vector3 position = transform.position;
		position.z = z;
		transform.position = position;
	}

	public static void SetWidth(this RectTransform rect, float width)
	{
		rect.sizeDelta = new Vector2(width, rect.sizeDelta.y);
	}

	public static void SetHeight(this RectTransform rect, float height)
	{
		rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
	}

	/// <summary>
	/// The first T on the component's object or on its nearest parent that has one.
	/// </summary>
	public static T GetComponentUpwards<T>(this Component component) where T : Component
	{
		Transform current = component.transform;
		while(current != null) {
			T found = current.GetComponent<T>();
			if(found) return found;
			current = current.parent;
		}
		return null;
	}

	/// <summary>
	/// Sets the flags on the object and every object below it.
	/// </summary>
	public static void SetHideFlagsHierarchy(this GameObject obj, HideFlags flags)
	{
		obj.hideFlags = flags;
		foreach(Transform child in obj.transform) {
			child.gameObject.SetHideFlagsHierarchy(flags);
		}
	}

	/// <summary>
	/// A quick shuffle: each entry swaps with a random entry of the whole list, so some orders come
	/// up more often than others.
	/// </summary>
	public static void Shuffle<T>(this IList<T> list)
	{
		for(int i = 0; i < list.Count; i++) {
			int other = Random.Range(0, list.Count);
			T swap = list[i];
			list[i] = list[other];
			list[other] = swap;
		}
	}

	/// <summary>
	/// An even shuffle: entries are reordered by random keys, so every order is equally likely.
	/// </summary>
	public static void ShuffleBetterButSlower<T>(this IList<T> list)
	{
		var keyed = new List<KeyValuePair<float, T>>(list.Count);
		foreach(T item in list) {
			keyed.Add(new KeyValuePair<float, T>(Random.value, item));
		}
		keyed.Sort((a, b) => a.Key.CompareTo(b.Key));
		for(int i = 0; i < keyed.Count; i++) {
			list[i] = keyed[i].Value;
		}
	}

	/// <summary>
	/// A random entry, or the default value when the list is empty.
	/// </summary>
	public static T GetRandom<T>(this IList<T> list)
	{
		if(list.Count == 0) return default(T);
		return list[Random.Range(0, list.Count)];
	}

	public static bool IsNullOrEmpty(this string text)
	{
		return string.IsNullOrEmpty(text);
	}

	/// <summary>
	/// Compares a against b, e.g. GreaterThan tests a > b.
	/// </summary>
	public static bool Test(this GreaterEqualLess sign, int a, int b)
	{
		switch(sign) {
			case GreaterEqualLess.GreaterThan: return a > b;
			case GreaterEqualLess.GreaterOrEqual: return a >= b;
			case GreaterEqualLess.EqualTo: return a == b;
			case GreaterEqualLess.LessOrEqual: return a <= b;
			case GreaterEqualLess.LessThan: return a < b;
		}
		return false;
	}
}
