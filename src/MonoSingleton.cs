using UnityEngine;

/// <summary>
/// A component with one live instance in the scene. use finds it lazily and is null when the
/// scene has none; nothing is ever created. Init runs once when an instance becomes use.
/// </summary>
public class MonoSingleton<T> : MonoComponent where T : MonoSingleton<T>
{
	static T instance;

	bool initialized;

	public static T use
	{
		get {
			// A destroyed instance compares equal to null, so a scene change finds the new one.
			if(instance == null) {
				instance = null;
				var found = (T)FindObjectOfType(typeof(T));
				if(found != null) {
					found.Register();
				}
			}
			return instance;
		}
	}

	public static bool exists
	{
		get { return use != null; }
	}

	/// <summary>
	/// Subclasses that declare their own Awake still become use lazily, through the getter.
	/// </summary>
	void Awake()
	{
		if(instance == null) {
			Register();
		}
	}

	void Register()
	{
		instance = (T)this;
		if(!initialized) {
			initialized = true;
			Init();
		}
	}

	/// <summary>
	/// Called once per instance, when it first becomes use.
	/// </summary>
	public virtual void Init()
	{
	}
}
