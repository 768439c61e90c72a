/*
 * Decodes a stream written by the matching writer: plain 4-byte ints and floats, 2-byte halves,
 * and int arrays stored as zigzag varint differences from the previous element.
 */
using System.IO;

/// <summary>
/// Reads what OptimizedBinaryWriter wrote, with the same calls in the same order. Reading past the
/// end throws EndOfStreamException.
/// </summary>
public class OptimizedBinaryReader
{
	private BinaryReader reader;
	private int lastInt32;

	public OptimizedBinaryReader(Stream stream)
	{
		reader = new BinaryReader(stream);
	}

	public int ReadInt32()
	{
		return reader.ReadInt32();
	}

	public void StartInt32Array()
	{
		// Each int array starts again from 0, so the first element's difference is the value
		// itself.
		lastInt32 = 0;
	}

	public int ReadInt32Array()
	{
		uint v = 0;
		int shift = 0;
		byte b;
		do
		{
			// A sixth byte would exceed 32 bits.
			if (shift > 28)
			{
				throw new InvalidDataException("Bad int array value");
			}
			b = reader.ReadByte();
			v |= (uint)(b & 0x7F) << shift;
			shift += 7;
		}
		while ((b & 0x80) != 0);
		// Undoes the zigzag: byte 0x03 gives v=3, so delta is 1 ^ -1 = -2.
		int delta = (int)(v >> 1) ^ -(int)(v & 1);
		lastInt32 = unchecked(lastInt32 + delta);
		return lastInt32;
	}

	public void StartFloatArray()
	{
	}

	public float ReadFloatArray()
	{
		return reader.ReadSingle();
	}

	public void StartHalfFloatArray()
	{
	}

	public float ReadHalfFloatArray()
	{
		Half h = new Half();
		h.RawValue = reader.ReadUInt16();
		return (float)h;
	}
}
