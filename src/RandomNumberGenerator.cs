using System; 

using UnityEngine;

/// <summary>
/// My implementation of the "Minimal Standard" generator
/// </summary>
public class RandomGenerator
{
	/// <summary>
	/// With A = 16807 and M = 2^31 - 1, each step is seed = 16807 * seed mod M. Every product fits
	/// in a ulong, so nothing overflows.
	/// </summary>
	const ulong A = 16807L;
	const ulong M = 2147483647L;
	
	ulong originalSeed;
	ulong seed;
	
	public RandomGenerator ()
	{
	}
	
	/// <summary>
	/// A seed of 0, or a multiple of M, makes every later value 0. A negative int cast to ulong
	/// becomes a huge value, and the first step reduces it modulo M.
	/// </summary>
	public void Init( int seed ) {
		this.originalSeed = (ulong)seed;
		Reset();
	}
		
	ulong NextRandom() {
		// The output stays in [0, M - 1], so the cast to int in valueInt is never negative.
		seed = ( A * seed ) % M;
		return seed;
	}
	
	public void Reset() {
		seed = originalSeed;
	}
	
	/// <summary>
	///	Returns the next random int value, usable as a seed
	/// </summary>
	public int randomSeed {
		get { return valueInt;  }
	}
	
	/// <summary>
	///	Returns the random generator int value
	/// </summary>
	public int valueInt {
		get { return (int)NextRandom();  }
	}
	

	/// <summary>
	///	Returns the random generator float value 
	/// </summary>
	public float value {
		// The result is in [0, 1). For example, a state of 1073741823 gives about 0.5.
		get { return (float)((double)NextRandom() / (double)M);  }
	}
	
	/// <summary>
	///	Returns the random generator float value in a range
	/// </summary>
	public float Range( float min, float max ) { 
		return min + this.value * ( max - min );
	}
	
	/// <summary>
	///	Returns the random generator int value in a range
	/// </summary>
	public int Range( int min, int max ) { 
		// The float product is truncated, so max is excluded. Range(0, 10) yields 0 to 9.
		return min + (int)( (float)this.value * (float)( max - min ) );
	}
}

/// <summary>
///	Returns always the same random numbers
///	affected by seed
///	compatible with multithreading
/// </summary>
public class RandomTable
{
	
	/// <summary>
	/// These are process-wide statics. Concurrent callers share id, so the sequence interleaves
	/// between them.
	/// </summary>
	static float[] randoms;
	static int count = 0;
	static int id = 0;
	static int seed;
	static readonly object valueLock = new object();

	static int RandomCount = 10000;

	// this can't be done with static constructors because rest of unity objects are not ready yet
	static public void Initialize() { 
		count = RandomCount;
		Seed = UnityEngine.Random.seed; 
		id = 0;
	}
	
	/// <summary>
	///	Returns the RandomTabe elements count
	/// </summary>
	static public int Count {
		get { 
			return count;  
		}
	}
	
	/// <summary>
	///	Returns the RandomTabe seed value
	/// </summary>
	static public int Seed {
		get { 
			return seed;  
		}
		// Setting the seed also reseeds UnityEngine.Random, which changes the global Unity
		// sequence. It then refills all 10000 entries and rewinds to the start.
		set { 
			seed = value; 
			UnityEngine.Random.seed = seed;
			count = RandomCount;
			randoms = new float[ count ];
			for( int i = 0; i < count; ++i ) {
				randoms[ i ] = UnityEngine.Random.value;
			}
			id = 0;
		}
	}

	/// <summary>
	///	Returns the RandomTabe id value.
	///	The RandomTable is a precalculated array of values, this allows you to set the position on the array
	/// </summary>
	static public int Id {
		get { 
			return id;  
		}
		// The value is not range-checked. Anything outside 0 to count - 1 makes the next read
		// throw.
		set { 
			id = value;
		}
	}
	
	/// <summary>
	///	Returns the RandomTabe next element
	/// </summary>
	static public float value {
		get { 
			// If Initialize was never called, the first read seeds the table from the current
			// Unity seed.
			lock( valueLock ) {
				if( randoms == null ) {
					Seed = UnityEngine.Random.seed;
				}
				float rnd = randoms[ id ];
				id++;
				// After 10000 reads the sequence wraps and repeats from the first entry.
				if( id >= count ) {
					id = 0;
				}
					
				return rnd;  
			}
		}
	}

	/// <summary>
	///	Returns the RandomTabe next element in a range
	/// </summary>
	static public float Range( float min, float max ) { 
		return ( value * ( max - min ) ) + min;
	}
	
	/// <summary>
	///	Returns the RandomTabe next element in a range
	/// </summary>
	static public int Range( int min, int max ) { 
		return (int)( ( value * ( max - min ) ) + min );
	}
	
}
