/// <summary>
/// Hands out the objects and arrays DataObject.FromBytes fills. Each call gives a fresh one of
/// exactly the asked length, so results stay valid as long as they are referenced.
/// </summary>
public class DataSerializerPool
{
	public static DataObject GetDataObject()
	{
		return new DataObject();
	}

	public static int[] GetIntArray(int length)
	{
		return new int[length];
	}

	public static float[] GetFloatArray(int length)
	{
		return new float[length];
	}

	public static string[] GetStringArray(int length)
	{
		return new string[length];
	}

	public static DataObject[] GetDataObjectArray(int length)
	{
		return new DataObject[length];
	}
}
