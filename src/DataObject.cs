/*
 * Stores typed key/value pairs in a DataObject and converts a tree of them to and from a compact
 * binary form. Writing takes two passes. UpdateKeys first gathers every key and string value into
 * a shared string table, then the version, the table and each object's entries are written with
 * strings replaced by 16-bit table indices. Reading rebuilds that table from the header and sets
 * the static currentVersion, which the private FromBytes and ReadStringFromBR check for every
 * field, so the public FromBytes must run first. DataObjectPool hands out reusable DataObject
 * instances and clears them in bulk.
 */
using System;  
using System.IO; 
using System.Collections.Generic; 

using UnityEngine;

public class DataObject
{
	
	// PRIVATE

	static int currentVersion;

	// PUBLIC
	public int type;

	/// <summary>
	/// Entries are kept in insertion order, and the Set methods append without checking for an
	/// existing key. After SetInt("hp",1) and then SetInt("hp",2), GetInt returns 1, because
	/// FindValue stops at the first match.
	/// </summary>
	List< DataValue > data = new List< DataValue >( 8 );


	/// <summary>
	/// These are the numeric tags written before each entry. Int_Zero, Int_One and Int_MinusOne
	/// carry no payload and are read back as plain Int entries; EndOfObject ends an object's entry
	/// list.
	/// </summary>
	enum DataType {
		Int = 0,
		Float = 1,
		String = 2,
		Object = 3,
		IntArray = 4,
		FloatArray = 5,
		StringArray = 6,
		ObjectArray = 7,
		Int_Zero = 100,
		Int_One = 101,
		Int_MinusOne = 102,
		Null = 998,
		EndOfObject = 999
	}

	/// <summary>
	/// Floats use fValue, ints use iValue, and strings, arrays and nested objects use oValue; the
	/// unused fields stay zero or null.
	/// </summary>
	struct DataValue {
		public string key;
		public DataType type;
		public float fValue;
		public int iValue;
		public object oValue;

		public DataValue( string key, float value ) {
			this.key = key;
			this.type = DataType.Float;
			this.iValue = 0;
			this.fValue = value;
			this.oValue = null;
		}

		public DataValue( string key, int value ) {
			this.key = key;
			this.type = DataType.Int;
			this.iValue = value;
			this.fValue = 0;
			this.oValue = null;
		}

		public DataValue( string key, DataType type, object value ) {
			this.key = key;
			this.type = type;
			this.iValue = 0;
			this.fValue = 0;
			this.oValue = value;
		}
	}

	/// <summary>
	/// Linear search for the first entry with the key. On a miss, value is a default struct whose
	/// type reads as Int, so callers must test the returned bool before the type.
	/// </summary>
	bool FindValue( string key, out DataValue value ) {
		for( int i = 0; i < data.Count; ++i ) {
			if( data[i].key == key ) {
				value = data[i];
				return true;
			}
		}

		value = new DataValue();
		return false;
	}

	void AddValue( DataValue value ) {
		data.Add( value );
	}

	/// <summary>
	/// Each getter returns defaultValue both when the key is absent and when it holds another type,
	/// e.g. a key written with SetFloat read through GetInt.
	/// </summary>
	public int GetInt( string key, int defaultValue ) {
		DataValue value;
		if( FindValue( key, out value ) && value.type == DataType.Int ) {
			return value.iValue;
		}
		return defaultValue;
	}

	public void SetInt( string key, int value ) {
		AddValue( new DataValue( key, value ) );
	}

	public float GetFloat( string key, float defaultValue ) {
		DataValue value;
		if( FindValue( key, out value ) && value.type == DataType.Float ) {
			return value.fValue;
		}
		return defaultValue;
	}

	public void SetFloat( string key, float value ) {
		AddValue( new DataValue( key, value ) );
	}

	public string GetString( string key, string defaultValue ) {
		DataValue value;
		if( FindValue( key, out value ) && value.type == DataType.String ) {
			return (string)value.oValue;
		}
		return defaultValue;
	}

	public void SetString( string key, string value ) {
		AddValue( new DataValue( key, DataType.String, value ) );
	}

	public DataObject GetDataObject( string key, DataObject defaultValue ) {
		DataValue value;
		if( FindValue( key, out value ) && value.type == DataType.Object ) {
			return (DataObject)value.oValue;
		}
		return defaultValue;
	}

