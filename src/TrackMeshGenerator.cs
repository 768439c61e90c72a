/*
 * Maps serialized track-floor type ids to generator instances and defines the base floor
 * generator. Its per-chunk entry point works like the sidewall one: on a change of generator
 * instance from the last chunk, it calls the old one's end hook, then the new one's start hook,
 * then the builder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unlike the sidewall factories, GetGenerator here is an instance method, reached through the
/// shared Instance.
/// </summary>
public class TrackMeshGeneratorFactory :  IDataSerializableFactory {
		public TrackMeshGeneratorFactory() {
		}
		
		private static TrackMeshGeneratorFactory factory = new TrackMeshGeneratorFactory ();

		public static TrackMeshGeneratorFactory Instance {
				get { return factory; }
		}
		
		/// <summary>
		/// Any unlisted type, including None, yields a base generator that emits nothing.
		/// </summary>
		public TrackMeshGenerator GetGenerator(TrackMeshGeneratorType type) {
				switch (type) {
				case TrackMeshGeneratorType.Default:
						return new TrackMeshGeneratorDefault();
				case TrackMeshGeneratorType.Empty:
						return new TrackMeshGeneratorEmpty();
				case TrackMeshGeneratorType.Water:
						return new TrackMeshGeneratorWater();
				default:
						return new TrackMeshGenerator(TrackMeshGeneratorType.None);
				}
		}
		
		public int GetSerializableType(IDataSerializable data) {
				// The direct cast throws if data is not a TrackMeshGenerator.
				return (int)(((TrackMeshGenerator)data).type);
		}
		
		public IDataSerializable GetInstance(int type) {
				return GetGenerator ((TrackMeshGeneratorType)type);
		}
		
		public Dictionary<int, string> GetTypes() {
				Dictionary<int, string> ret = new Dictionary<int, string> ();
				ret.Add ((int)TrackMeshGeneratorType.Default, "Default");
				ret.Add ((int)TrackMeshGeneratorType.Water, "Water");
				ret.Add ((int)TrackMeshGeneratorType.Empty, "Empty");
				return ret;
		}
}

[System.Serializable]
public class TrackMeshGenerator : IDataSerializable {
		public TrackMeshGeneratorType type;
		public float probability = 1;
		
		/// <summary>
		/// Defaults to true for every floor generator.
		/// </summary>
		public bool hasFloor = true;
		
		public TrackMeshGenerator (TrackMeshGeneratorType type) {
				this.type = type;
		}
		
		public void GenerateMesh (MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk, TrackChunk lastChunk) {
				TrackMeshGenerator lastTrackMeshGenerator = null;
				if( lastChunk != null )
					lastTrackMeshGenerator = lastChunk.trackMeshGenerator;
				var curTrackMeshGenerator = this;
				// This is a reference comparison, so a new instance of the same type still
				// triggers both hooks.
				if( lastTrackMeshGenerator != curTrackMeshGenerator ) {
						if( lastTrackMeshGenerator != null )
							lastTrackMeshGenerator.OnEndGeneratorType(curTrackMeshGenerator, builder, trackPoints, trackMaterial, chunk);
						curTrackMeshGenerator.OnStartGeneratorType(lastTrackMeshGenerator, builder, trackPoints, trackMaterial, chunk);
				}

				GenerateMesh(builder, trackPoints, trackMaterial, chunk);
		}

		protected virtual void OnStartGeneratorType (TrackMeshGenerator lastTrackMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
		}

		protected virtual void OnEndGeneratorType (TrackMeshGenerator newTrackMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
		}

		protected virtual void GenerateMesh (MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
		}
		
		/// <summary>
		/// Not virtual, so only probability is written through this method.
		/// </summary>
		public void Serialize(DataSerializer dataSerializer) {
				dataSerializer.Serialize ("probability", ref probability);
		}
}
