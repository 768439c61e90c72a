using System.IO;

/// <summary>
/// Writes single values and column arrays. An int array is written as the differences between
/// consecutive elements in a variable-length form (small steps take one byte); a float array as
/// 4-byte floats; a half float array as 2-byte halves. Each Start*Array begins a new array.
/// OptimizedBinaryReader reads it back with the same calls in the same order.
/// </summary>
public class OptimizedBinaryWriter
{
	private BinaryWriter writer;
	private int lastInt32;

	public OptimizedBinaryWriter(Stream stream)
	{
		writer = new BinaryWriter(stream);
	}

	public void WriteInt32(int value)
	{
		writer.Write(value);
	}

	public void StartInt32Array()
	{
		lastInt32 = 0;
	}

	public void WriteInt32Array(int value)
	{
		int delta = unchecked(value - lastInt32);
		lastInt32 = value;
		// Zigzag, so small negative steps stay small, then 7 bits a byte.
		uint v = (uint)((delta << 1) ^ (delta >> 31));
		while (v >= 0x80)
		{
			writer.Write((byte)(v | 0x80));
			v >>= 7;
		}
		writer.Write((byte)v);
	}

	public void StartFloatArray()
	{
	}

	public void WriteFloatArray(float value)
	{
		writer.Write(value);
	}

	public void StartHalfFloatArray()
	{
	}

	public void WriteHalfFloatArray(float value)
	{
		writer.Write(((Half)value).RawValue);
	}

	public void Flush()
	{
		writer.Flush();
	}
}