	public void SetDataObject( string key, DataObject value ) {
		AddValue( new DataValue( key, DataType.Object, value ) );
	}

	public int[] GetIntArray( string key, int[] defaultValue ) {
		DataValue value;
		if( FindValue( key, out value ) && value.type == DataType.IntArray ) {
			return (int[])value.oValue;
		}
		return defaultValue;
	}

	public void SetIntArray( string key, int[] value ) {
		AddValue( new DataValue( key, DataType.IntArray, value ) );
	}

	public float[] GetFloatArray( string key, float[] defaultValue ) {
		DataValue value;
		if( FindValue( key, out value ) && value.type == DataType.FloatArray ) {
			return (float[])value.oValue;
		}
		return defaultValue;
	}

	public void SetFloatArray( string key, float[] value ) {
		AddValue( new DataValue( key, DataType.FloatArray, value ) );
	}

	public string[] GetStringArray( string key, string[] defaultValue ) {
		DataValue value;
		if( FindValue( key, out value ) && value.type == DataType.StringArray ) {
			return (string[])value.oValue;
		}
		return defaultValue;
	}

	public void SetStringArray( string key, string[] value ) {
		AddValue( new DataValue( key, DataType.StringArray, value ) );
	}

	public DataObject[] GetDataObjectArray( string key, DataObject[] defaultValue ) {
		DataValue value;
		if( FindValue( key, out value ) && value.type == DataType.ObjectArray ) {
			return (DataObject[])value.oValue;
		}
		return defaultValue;
	}

	public void SetDataObjectArray( string key, DataObject[] value ) {
		AddValue( new DataValue( key, DataType.ObjectArray, value ) );
	}

	// Clears all values and resets object so it can be reused again
	static DataValue emptyDataValue = default(DataValue);
	/// <summary>
	/// Resets type to 0 and empties the entry list so a pooled object starts over with no entries;
	/// each slot is overwritten with the default struct before the list is cleared.
	/// </summary>
	public void Clear() {
		this.type = 0;
		for( int i = data.Count - 1; i >= 0; --i ) {
			data[i] = emptyDataValue;
		}
		data.Clear();
	}

	/// <summary>
	/// Version flag used to keep track of the data version
	/// </summary>
	static int VERSION = 4097;
	/// <summary>
	/// At or above this version, object types and entry tags are read as 16-bit values; below it
	/// they are read as 32-bit.
	/// </summary>
	static int VERSION_USE_SHORT_DATA_TYPE = 4097;
	/// <summary>
	/// At or above this version, strings are 16-bit indices into a table that follows the version;
	/// below it they are stored inline.
	/// </summary>
	static int VERSION_USE_STRING_TABLE = 4097;

	/// <summary>
	/// Long string table used to map long strings to short indices
	/// </summary>
	static Dictionary<string, int> writeStringTrable = new Dictionary<string, int>(512);
	/// <summary>
	/// Shared by both directions: while writing it lists the table strings in index order, and
	/// while reading it holds the table decoded from the header.
	/// </summary>
	static List<string> readStringTable = new List<string>(512);

	/// <summary>
	/// Reads the header (version, then the string count and strings when a table is used) and
	/// passes the reader to the recursive overload for the root object. Returns null for versions
	/// above VERSION.
	/// </summary>
	public static DataObject FromBytes( byte[] bytes ) {
		MemoryStream ms = new MemoryStream( bytes );
		System.IO.BinaryReader br = new System.IO.BinaryReader( ms );

		// Kept in a static field so that every nested read below sees the same version.
		currentVersion = br.ReadInt32();
		if (currentVersion > VERSION)
		{
			// Error
			return null;
		}

		if (currentVersion >= VERSION_USE_STRING_TABLE)
		{
			// Cleared first so that strings from an earlier stream cannot shift the indices.
			readStringTable.Clear();
			int strCount = br.ReadInt32();
			for (int idx = 0; idx < strCount; ++idx)
			{
				readStringTable.Add(br.ReadString());
			}
		}
		

		return FromBytes( br );
	}

