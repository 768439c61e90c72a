/*
 * Converts a recorded ghost path to a gzip-compressed byte array and back. The uncompressed layout
 * is the format version, the sample count, then one column per field in a fixed order. Chunk
 * numbers and times are full-width; track distance, offset x/y/z, rotation x/y/z/w, track rotation
 * and braking direction go through half-float arrays, and animation flags are written as ints.
 * Deserialize reads the columns in exactly the write order, so a change to one method must be
 * mirrored in the other. Decode failures yield an empty array rather than an exception, and both
 * directions log size statistics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GhostRecorderSerializer
{
	/// <summary>
	/// Deserialize accepts versions 0 through this value and rejects anything newer.
	/// </summary>
	private const int VERSION = 1;
	// Arbitrary value!
	private const int MIN_UNCOMPRESSED_SIZE = 8;

	public static byte[] Serialize(GhostRecordedPosition[] positions)
	{
		// An empty or null path becomes zero bytes, with no header and no compression.
		if (positions == null || positions.Length == 0)
		{
			return new byte[0];
		}

        MemoryStream ms = new MemoryStream();
        OptimizedBinaryWriter bw = new OptimizedBinaryWriter(ms);
		bw.WriteInt32(VERSION);
		bw.WriteInt32(positions.Length);
		// Column-major: each field is written for all samples before the next field starts,
		// placing similar values next to each other before compression.
		bw.StartInt32Array();
		for (int i = 0; i < positions.Length; i++)
		{                               // 4 byte
			bw.WriteInt32Array(positions[i].chunkNumber);
		}
		bw.StartFloatArray();
		for (int i = 0; i < positions.Length; i++)
		{                               // 4 byte
			bw.WriteFloatArray(positions[i].time);
		}
		bw.StartHalfFloatArray();
		for (int i = 0; i < positions.Length; i++)
		{                               // 2 byte
			bw.WriteHalfFloatArray(positions[i].trackDistanceNormalized);
		}		
		// localPosition
		bw.StartHalfFloatArray();
		for (int i = 0; i < positions.Length; i++)
		{
			bw.WriteHalfFloatArray(positions[i].trackPositionOffset.x);
		}		
		bw.StartHalfFloatArray();
		for (int i = 0; i < positions.Length; i++)
		{                               // 2 byte
			bw.WriteHalfFloatArray(positions[i].trackPositionOffset.y);
		}		
		bw.StartHalfFloatArray();
		for (int i = 0; i < positions.Length; i++)
		{                               // 2 byte
			bw.WriteHalfFloatArray(positions[i].trackPositionOffset.z);
		}		
		// localRotation
		bw.StartHalfFloatArray();
		for (int i = 0; i < positions.Length; i++)
		{
			bw.WriteHalfFloatArray(positions[i].localRotation.x);
		}
		bw.StartHalfFloatArray();
		for (int i = 0; i < positions.Length; i++)
		{
			bw.WriteHalfFloatArray(positions[i].localRotation.y);
		}
		bw.StartHalfFloatArray();
		for (int i = 0; i < positions.Length; i++)
		{
			bw.WriteHalfFloatArray(positions[i].localRotation.z);
		}
		bw.StartHalfFloatArray();
		for (int i = 0; i < positions.Length; i++)
		{
			bw.WriteHalfFloatArray(positions[i].localRotation.w);
		}		
		bw.StartInt32Array();
		for (int i = 0; i < positions.Length; i++)
		{                               // 4 byte
			bw.WriteInt32Array((int)positions[i].animationFlags);
		}			

		bw.StartHalfFloatArray();
		for (int i = 0; i < positions.Length; i++)
		{                               // 2 byte
			bw.WriteHalfFloatArray(positions[i].animationTrackRotation);
		}
		
		bw.StartHalfFloatArray();
		for (int i = 0; i < positions.Length; i++)
		{                               // 2 byte
			bw.WriteHalfFloatArray(positions[i].animationBrakingDirection);
		}			
		
		// Flushed before ToArray so bytes still buffered in the writer reach the memory stream.
		bw.Flush();
		
		byte[] uncompressedBytes = ms.ToArray();
		byte[] compressedBytes = Compress(uncompressedBytes);
		if(positions.Length > 0)
		{
			LogRecodingStats(uncompressedBytes.Length, compressedBytes.Length, positions[positions.Length-1].time);
		}
		return compressedBytes;
	}
	
	public static GhostRecordedPosition[] Deserialize(byte[] compressedBytes)
	{
		byte[] bytes = Decompress(compressedBytes);
		// Null means decompression failed; buffers shorter than MIN_UNCOMPRESSED_SIZE are rejected
		// before any read.
		if (bytes == null || bytes.Length < MIN_UNCOMPRESSED_SIZE)
		{
			return new GhostRecordedPosition[0];
		}

		OptimizedBinaryReader reader = new OptimizedBinaryReader(new MemoryStream(bytes));		
		int version = reader.ReadInt32();
		// Negative or newer versions give an empty path.
		if (version < 0 || version > VERSION)
		{
			return new GhostRecordedPosition[0];
		}
		try
		{
			int length = reader.ReadInt32();
			// Bounds the count by the bytes left after MIN_UNCOMPRESSED_SIZE before allocating.
			// For example, a 1000-byte buffer allows at most 992 samples.
			if (length < 0 || length > bytes.Length - MIN_UNCOMPRESSED_SIZE)
			{
				return new GhostRecordedPosition[0];
			}
			GhostRecordedPosition[] result = new GhostRecordedPosition[length];
			reader.StartInt32Array();
			for (int i = 0; i < length; i++)
			{
				result[i].chunkNumber = reader.ReadInt32Array();
			}		
			reader.StartFloatArray();
			for (int i = 0; i < length; i++)
			{
				result[i].time = reader.ReadFloatArray();
			}
			reader.StartHalfFloatArray();
			for (int i = 0; i < length; i++)
			{
				result[i].trackDistanceNormalized = reader.ReadHalfFloatArray();
			}
			reader.StartHalfFloatArray();
			for (int i = 0; i < length; i++)
			{
				result[i].trackPositionOffset.x = reader.ReadHalfFloatArray();
			}
			reader.StartHalfFloatArray();
			for (int i = 0; i < length; i++)
			{
				result[i].trackPositionOffset.y = reader.ReadHalfFloatArray();
			}
			reader.StartHalfFloatArray();
			for (int i = 0; i < length; i++)
			{
				result[i].trackPositionOffset.z = reader.ReadHalfFloatArray();
			}
			reader.StartHalfFloatArray();
			for (int i = 0; i < length; i++)
			{
				result[i].localRotation.x = reader.ReadHalfFloatArray();
			}
			reader.StartHalfFloatArray();
			for (int i = 0; i < length; i++)
			{
				result[i].localRotation.y = reader.ReadHalfFloatArray();
			}
			reader.StartHalfFloatArray();
			for (int i = 0; i < length; i++)
			{
				result[i].localRotation.z = reader.ReadHalfFloatArray();
			}
			reader.StartHalfFloatArray();
			for (int i = 0; i < length; i++)
			{
				result[i].localRotation.w = reader.ReadHalfFloatArray();
			}
			reader.StartInt32Array();
			for (int i = 0; i < length; i++)
			{
				result[i].animationFlags = (GhostRecorderAnimationFlags) reader.ReadInt32Array();
			}
			reader.StartHalfFloatArray();
			for (int i = 0; i < length; i++)
			{
				result[i].animationTrackRotation = reader.ReadHalfFloatArray();
			}
			reader.StartHalfFloatArray();
			for (int i = 0; i < length; i++)
			{
				result[i].animationBrakingDirection = reader.ReadHalfFloatArray();
			}
			
			if(result.Length > 0)
			{
				LogRecodingStats(bytes.Length, compressedBytes.Length, result[result.Length-1].time);	
			}
		
			return result;
		}
		catch (Exception e)
		{
			// Truncated or corrupt columns surface as read exceptions, which are logged here and
			// give an empty path.
			Debug.LogError(e);
			return new GhostRecordedPosition[0];
		}
	}
	
	private static byte[] Compress(byte[] bytes)
	{
		MemoryStream outStream = new MemoryStream();
		// The using block must end before ToArray so the gzip stream finishes its output.
		// MemoryStream.ToArray still returns the data after the stream is closed.
		using (GZipOutputStream zipStream = new GZipOutputStream(outStream))
		{
			zipStream.Write(bytes, 0, bytes.Length);			
		}
		return outStream.ToArray();	
	}

	private static byte[] Decompress(byte[] bytes)
	{
		int BUFFER_SIZE = 2048;
		byte[] buffer = new byte[BUFFER_SIZE];
		int bytesRead = 0;
		List<byte> decompressedBytes = new List<byte>(BUFFER_SIZE);
		using (GZipInputStream zipStream = new GZipInputStream(new MemoryStream(bytes)))
		{
			try
			{
				do
				{
					// Reads 2048-byte chunks until Read returns 0, copying each chunk into the
					// growing list.
					bytesRead = zipStream.Read(buffer, 0, BUFFER_SIZE);
					for (int i = 0; i < bytesRead; i++)
					{
						decompressedBytes.Add(buffer[i]);
					}
				}
				while (bytesRead > 0);
			}
			catch (Exception e)
			{
				// Decompression errors are logged and signalled with null, which Deserialize turns
				// into an empty path.
				Debug.LogError(e);
				return null;
			}
		}
		return decompressedBytes.ToArray();
	}	
		
	private static void LogRecodingStats(int uncompressedSize, int compressedSize, float duration)
	{
		// Skips logging when the percentage or rate would divide by zero.
		if( duration == 0.0f || uncompressedSize == 0 )
		{
			return;
		}
		
		// The percentage uses integer division. For example, 300 compressed of 1200 bytes over 10
		// s logs 25% and 30 bytes per second.
		Debug.Log(
			string.Format(
				"Original Size: {0} Compressed size: {1} ({2}%) , Duration {3}s, {4} bytes per second", 
				uncompressedSize, 
				compressedSize, 
				compressedSize*100/uncompressedSize,
				(int)duration, 
				(int) (compressedSize/duration) ));

	}		

}
