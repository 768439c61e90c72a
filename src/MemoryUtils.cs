using System;

/// <summary>
/// Heap helpers: grow the heap once at start so the game doesn't collect during play, and collect on demand.
/// </summary>
public static class MemoryUtils
{
	public static void Preallocate(int megabytes)
	{
		// Allocating and dropping the blocks leaves the heap that large.
		byte[][] blocks = new byte[megabytes][];
		for (int i = 0; i < megabytes; i++)
		{
			blocks[i] = new byte[1024 * 1024];
		}
		blocks = null;
		DoGC();
	}

	public static void DoGC()
	{
		GC.Collect();
	}
}
