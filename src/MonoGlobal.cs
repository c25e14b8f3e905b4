using UnityEngine;

/// <summary>
/// A component that lives across scenes. use returns the instance, creating it on a new
/// DontDestroyOnLoad object named after T when there is none.
/// </summary>
public class MonoGlobal<T> : MonoComponent where T : MonoGlobal<T>
{
	static T instance;

	bool initialized;

	public static T use
	{
		get {
			if(instance == null) {
				instance = null;
				var found = (T)FindObjectOfType(typeof(T));
				if(found == null) {
					found = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				found.Register();
			}
			return instance;
		}
	}

	/// <summary>
	/// One placed in a scene becomes the instance and is kept; a later duplicate is removed.
	/// </summary>
	void Awake()
	{
		if(instance == null) {
			Register();
		}
		else if(instance != this) {
			Destroy(this);
		}
	}

	void Register()
	{
		instance = (T)this;
		if(!initialized) {
			initialized = true;
			DontDestroyOnLoad(gameObject);
			Init();
		}
	}

	/// <summary>
	/// Called once, when the instance is first registered.
	/// </summary>
	public virtual void Init()
	{
	}
}
