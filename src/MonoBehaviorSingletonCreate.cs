/////////////////////////////////////////////////////////////////////
// Singleton that can be created on demand (not pre-load dependent).
// Good for isolating minor systems from the need to use heavy
// singletons that are not necessarily dependent.
/////////////////////////////////////////////////////////////////////
using UnityEngine;
using System.Reflection;

public class MonoBehaviorSingletonCreate<T> : MonoBehaviour where T : MonoBehaviorSingletonCreate<T>
{
	/// <summary>
	/// Statics belong to each closed generic type, so each T has its own instance and flags.
	/// </summary>
	private static MonoBehaviorSingletonCreate<T> instance;
	private static bool initializedAtLeastOnce;

	// Destroyed accessor used when the order-of-operations of destroy and 
	// assignment need to be specified by classes derived from the singleton.
	protected static bool setToNullAfterDestroy = true;
	/// <summary>
	/// Starts true so the first access searches for or creates the object.
	/// </summary>
	private static bool destroyed = true;
	private static bool needInitialization = true;
	protected bool Destroyed
	{
		get { return destroyed; }
	}
	
	// Awake is used to make sure that this singleton is used as the current globally
	// accessible singleton.
	public void Awake()
	{
		// The first Awake, or the first after a destroy, becomes the instance; a second live copy
		// is only logged and left in place.
		if(instance == null || destroyed)
		{
			instance = this;
			destroyed = false;
		}
		else if(instance != this)
		{
			Debug.LogError("Two instances of the same singleton '" + this + "'");
		}
		
		// Initialize runs once per life of the instance; OnDestroy sets the flag again so a
		// replacement gets initialized.
		if(needInitialization)
		{
			needInitialization = false;
			initializedAtLeastOnce = true;
			Initialize();
		}
	}
	
	// OnDestroy is used for cleanup of the singleton. If new singletons are needed.
	// The class needs to be reinitialized after an OnDestroy call is issued.
	public void OnDestroy()
	{
		Destroy();
		destroyed = true;
		needInitialization = true;
		// If a derived class keeps the reference, the destroyed flag still makes Instance treat it
		// as gone.
		if(setToNullAfterDestroy)
		{
			instance = null;
		}
	}

	// Basic accessor.
	public static T Instance
	{
		get
		{
			if(instance == null || destroyed || needInitialization)
			{
				// First try to find it, because this may be running after the object
				// was scene loaded and registered.
				if(instance == null || destroyed)
				{
					MonoBehaviorSingletonCreate<T> tempInstance = FindObjectOfType(typeof(MonoBehaviorSingletonCreate<T>)) as MonoBehaviorSingletonCreate<T>;
					if(tempInstance != null)
					{
						instance = tempInstance;
						destroyed = false;
					}
					else
					{
						GameObject singletonObject = new GameObject();
						// AddComponent runs Awake at once, which sets the instance and calls
						// Initialize, so the check below skips a second call.
						instance = (MonoBehaviorSingletonCreate<T>) singletonObject.AddComponent<T>();
						singletonObject.name = instance.GetType().ToString();
						destroyed = false;
					}
				}

				if(instance != null && destroyed == false)
				{
					if(needInitialization)
					{
						needInitialization = false;
						initializedAtLeastOnce = true;
						instance.Initialize();
					}
				}
				else if(!initializedAtLeastOnce)
				{
					Debug.LogError("Missing Singleton '" + typeof(T).Name + "'");
				}
			}

			return (T)instance;
		}
	}

	public static void Dispose()
	{
		if(instance != null && destroyed == false)
		{
			// The instance is cleared now instead of waiting for OnDestroy, which runs when Unity
			// finishes the destroy.
			GameObject.Destroy(instance.gameObject);
			instance = null;
		}
	}

	// Virtual functions for implementing Awake - OnDestroy functionality.
	protected virtual void Initialize()
	{
	}

	protected virtual void Destroy()
	{
	}

	// Using this accessor prevents creation of the object if it doesn't
	// already exist.
	public static bool IsInitialized()
	{
		return instance != null && destroyed == false;
	}

	public static bool IsAvailable()
	{
		// Looks for a scene object without creating one.
		return IsInitialized() || (FindObjectOfType(typeof(MonoBehaviorSingletonCreate<T>)) != null);
	}
}
