using UnityEngine;

/// <summary>
/// Base of the project's scripts: MonoBehaviour plus a few shortcuts the scripts share.
/// </summary>
public class MonoComponent : MonoBehaviour
{
	/// <summary>
	/// Clones original at position with no rotation.
	/// </summary>
	public static T Instantiate<T>(T original, Vector3 position) where T : Object
	{
		return (T)Object.Instantiate(original, position, Quaternion.identity);
	}

	/// <summary>
	/// Logs the message prefixed with this object's name.
	/// </summary>
	public void Log(object message)
	{
		Debug.Log(name + " - " + message, this);
	}

	/// <summary>
	/// The path of this object below root, e.g. "Body/Head", as Transform.Find takes it. Empty when
	/// this is root itself.
	/// </summary>
	public string GetFullName(Transform root)
	{
		string path = string.Empty;
		Transform current = transform;
		while(current != null && current != root) {
			path = path.Length == 0 ? current.name : current.name + "/" + path;
			current = current.parent;
		}
		return path;
	}
}
