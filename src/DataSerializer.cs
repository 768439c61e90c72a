using System;
using UnityEngine;

/// <summary>
/// Reads or writes an IDataSerializable through its Serialize method, over a DataObject tree:
/// the same Serialize call either fills the fields from the keys (reading) or the keys from the
/// fields (writing). A key missing on read leaves the field as it was. Each nested object keeps
/// its factory type in DataObject.type, so a factory rebuilds the right subclass.
/// </summary>
public class DataSerializer
{
	private DataObject data;
	private bool reading;

	private DataSerializer(DataObject data, bool reading)
	{
		this.data = data;
		this.reading = reading;
	}

	/// <summary>
	/// Builds the object the root's type names and reads it; null for data a newer version wrote.
	/// </summary>
	public static IDataSerializable Deserialize(byte[] bytes, IDataSerializableFactory factory)
	{
		DataObject root = DataObject.FromBytes(bytes);
		if (root == null) {
			return null;
		}
		IDataSerializable result = factory.GetInstance(root.type);
		result.Serialize(new DataSerializer(root, true));
		return result;
	}

	/// <summary>
	/// Reads the data over an existing object, keeping the fields the data doesn't name.
	/// </summary>
	public static void Deserialize(IDataSerializable target, byte[] bytes)
	{
		DataObject root = DataObject.FromBytes(bytes);
		if (root != null) {
			target.Serialize(new DataSerializer(root, true));
		}
	}

	public static byte[] Serialize(IDataSerializable source, IDataSerializableFactory factory)
	{
		return DataObject.ToBytes(Write(source, factory));
	}

	private static DataObject Write(IDataSerializable source, IDataSerializableFactory factory)
	{
		DataObject result = new DataObject();
		result.type = factory.GetSerializableType(source);
		source.Serialize(new DataSerializer(result, false));
		return result;
	}

	private static IDataSerializable Read(DataObject source, IDataSerializableFactory factory)
	{
		IDataSerializable result = factory.GetInstance(source.type);
		result.Serialize(new DataSerializer(source, true));
		return result;
	}

	public void Serialize(string key, ref int value)
	{
		if (reading) {
			value = data.GetInt(key, value);
		} else {
			data.SetInt(key, value);
		}
	}

	public void Serialize(string key, ref float value)
	{
		if (reading) {
			value = data.GetFloat(key, value);
		} else {
			data.SetFloat(key, value);
		}
	}

	public void Serialize(string key, ref bool value)
	{
		if (reading) {
			value = data.GetInt(key, value ? 1 : 0) != 0;
		} else {
			data.SetInt(key, value ? 1 : 0);
		}
	}

	public void Serialize(string key, ref string value)
	{
		if (reading) {
			value = data.GetString(key, value);
		} else {
			data.SetString(key, value);
		}
	}

	public void Serialize(string key, ref Vector2 value)
	{
		if (reading) {
			float[] v = data.GetFloatArray(key, null);
			if (v != null) {
				value = new Vector2(v[0], v[1]);
			}
		} else {
			data.SetFloatArray(key, new float[] { value.x, value.y });
		}
	}

	public void Serialize(string key, ref Vector3 value)
	{
		if (reading) {
			float[] v = data.GetFloatArray(key, null);
			if (v != null) {
				value = new Vector3(v[0], v[1], v[2]);
			}
		} else {
			data.SetFloatArray(key, new float[] { value.x, value.y, value.z });
		}
	}

	public void Serialize(string key, ref Quaternion value)
	{
		if (reading) {
			float[] v = data.GetFloatArray(key, null);
			if (v != null) {
				value = new Quaternion(v[0], v[1], v[2], v[3]);
			}
		} else {
			data.SetFloatArray(key, new float[] { value.x, value.y, value.z, value.w });
		}
	}

	/// <summary>
	/// Packed into one int, red in the lowest byte.
	/// </summary>
	public void Serialize(string key, ref Color32 value)
	{
		int packed = value.r | (value.g << 8) | (value.b << 16) | (value.a << 24);
		if (reading) {
			packed = data.GetInt(key, packed);
			value = new Color32((byte)packed, (byte)(packed >> 8), (byte)(packed >> 16), (byte)(packed >> 24));
		} else {
			data.SetInt(key, packed);
		}
	}

	public void Serialize<T>(string key, ref T value) where T : struct, Enum
	{
		if (reading) {
			value = (T)Enum.ToObject(typeof(T), data.GetInt(key, Convert.ToInt32(value)));
		} else {
			data.SetInt(key, Convert.ToInt32(value));
		}
	}

	/// <summary>
	/// A null object is not written; on read a missing key leaves the field as it was.
	/// </summary>
	public void Serialize<T>(string key, ref T value, IDataSerializableFactory factory) where T : IDataSerializable
	{
		if (reading) {
			DataObject child = data.GetDataObject(key, null);
			if (child != null) {
				value = (T)Read(child, factory);
			}
		} else if (value != null) {
			data.SetDataObject(key, Write(value, factory));
		}
	}

	public void Serialize<T>(string key, ref T[] value, IDataSerializableFactory factory) where T : IDataSerializable
	{
		if (reading) {
			DataObject[] children = data.GetDataObjectArray(key, null);
			if (children != null) {
				value = new T[children.Length];
				for (int i = 0; i < children.Length; i++) {
					value[i] = (T)Read(children[i], factory);
				}
			}
		} else if (value != null) {
			DataObject[] children = new DataObject[value.Length];
			for (int i = 0; i < value.Length; i++) {
				children[i] = Write(value[i], factory);
			}
			data.SetDataObjectArray(key, children);
		}
	}
}