	/// <summary>
	/// Reads a key or a string value: a 16-bit table index when the stream uses the table,
	/// otherwise an inline string.
	/// </summary>
	private static string ReadStringFromBR(System.IO.BinaryReader br)
	{
		if (currentVersion >= VERSION_USE_STRING_TABLE)
		{
			short idx = br.ReadInt16();
			return readStringTable[idx];
		}
		else
		{
			return br.ReadString();
		}
	}

	/// <summary>
	/// Reads one object: its type, then tagged entries until EndOfObject. Nested objects and object
	/// arrays recurse and consume bytes from the same reader in order.
	/// </summary>
	static DataObject FromBytes( System.IO.BinaryReader br ) {

		DataObject p = DataSerializerPool.GetDataObject();

		if (currentVersion >= VERSION_USE_SHORT_DATA_TYPE)
		{
			p.type = br.ReadInt16();
		}
		else
		{
			p.type = br.ReadInt32();
		}		

		DataType dataType;
		// The EndOfObject tag is read by the loop itself and matches no case, so it adds no entry.
		do {
			if (currentVersion >= VERSION_USE_SHORT_DATA_TYPE)
			{
				dataType = (DataType)br.ReadInt16();
			}
			else
			{
				dataType = (DataType)br.ReadInt32();
			}

			switch( dataType ) {
				case DataType.Int: {
					string key = ReadStringFromBR(br);
					p.SetInt( key, br.ReadInt32() );
				} break;

				case DataType.Float: {
					string key = ReadStringFromBR(br);
					p.SetFloat( key, br.ReadSingle() );
				} break;

				case DataType.String: {
					string key = ReadStringFromBR(br);
					p.SetString( key, ReadStringFromBR(br) );
				} break;

				case DataType.Object: {
					string key = ReadStringFromBR(br);
					p.SetDataObject( key, FromBytes( br ) );
				} break;

				case DataType.IntArray: {
					string key = ReadStringFromBR(br);
					// Array lengths are 32-bit counts in every version, matching what ToBytes
					// writes.
					int n = br.ReadInt32();
					int[] array = DataSerializerPool.GetIntArray( n );
					for( int i = 0; i < n; ++i ) {
						array[i] = br.ReadInt32();
					}
					p.SetIntArray( key, array );
				} break;

				case DataType.FloatArray: {
					string key = ReadStringFromBR(br);
					int n = br.ReadInt32();
					float[] array = DataSerializerPool.GetFloatArray( n );
					for( int i = 0; i < n; ++i ) {
						array[i] = br.ReadSingle();
					}
					p.SetFloatArray( key, array );
				} break;

				case DataType.StringArray: {
					string key = ReadStringFromBR(br);
					int n = br.ReadInt32();
					string[] array = DataSerializerPool.GetStringArray( n );
					for( int i = 0; i < n; ++i ) {
						array[i] = ReadStringFromBR( br );
					}
					p.SetStringArray( key, array );
				} break;

				// The compact int tags store only the key, and the value comes from the tag
				// itself.
				case DataType.Int_Zero: {
					string key = ReadStringFromBR(br);
					p.SetInt( key, 0 );
				} break;

				case DataType.Int_One: {
					string key = ReadStringFromBR(br);
					p.SetInt( key, 1 );
				} break;

				case DataType.Int_MinusOne: {
					string key = ReadStringFromBR(br);
					p.SetInt( key, -1 );
				} break;

				case DataType.ObjectArray: {
					string key = ReadStringFromBR(br);
					int n = br.ReadInt32();
					DataObject[] array = DataSerializerPool.GetDataObjectArray( n );
					for( int i = 0; i < n; ++i ) {
						array[i] = FromBytes( br );
					}
					p.SetDataObjectArray( key, array );
				} break;

			}
		} while( dataType != DataType.EndOfObject );
		return p;
	}

