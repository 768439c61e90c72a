using UnityEngine;

/// <summary>
/// Restores a component's settings from base64 text holding DataObject bytes. Subclasses supply the
/// factory and the get/set pair.
/// </summary>
public class DataSerializableBehavior : MonoBehaviour {
	
	#region PUBLIC_PROPERTIES
	
	/// <summary>
	/// The data serializable object encoded. Use this in order to store the components on disk
	/// </summary>
	[HideInInspector]
	public string encodedData = string.Empty;

	#endregion
	
	#region UNITY_METHODS
	
	public virtual void Awake() {
		Init();
	}
	
	/// <summary>
	/// Forces a reload even when data is already set. Init, by contrast, skips loading when data
	/// exists.
	/// </summary>
	public void UpdateData() {
		this.LoadEncodedData(this.encodedData);
	}
	
	/// <summary>
	///	Everyone has to implement this
	/// </summary>
	public virtual IDataSerializableFactory GetFactory() {
		return null;
	}
	
	public virtual IDataSerializable GetDataSerializable() {
		return null;
	}
	
	public virtual void SetDataSerializable( IDataSerializable dataSerializable ) {
		
	}
	
	#endregion

	#region DATA_SERIALIZATION

	public void Init() {
		if( GetDataSerializable() == null ) {
			LoadEncodedData(this.encodedData);
		}
	}
	
	public void LoadEncodedData( string data ) {
			
		IDataSerializableFactory factory = GetFactory();
		// Empty text, or a subclass with no factory, clears the data by passing null rather than
		// keeping the old value.
		if( !string.IsNullOrEmpty( data ) && factory != null ) {
			SetDataSerializable( DataSerializer.Deserialize( StringUtil.DecodeFrom64ToByteArray( data ), factory ) );
		} else {
			SetDataSerializable( null );
		}
	}
	#endregion 
}
