/// <summary>
/// Gives each subclass type T one scene instance, shared through static fields that the language
/// keeps separate for each T. The Instance getter reuses the registered instance or finds one in
/// the scene. It calls Initialize once, until OnDestroy marks the type as needing initialization
/// again. Awake and GUI3DInit both register the component, but only Awake also initializes it.
/// GUI3DDestroy runs the OnDestroy cleanup itself when Awake never ran.
/// </summary>
public class MonoBehaviorSingletonGUI3D< T >: UnityEngine.MonoBehaviour, IGUI3DInit
	where T: MonoBehaviorSingletonGUI3D<T> {
	
#region INSTANCE
	static private MonoBehaviorSingletonGUI3D<T> instance;
	static private bool initializedAtLeastOnce = false;
	static private bool awakeCalled = false;
	static public T Instance {
		get {
			// The check uses Unity's overloaded null test, so a destroyed native object also counts
			// as null.
			if( instance == null || destroyed || needInitialization ) {
				if( instance == null || destroyed ) {
					var obj = UnityEngine.Object.FindObjectOfType(typeof( MonoBehaviorSingletonGUI3D<T> )) as MonoBehaviorSingletonGUI3D<T>;
					if( obj != null ) {
						instance = obj;
						destroyed = false;
					}
				}
				if( instance != null && !destroyed ) {
					if( needInitialization ) {
						needInitialization = false;
						initializedAtLeastOnce = true;
						instance.Initialize();
					}
				} else {
					// The error is logged only if no instance has ever initialized, so a lookup
					// after teardown quietly returns null.
					if( !initializedAtLeastOnce ) {
						UnityEngine.Debug.LogError( "Missing Singleton '" + typeof(T).Name + "'" );
					}
				}
			}
			return (T)instance;
		}
	}
#endregion
	
	protected static bool setToNullAfterDestroy = true;
	
	private static bool destroyed = true;
	private static bool needInitialization = true;
	
	protected bool Destroyed { 
		get { return destroyed; }
	}
	
	virtual protected void Initialize() {
	}
	
	virtual protected void Destroy() {
	}
	
	public void Awake() {
		awakeCalled = true;
		// A second component of the same type is logged but not registered, and the first one
		// stays the instance.
		if( instance == null || destroyed ) {
			instance = this;
			destroyed = false;
		} else if( instance != this ) {
			UnityEngine.Debug.LogError("Two instances of the same singleton '" +this +"'");
		}
		if( needInitialization ) {
			needInitialization = false;
			initializedAtLeastOnce = true;
			Initialize();
		}
	}
	
	
	/// <summary>
	/// Registers without initializing; Initialize then runs on the next Instance access or Awake.
	/// </summary>
	public void GUI3DInit() {
		instance = this;
		destroyed = false;
	}
	
	public void GUI3DDestroy() {
		if( !awakeCalled ) {
			// awake wasn't called, so destroy will not either, call ondestroy manually
			OnDestroy();
		}
	}
	
	public void OnDestroy() {
		Destroy();
		destroyed = true;
		needInitialization = true;
		// When setToNullAfterDestroy is false the old reference is kept, but destroyed still makes
		// Instance search for a new one.
		if( setToNullAfterDestroy ) {
			instance = null;
		}
		awakeCalled = false;
	}
	
	static public bool IsInitialized() {
		return instance != null && !destroyed;
	}
}