	/// <summary>
	/// Layout is a 32-bit version, a 32-bit string count, the strings, then the root object.
	/// Returns an empty array when the table exceeds 10000 strings.
	/// </summary>
	public static byte[] ToBytes( DataObject dataObject ) {
		MemoryStream ms = new MemoryStream();
		System.IO.BinaryWriter bw = new System.IO.BinaryWriter( ms );

		// Both tables are cleared before and after writing so that leftovers from an earlier read
		// or write cannot change the indices.
		writeStringTrable.Clear();
		readStringTable.Clear();

		// Must run before dataObject.ToBytes, which looks up every key and string value in
		// writeStringTrable; the dictionary indexer throws KeyNotFoundException for any string
		// that is missing.
		UpdateKeys(dataObject);
		// The cap keeps every index below 10000, so each one fits the 16-bit value written for it.
		if (readStringTable.Count > 10000)
		{
			Debug.LogError("TOO MANY KEYS!!!! " + readStringTable.Count);
			return new byte[0];
		}

		bw.Write(VERSION);

		bw.Write(readStringTable.Count);
		for (int i = 0; i < readStringTable.Count; ++i)
		{
			bw.Write(readStringTable[i]);
		}

		dataObject.ToBytes(bw);

		writeStringTrable.Clear();
		readStringTable.Clear();

		bw.Flush();
		ms.Flush();

		return ms.ToArray();
	}

	/// <summary>
	/// Walks the tree adding each key, each String value and each StringArray element (a null
	/// element becomes ""), and recurses into nested objects while skipping null ones. For example,
	/// keys "name" and "tags" with the String value "name" give the table ["name","tags"], so the
	/// value is written as index 0.
	/// </summary>
	static void UpdateKeys(DataObject dataObject)
	{
		if (dataObject == null)
			return;
		for( int i = 0; i < dataObject.data.Count; ++i ) {
			AddKey(dataObject.data[i].key);
			if (dataObject.data[i].type == DataType.String)
			{
				AddKey((string)dataObject.data[i].oValue);
			}
			else if (dataObject.data[i].type == DataType.StringArray)
			{
				string[] arr = (string[])dataObject.data[i].oValue;
				if (arr == null)
					continue;
				for (int j = 0; j < arr.Length; ++j)
				{
					AddKey(arr[j] ?? "");
				}
			}
			else if (dataObject.data[i].type == DataType.Object)
			{
				UpdateKeys((DataObject)dataObject.data[i].oValue);
			}
			else if (dataObject.data[i].type == DataType.ObjectArray)
			{
				DataObject[] arr = (DataObject[])dataObject.data[i].oValue;
				if (arr == null)
					continue;
				for (int j = 0; j < arr.Length; ++j)
				{
					UpdateKeys(arr[j]);
				}
			}
		}
	}

	/// <summary>
	/// Gives each new string the next index. A repeated string keeps its first index, so
	/// readStringTable[i] is always the string with index i.
	/// </summary>
	static void AddKey(string key)
	{
		if (key == null)
			return;
		if (!writeStringTrable.ContainsKey(key))
		{
			writeStringTrable.Add(key, readStringTable.Count);
			readStringTable.Add(key);
		}
	}
	
	/// <summary>
	/// Writes the type as 16-bit, then one tagged entry per value, then EndOfObject. Entries whose
	/// object value is null are left out, so on reading the key is absent and the getter returns
	/// its default.
	/// </summary>
	void ToBytes( BinaryWriter bw ) {
		bw.Write( (short)type );
		
		for( int i = 0; i < data.Count; ++i ) {
			
			DataValue value = data[i];
			switch( value.type ) {
				case DataType.Int: {
					// Ints of -1, 0 and 1 are written as tag and key only. For example, 0 takes 4
					// bytes instead of the 8 used for a general int (tag, key, 32-bit value).
					if (value.iValue == -1)
					{
						bw.Write((short)DataType.Int_MinusOne);
						bw.Write((short)writeStringTrable[value.key]);
					}
					else if (value.iValue == 0)
					{
						bw.Write((short)DataType.Int_Zero);
						bw.Write((short)writeStringTrable[value.key]);
					}
					else if (value.iValue == 1)
					{
						bw.Write((short)DataType.Int_One);
						bw.Write((short)writeStringTrable[value.key]);
					}
					else
					{

						bw.Write((short)(int)value.type);
						bw.Write((short)writeStringTrable[value.key]);
						bw.Write(value.iValue);
					}
				} break;

				case DataType.Float: {
					bw.Write( (short)(int)value.type);
					bw.Write((short)writeStringTrable[value.key]);
					bw.Write( value.fValue );
				} break;

				case DataType.String: {
					if( value.oValue != null ) {
						bw.Write( (short)(int)value.type );
						bw.Write((short)writeStringTrable[value.key]);
						// The string value is written as a table index, the same way as the key.
						bw.Write((short)writeStringTrable[(string)value.oValue]);
					}
				} break;

				case DataType.Object: {
					if( value.oValue != null ) {
						bw.Write( (short)(int)value.type );
						bw.Write((short)writeStringTrable[value.key]);
						( (DataObject)value.oValue ).ToBytes( bw );
					}
				} break;

				case DataType.IntArray: {
					if( value.oValue != null ) {
						bw.Write( (short)(int)value.type );
						bw.Write((short)writeStringTrable[value.key]);
						int[] array = (int[])value.oValue;
						bw.Write( array.Length );
						for( int j = 0; j < array.Length; ++j ) {
							bw.Write( array[j] );
						}
					}
				} break;

				case DataType.FloatArray: {
					if( value.oValue != null ) {
						bw.Write( (short)(int)value.type );
						bw.Write((short)writeStringTrable[value.key]);
						float[] array = (float[])value.oValue;
						bw.Write( array.Length );
						for( int j = 0; j < array.Length; ++j ) {
							bw.Write( array[j] );
						}
					}
				} break;

				case DataType.StringArray: {
					if( value.oValue != null ) {
						bw.Write( (short)(int)value.type );
						bw.Write((short)writeStringTrable[value.key]);
						string[] array = (string[])value.oValue;
						bw.Write( array.Length );
						for( int j = 0; j < array.Length; ++j ) {
							// A null element is stored as an empty string, which UpdateKeys
							// adds to the table.
							bw.Write( (short)writeStringTrable[array[j] ?? ""] );
						}
					}
				} break;

				case DataType.ObjectArray: {
					if( value.oValue != null ) {
						bw.Write( (short)(int)value.type );
						bw.Write((short)writeStringTrable[value.key]);
						DataObject[] array = (DataObject[])value.oValue;
						bw.Write( array.Length );
						for( int j = 0; j < array.Length; ++j ) {
							// A null element is written as an empty object so the count and
							// positions stay intact.
							( array[j] ?? new DataObject() ).ToBytes( bw );
						}
					}
				} break;

			}
		}
		bw.Write( (short)DataType.EndOfObject );
	}
}


/// <summary>
/// Hands out DataObject instances in order and reuses them after ReturnAllAllocatedObjects, growing
/// by one object whenever all of them are in use.
/// </summary>
public class DataObjectPool {
	
	List< DataObject > allocated;
	int allocatedIndex = 0;
	/// <summary>
	/// Always equals allocated.Count, while allocatedIndex counts how many objects are currently
	/// handed out.
	/// </summary>
	int allocatedCount = 0;
	
	public int AllocatedCount {
		get { return allocatedCount; }
	}
	
	/// <summary>
	///	startingSize is the number of objects allocated up front
	/// </summary>
	public DataObjectPool( int startingSize = 0 ) {
		this.allocatedCount = startingSize;
		this.allocated = new List< DataObject >( startingSize );
		for( int allocation = 0; allocation < startingSize; ++allocation ) {
			this.allocated.Add( new DataObject( ) );
		}
	}
	
	/// <summary>
	///	Use this method to allocate a new DataObject from the pool
	/// </summary>
	public DataObject GetNew( ) {
		// Every object is already handed out, so one more is created. With startingSize 2, the
		// third call adds a third object.
		if( allocatedIndex == allocatedCount ) {
			allocatedCount++;
			allocated.Add( new DataObject() );
		}
		return allocated[allocatedIndex++];
	}
	
	/// <summary>
	///	Clears each allocated object and makes it available again
	///		!!!!!! YOU SHOULD NEVER USE AN OBJECT ONCE THIS IS CALLED !!!!!
	/// </summary>
	public void ReturnAllAllocatedObjects() {
		// Only objects handed out since the last return are cleared; the list keeps them for later
		// GetNew calls.
		for( int i = allocatedIndex - 1; i >= 0; i-- ) {
			allocated[i].Clear();
		}
		allocatedIndex = 0;
	}
	
	/// <summary>
	/// Unlike ReturnAllAllocatedObjects, this drops every object, so later GetNew calls allocate
	/// fresh ones.
	/// </summary>
	public void Clear() {
		allocatedIndex = 0;
		allocatedCount = 0;
		allocated.Clear();
	}
}
