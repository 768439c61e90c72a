/*
 * Builds the geometry beside and over a chunk of track (cave tubes, big caves, slopes and hanging
 * walls) by feeding one cross-section per track point into a MeshBuilder strip, and maps
 * serialized type ids to generator instances. The base class's public GenerateMesh compares the
 * previous chunk's generator with this one. When they differ, it calls the old one's end hook and
 * then the new one's start hook before the per-type strip builder runs. Each subclass keeps static
 * UV state, a bouncing texture coordinate and its direction, so texturing continues across chunks.
 * The start hook resets that state on a type change, and the strip builder saves it when it
 * finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Builds a large cave profile from five vertices per cross-section: two bottoms, two raised sides
/// and a peak. It samples the track sparsely rather than at every point.
/// </summary>
[System.Serializable]
public class ExtraSidewallMeshGeneratorBigCave : ExtraSidewallMeshGenerator {
		/// <summary>
		/// Only every fourth track point becomes a cross-section. The loop in GenerateMesh also
		/// always adds the final point.
		/// </summary>
		private const int MESH_GENERATION_STEP = 4;

		[DataSerializable]
		public float width = 200;

		/// <summary>
		/// Lifts the two side vertices above the track position. heightAboveFloor then raises the
		/// peak above them, and together with heightBelowFloor it sets how far the bottom vertices
		/// drop below the sides.
		/// </summary>
		[DataSerializable]
		public float heightAboveFloorMiddle = 30;
		[DataSerializable]
		public float heightAboveFloor = 100;
		[DataSerializable]
		public float heightBelowFloor = 300;
		
		public ExtraSidewallMeshGeneratorBigCave () : base (ExtraSidewallMeshGeneratorType.BigCave) {
		}
		
		public override void Serialize(DataSerializer dataSerializer) {
				base.Serialize(dataSerializer);

				dataSerializer.Serialize ("width", ref width);
				dataSerializer.Serialize ("heightAboveFloor", ref heightAboveFloor);
				dataSerializer.Serialize ("heightAboveFloorMiddle", ref heightAboveFloorMiddle);
				dataSerializer.Serialize ("heightBelowFloor", ref heightBelowFloor);
		}

		/// <summary>
		/// These statics are shared by every BigCave instance. They carry the texture coordinate
		/// and its step direction from one chunk to the next.
		/// </summary>
		static float lastUVsign = 1.0f;
		static float lastUVoffset = 0;
		/// <summary>
		/// Restarts texturing at 0, stepping upward, when there is no previous generator or it is
		/// of another type. Consecutive BigCave chunks keep the saved state, so the texture runs on
		/// without a seam.
		/// </summary>
		protected override void OnStartGeneratorType (ExtraSidewallMeshGenerator lastSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
				if( lastSidewallMeshGenerator == null || lastSidewallMeshGenerator.type != this.type ) {
						lastUVoffset = 0;
						lastUVsign = 1;
				}
		}
		
		protected override void OnEndGeneratorType (ExtraSidewallMeshGenerator newSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
		}

		/// <summary>
		/// Opens a strip at the first track point and then appends a cross-section every fourth
		/// point. Each cross-section gets a texture row that bounces back and forth between the top
		/// and bottom of the atlas rect.
		/// </summary>
		protected override void GenerateMesh (MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
				int count = trackPoints.Length;

				TrackPoint trackPoint = trackPoints [0];
				Color32 color = trackPoint.sidewallColor;

				// The tangent is flattened to the horizontal plane before normalizing, so the
				// cave's width stays level even where the track climbs or banks.
				Vector3 direction = trackPoint.tangent;
				direction.y = 0.0f;
				direction.Normalize ();
				
				// For example, with width 200, heightAboveFloorMiddle 30 and heightAboveFloor 100,
				// the sides sit 200 either way at +30, the peak at +130 and the bottoms at 30 −
				// (100 + 300) = −370 relative to the track position.
				Vector3 left = trackPoint.position + direction*width + Vector3.up * heightAboveFloorMiddle;
				Vector3 right = trackPoint.position - direction*width + Vector3.up * heightAboveFloorMiddle;
				Vector3 middle = left + (right - left) * 0.5f + Vector3.up * heightAboveFloor;
				Vector3 leftBottom = left - Vector3.up * (heightAboveFloor + heightBelowFloor);
				Vector3 rightBottom = right - Vector3.up * (heightAboveFloor + heightBelowFloor);
				
				// Turns the rect's pixel bounds into 0..1 texture coordinates over 1024 pixels.
				// xMax and yMax are reduced by one so they land on the last pixel inside the rect.
				// The rows are mirrored as 1 − y/1024.
				float leftWallU = trackMaterial.BigCaveTextureRect.x/1024f;
				float rightWallU = (trackMaterial.BigCaveTextureRect.xMax-1)/1024f;
				float topV = 1.0f - trackMaterial.BigCaveTextureRect.y/1024f;
				float bottomV = 1.0f - (trackMaterial.BigCaveTextureRect.yMax-1)/1024f;
				
				// The step is 1/count2, so one sweep from top to bottom of the rect takes count2
				// cross-sections. It keeps the sign saved from the previous chunk.
				int count2 = Mathf.CeilToInt(trackMaterial.BigCaveTextureLen/32);
				float uoffset = 1.0f/((float)count2) * lastUVsign;
				float u = lastUVoffset;
				
				float v = Mathf.Lerp(topV, bottomV, u);
				// Marks where the wall part of the texture ends on each side. For example, with U
				// running 0..0.5 and BigCaveTextureWall 0.25, leftMiddleU is about 0.125,
				// rightMiddleU about 0.375 and middleU about 0.25.
				float leftMiddleU = Mathf.Lerp(leftWallU, rightWallU, trackMaterial.BigCaveTextureWall);
				float rightMiddleU = Mathf.Lerp(leftWallU, rightWallU, 1.0f - trackMaterial.BigCaveTextureWall);
				float middleU = Mathf.Lerp (leftMiddleU, rightMiddleU, 0.5f);
				
				// All five share one row v. Passed in the order shown, the vertices from
				// leftBottom to rightBottom receive U = rightWallU, rightMiddleU, middleU,
				// leftMiddleU and leftWallU.
				Vector2 uvLeftBottom = new Vector2 (leftWallU, v);
				Vector2 uvLeft = new Vector2 (rightWallU, v);
				Vector2 uvMiddle = new Vector2 (middleU, v);
				Vector2 uvRight = new Vector2 (leftMiddleU, v);
				Vector2 uvRightBottom = new Vector2 (rightMiddleU, v);

				builder.StartSharedQuads4(leftBottom, left, middle, right, rightBottom, color, color, color, color, color,
				                           uvLeft, uvRightBottom, uvMiddle, uvRight, uvLeftBottom);
				
				// For example, with count = 10 the indices are 4 and 8. Then 12 is out of range,
				// but 9 % 4 ≠ 0, so the index is clamped to 9, marked last, emitted, and the loop
				// breaks. With count = 9, 8 % 4 = 0 ends the loop after index 8. With count = 1,
				// no extra section is added.
				for (int index = MESH_GENERATION_STEP; index < count || (count - 1) % MESH_GENERATION_STEP != 0; index += MESH_GENERATION_STEP) {
						bool isLast = false;
						if (index >= count) {
								index = count - 1;
								isLast = true;
						}
						
						trackPoint = trackPoints[index];
						color = trackPoint.sidewallColor;

						// Bounces between 0 and 1. For example, with a step of 0.25: 0, 0.25, 0.5,
						// 0.75, then 1.0 (clamped, step flipped), 0.75, …, 0.0 (clamped, flipped
						// again). The 0.01 margins absorb float drift.
						u += uoffset;
						if (u >= 0.99f) {
							u = 1.0f;
							uoffset = -uoffset;
						} else if (u <= 0.01f) {
							u = 0.0f;
							uoffset = -uoffset;
						}
						
						v = Mathf.Lerp(topV, bottomV, u);
						uvLeftBottom = new Vector2(leftWallU,v);
						uvLeft = new Vector2(rightWallU,v);
						uvMiddle = new Vector2(middleU,v);
						uvRight = new Vector2(leftMiddleU,v);
						uvRightBottom = new Vector2(rightMiddleU,v);

						direction = trackPoint.tangent;
						direction.y = 0.0f;
						direction.Normalize ();

						left = trackPoint.position + direction*width + Vector3.up * heightAboveFloorMiddle;
						right = trackPoint.position - direction*width + Vector3.up * heightAboveFloorMiddle;
						middle = left + (right - left) * 0.5f + Vector3.up * heightAboveFloor;
						leftBottom = left - Vector3.up * (heightAboveFloor + heightBelowFloor);
						rightBottom = right - Vector3.up * (heightAboveFloor + heightBelowFloor);
						
						builder.AddSharedQuads4(leftBottom, left, middle, right, rightBottom, color, color, color, color, color,
						                         uvLeft, uvRightBottom, uvMiddle, uvRight, uvLeftBottom);
						if (isLast)
								break;
				}

				// Saves the position and direction so the next BigCave chunk continues the bounce
				// exactly where this one stopped.
				lastUVoffset = u;
				lastUVsign = Mathf.Sign (uoffset);
		}
}

/// <summary>
/// Creates extra-sidewall generators from their serialized integer type. A single shared instance
/// is exposed through Instance.
/// </summary>
public class ExtraSidewallMeshGeneratorFactory :  IDataSerializableFactory {
		public ExtraSidewallMeshGeneratorFactory() {
		}
		
		private static ExtraSidewallMeshGeneratorFactory factory = new ExtraSidewallMeshGeneratorFactory ();

		public static ExtraSidewallMeshGeneratorFactory Instance {
				get { return factory; }
		}
		
		/// <summary>
		/// Any unlisted type, including None, yields a base generator.
		/// </summary>
		public static ExtraSidewallMeshGenerator GetGenerator(ExtraSidewallMeshGeneratorType type) {
				switch (type) {
				case ExtraSidewallMeshGeneratorType.BigCave:
						return new ExtraSidewallMeshGeneratorBigCave();

				default:
						return new ExtraSidewallMeshGenerator(ExtraSidewallMeshGeneratorType.None);
				}
		}
		
		public int GetSerializableType(IDataSerializable data) {
				// The as-cast gives null for data that is not an ExtraSidewallMeshGenerator, and
				// reading type then throws.
				return (int)((data as ExtraSidewallMeshGenerator).type);
		}
		
		public IDataSerializable GetInstance(int type) {
				return ExtraSidewallMeshGeneratorFactory.GetGenerator ((ExtraSidewallMeshGeneratorType)type);
		}
		
		/// <summary>
		/// Lists the id-to-name pairs this factory can build, including None.
		/// </summary>
		public Dictionary<int, string> GetTypes() {
				Dictionary<int, string> ret = new Dictionary<int, string> ();
				ret.Add ((int)ExtraSidewallMeshGeneratorType.None, "None");
				ret.Add ((int)ExtraSidewallMeshGeneratorType.BigCave, "BigCave");
				return ret;
		}
}

/// <summary>
/// Creates sidewall generators from their serialized integer type. A single shared instance is
/// exposed through Instance.
/// </summary>
public class SidewallMeshGeneratorFactory :  IDataSerializableFactory {
		public SidewallMeshGeneratorFactory() {
		}
		
		private static SidewallMeshGeneratorFactory factory = new SidewallMeshGeneratorFactory ();

		public static SidewallMeshGeneratorFactory Instance {
				get { return factory; }
		}
		
		/// <summary>
		/// Any unlisted type, including None, yields a base generator whose mesh hooks add nothing.
		/// </summary>
		public static SidewallMeshGenerator GetGenerator(SidewallMeshGeneratorType type) {
				switch (type) {
				case SidewallMeshGeneratorType.Cave:
						return new SidewallMeshGeneratorCave();
				case SidewallMeshGeneratorType.Wall:
						return new SidewallMeshGeneratorWall();
				case SidewallMeshGeneratorType.Empty:
						return new SidewallMeshGeneratorEmpty();
				case SidewallMeshGeneratorType.Hill:
						return new SidewallMeshGeneratorHill();
				default:
						return new SidewallMeshGenerator(SidewallMeshGeneratorType.None);
				}
		}
		
		public int GetSerializableType(IDataSerializable data) {
				// The as-cast gives null for data that is not a SidewallMeshGenerator, and reading
				// type then throws.
				return (int)((data as SidewallMeshGenerator).type);
		}
		
		public IDataSerializable GetInstance(int type) {
				return SidewallMeshGeneratorFactory.GetGenerator ((SidewallMeshGeneratorType)type);
		}
		
		/// <summary>
		/// Lists the four concrete types. None is not offered here, unlike in the extra factory.
		/// </summary>
		public Dictionary<int, string> GetTypes() {
				Dictionary<int, string> ret = new Dictionary<int, string> ();
				ret.Add ((int)SidewallMeshGeneratorType.Cave, "Cave");
				ret.Add ((int)SidewallMeshGeneratorType.Wall, "Wall");
				ret.Add ((int)SidewallMeshGeneratorType.Empty, "Empty");
				ret.Add ((int)SidewallMeshGeneratorType.Hill, "Hill");
				return ret;
		}
}

/// <summary>
/// Base for all sidewall generators. Its virtual hooks are empty, so a plain instance emits no
/// geometry.
/// </summary>
[System.Serializable]
public class SidewallMeshGenerator : IDataSerializable {
		public SidewallMeshGeneratorType type;
		[DataSerializable]
		public float probability = 1;
		
		/// <summary>
		/// Tells what the generated shape encloses. The Cave constructor sets all three flags, and
		/// the Hill constructor sets both wall flags.
		/// </summary>
		public bool hasLeftWall = false;
		public bool hasRightWall = false;
		public bool hasCeiling = false;
		
		public SidewallMeshGenerator (SidewallMeshGeneratorType type) {
				this.type = type;
		}
		
		/// <summary>
		/// Runs the transition hooks and then the per-type builder for one chunk, given the chunk
		/// before it (null for the first).
		/// </summary>
		public void GenerateMesh (MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk, TrackChunk lastChunk) {
				SidewallMeshGenerator lastSidewallMeshGenerator = null;
				if( lastChunk != null )
						lastSidewallMeshGenerator = lastChunk.sidewallMeshGenerator;
				var curSidewallMeshGenerator = this;
				// This is a reference comparison. If the same instance built the last chunk,
				// neither hook runs. A different instance of the same type triggers both hooks,
				// which is why the subclasses compare type (and parameters) themselves.
				if( lastSidewallMeshGenerator != curSidewallMeshGenerator ) {
						if( lastSidewallMeshGenerator != null )
								lastSidewallMeshGenerator.OnEndGeneratorType(curSidewallMeshGenerator, builder, trackPoints, trackMaterial, chunk);
						curSidewallMeshGenerator.OnStartGeneratorType(lastSidewallMeshGenerator, builder, trackPoints, trackMaterial, chunk);
				}

				GenerateMesh(builder, trackPoints, trackMaterial, chunk);
		}

		/// <summary>
		/// Called with null when there is no previous chunk.
		/// </summary>
		protected virtual void OnStartGeneratorType (SidewallMeshGenerator lastSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
		}

		protected virtual void OnEndGeneratorType (SidewallMeshGenerator newSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
		}

		protected virtual void GenerateMesh (MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
		}
		
		public virtual void Serialize(DataSerializer dataSerializer) {
				dataSerializer.Serialize ("probability", ref probability);
		}
}

/// <summary>
/// Builds a closed tunnel at every track point. Each cross-section rises from the right track edge,
/// goes over a peaked roof and comes down to the left edge.
/// </summary>
[System.Serializable]
public class SidewallMeshGeneratorCave : SidewallMeshGenerator {
		[DataSerializable]
		public float roofWidthPercent = 1.0f;
		[DataSerializable]
		public float roofHeight = 5;
		[DataSerializable]
		public float transitionWallSize = 400;
		
		public SidewallMeshGeneratorCave () : base (SidewallMeshGeneratorType.Cave) {
				hasLeftWall = hasRightWall = hasCeiling = true;
		}
		
		public override void Serialize(DataSerializer dataSerializer) {
				base.Serialize(dataSerializer);

				dataSerializer.Serialize ("roofWidthPercent", ref roofWidthPercent);
				dataSerializer.Serialize ("roofHeight", ref roofHeight);
				dataSerializer.Serialize ("transitionWallSize", ref transitionWallSize);
		}

		/// <summary>
		/// Shared by all Cave instances and kept separate from the other subclasses' statics.
		/// </summary>
		static float lastUVsign = 1.0f;
		static float lastUVoffset = 0;
		protected override void OnStartGeneratorType (SidewallMeshGenerator lastSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
				if( lastSidewallMeshGenerator == null || lastSidewallMeshGenerator.type != this.type ) {
						lastUVoffset = 0;
						lastUVsign = 1;
				}

				// A cave entrance decoration is added only when entering from a different
				// generator type, not on the very first chunk.
				if( lastSidewallMeshGenerator != null && lastSidewallMeshGenerator.type != this.type ) {
						ItemReference caveEntrance = new ItemReference();
						caveEntrance.itemId = "caveentrance";
						chunk.AddExtraDecoration(caveEntrance);
				}
		}
		
		protected override void OnEndGeneratorType (SidewallMeshGenerator newSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
		}
		
		
		protected override void GenerateMesh (MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
				int count = trackPoints.Length;

				TrackPoint trackPoint = trackPoints [0];
				Color32 color = trackPoint.sidewallColor;

				// Pulls the roof edges inward by a fraction of the track width. For example, with
				// a track 20 wide and roofWidthPercent 0.8, diff = 20 × 0.2 × 0.5 = 2 on each
				// side. At 1.0 the edges sit straight above the track edges.
				float diff = (trackPoint.right-trackPoint.left).magnitude * (1.0f-roofWidthPercent) * 0.5f;

				// The roof edges are lifted along the track normal by the point's own height. The
				// midpoint is then raised a further roofHeight to form the peak.
				Vector3 left = trackPoint.left + trackPoint.tangent*diff + trackPoint.normal*trackPoint.height;
				Vector3 right = trackPoint.right - trackPoint.tangent*diff + trackPoint.normal*trackPoint.height;
				Vector3 middle = left + (right - left) * 0.5f + trackPoint.normal*roofHeight;

				float leftWallU = trackMaterial.CaveTextureRect.x/1024f;
				float rightWallU = (trackMaterial.CaveTextureRect.xMax-1)/1024f;
				float topV = 1.0f - trackMaterial.CaveTextureRect.y/1024f;
				float bottomV = 1.0f - (trackMaterial.CaveTextureRect.yMax-1)/1024f;
				
				// The step is 1/count2, so one sweep of the texture rect takes count2 track
				// points.
				int count2 = Mathf.CeilToInt(trackMaterial.CaveTextureLen/8);
				float uoffset = 1.0f/((float)count2) * lastUVsign;
				float u = lastUVoffset;
				
				float v = Mathf.Lerp(topV, bottomV, u);
				float leftMiddleU = Mathf.Lerp(leftWallU, rightWallU, trackMaterial.CaveTextureWall);
				float rightMiddleU = Mathf.Lerp(leftWallU, rightWallU, 1.0f - trackMaterial.CaveTextureWall);
				float middleU = Mathf.Lerp (leftMiddleU, rightMiddleU, 0.5f);
				
				Vector2 uvLeftBottom = new Vector2(leftWallU,v);
				Vector2 uvLeft = new Vector2(rightWallU,v);
				Vector2 uvMiddle = new Vector2(middleU,v);
				Vector2 uvRight = new Vector2(leftMiddleU,v);
				Vector2 uvRightBottom = new Vector2(rightMiddleU,v);

				// Vertex order is the right track edge, right roof edge, peak, left roof edge and
				// left track edge. The UV U values go rightWallU, rightMiddleU, middleU,
				// leftMiddleU and leftWallU in that same order.
				builder.StartSharedQuads4(trackPoint.right, right, middle, left, trackPoint.left, color, color, color, color, color,
				                           uvLeft, uvRightBottom, uvMiddle, uvRight, uvLeftBottom);
				
				// Unlike BigCave, every track point becomes a cross-section.
				for (int index = 1; index < count; ++index) {
						trackPoint = trackPoints[index];
						color = trackPoint.sidewallColor;

						u += uoffset;
						if (u >= 0.99f) {
								u = 1.0f;
								uoffset = -uoffset;
						} else if (u <= 0.01f) {
								u = 0.0f;
								uoffset = -uoffset;
						}
						
						v = Mathf.Lerp(topV, bottomV, u);
						uvLeftBottom = new Vector2(leftWallU,v);
						uvLeft = new Vector2(rightWallU,v);
						uvMiddle = new Vector2(middleU,v);
						uvRight = new Vector2(leftMiddleU,v);
						uvRightBottom = new Vector2(rightMiddleU,v);
						
						diff = (trackPoint.right-trackPoint.left).magnitude * (1.0f-roofWidthPercent) * 0.5f;
						
						left = trackPoint.left + trackPoint.tangent*diff + trackPoint.normal*trackPoint.height;
						right = trackPoint.right - trackPoint.tangent*diff + trackPoint.normal*trackPoint.height;
						middle = left + (right - left) * 0.5f + trackPoint.normal*roofHeight;
						
						builder.AddSharedQuads4(trackPoint.right, right, middle, left, trackPoint.left, color, color, color, color, color,
						                         uvLeft, uvRightBottom, uvMiddle, uvRight, uvLeftBottom);
				}

				// Saved for the next Cave chunk. OnStartGeneratorType resets it when the type
				// changes.
				lastUVoffset = u;
				lastUVsign = Mathf.Sign (uoffset);
		}
}

/// <summary>
/// Builds nothing. Its constructor leaves all enclosure flags false.
/// </summary>
[System.Serializable]
public class SidewallMeshGeneratorEmpty : SidewallMeshGenerator {
		public SidewallMeshGeneratorEmpty () : base (SidewallMeshGeneratorType.Empty) {
		}

		override protected void GenerateMesh (MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
		}
}

/// <summary>
/// Builds a slope rising outward from each track edge. Its length can blend from the previous hill
/// chunk's length to this one's.
/// </summary>
[System.Serializable]
public class SidewallMeshGeneratorHill : SidewallMeshGenerator {
		/// <summary>
		/// The slope length at this chunk's first point. It is not serialized and is set by
		/// OnStartGeneratorType and by GenerateMesh.
		/// </summary>
		private float sidewallLengthFrom;
		[DataSerializable]
		public float sidewallLength = 200;
		[DataSerializable]
		public float sidewallAngle = 15;
		[DataSerializable]
		public float transitionWallHeight = 200;
		
		public SidewallMeshGeneratorHill () : base (SidewallMeshGeneratorType.Hill) {
				hasLeftWall = hasRightWall = true;
		}
		
		public override void Serialize(DataSerializer dataSerializer) {
				base.Serialize(dataSerializer);

				dataSerializer.Serialize ("sidewallLength", ref sidewallLength);
				dataSerializer.Serialize ("sidewallAngle", ref sidewallAngle);
				dataSerializer.Serialize ("transitionWallHeight", ref transitionWallHeight);
		}

		protected override void OnEndGeneratorType (SidewallMeshGenerator newSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
		}

		static float lastUVsign = 1.0f;
		static float lastUVoffset = 0;
		protected override void OnStartGeneratorType (SidewallMeshGenerator lastSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
				if( lastSidewallMeshGenerator == null || lastSidewallMeshGenerator.type != this.type ) {
						lastUVoffset = 0;
						lastUVsign = 1;
				}
				
				// Continuing from another Hill starts at that hill's length, so the slope width
				// does not jump at the chunk boundary. Otherwise the slope starts at this hill's
				// own length.
				if( lastSidewallMeshGenerator != null && lastSidewallMeshGenerator.type == this.type )
						sidewallLengthFrom = ((SidewallMeshGeneratorHill)lastSidewallMeshGenerator).sidewallLength;
				else
						sidewallLengthFrom = sidewallLength;
		}
		
		protected override void GenerateMesh (MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
				int count = trackPoints.Length;
				
				TrackPoint trackPoint = trackPoints [0];
				Color32 color = trackPoint.sidewallColor;
				
				float leftWallU = trackMaterial.HillTextureRect.x/1024f;
				float rightWallU = (trackMaterial.HillTextureRect.xMax-1)/1024f;
				float topV = 1.0f - trackMaterial.HillTextureRect.y/1024f;
				float bottomV = 1.0f - (trackMaterial.HillTextureRect.yMax-1)/1024f;
				
				int count2 = Mathf.CeilToInt(trackMaterial.HillTextureLen/8);
				float uoffset = 1.0f/((float)count2) * lastUVsign;
				float u = lastUVoffset;
				
				float v = Mathf.Lerp(topV, bottomV, u);
				
				// Both inner-edge UVs use leftWallU and both outer-edge UVs use rightWallU. Each
				// slope therefore spans the rect's full width, from the track edge out to the top.
				Vector2 uvLeftBottom = new Vector2(leftWallU,v);
				Vector2 uvLeft = new Vector2(leftWallU,v);
				Vector2 uvRight = new Vector2(rightWallU,v);
				Vector2 uvRightBottom = new Vector2(rightWallU,v);

				// For example, with sidewallAngle 15 and a length of 200, each outer edge moves
				// about 193.2 outward along the tangent and 51.8 up along the normal.
				float cos = Mathf.Cos(Mathf.Deg2Rad * sidewallAngle);
				float sin = Mathf.Sin (Mathf.Deg2Rad * sidewallAngle);

				float sideWallLength = sidewallLengthFrom;
				// Spreads the length change evenly over the points. For example, going from 100 to
				// 200 over 5 points adds 25 per point: 100, 125, 150, 175, 200. A single-point
				// chunk makes the divisor zero.
				float sideWallLengthOffset = (sidewallLength - sidewallLengthFrom)/(count - 1);

				float x = sideWallLength * cos;
				float y = sideWallLength * sin;

				Vector3 topLeft = trackPoint.left - trackPoint.tangent*x + trackPoint.normal*y;
				Vector3 topRight = trackPoint.right + trackPoint.tangent*x + trackPoint.normal*y;

				// The outer top vertices get the rightWallU UVs and the track edges get the
				// leftWallU UVs, in the order the builder expects.
				builder.StartSidewallHill(topLeft, trackPoint.left, trackPoint.right, topRight, color, color, color, color,
				                           uvRight, uvLeftBottom, uvLeft, uvRightBottom);
				
				for (int index = 1; index < count; ++index) {
						trackPoint = trackPoints[index];
						color = trackPoint.sidewallColor;
						
						u += uoffset;
						if (u >= 0.99f) {
								u = 1.0f;
								uoffset = -uoffset;
						} else if (u <= 0.01f) {
								u = 0.0f;
								uoffset = -uoffset;
						}
						
						v = Mathf.Lerp(topV, bottomV, u);
						uvLeftBottom = new Vector2(leftWallU,v);
						uvLeft = new Vector2(leftWallU,v);
						uvRight = new Vector2(rightWallU,v);
						uvRightBottom = new Vector2(rightWallU,v);
						
						sideWallLength += sideWallLengthOffset;
						x = sideWallLength * cos;
						y = sideWallLength * sin;
						
						topLeft = trackPoint.left - trackPoint.tangent*x + trackPoint.normal*y;
						topRight = trackPoint.right + trackPoint.tangent*x + trackPoint.normal*y;

						builder.AddSidewallHill(topLeft, trackPoint.left, trackPoint.right, topRight, color, color, color, color,
						                         uvRight, uvLeftBottom, uvLeft, uvRightBottom);
				}

				// When the same instance builds the next chunk, the wrapper skips
				// OnStartGeneratorType. This reset keeps the slope length constant from then on
				// instead of repeating the blend.
				sidewallLengthFrom = sidewallLength;

				lastUVoffset = u;
				lastUVsign = Mathf.Sign (uoffset);
		}
}

/// <summary>
/// Hangs a vertical wall below the track edges along the chunk. It also closes the wall's open ends
/// with caps whenever the wall type or height changes.
/// </summary>
[System.Serializable]
public class SidewallMeshGeneratorWall : SidewallMeshGenerator {
		[DataSerializable]
		public float sideWallHeight = 200;
		
		public SidewallMeshGeneratorWall () : base (SidewallMeshGeneratorType.Wall) {
		}

		public override void Serialize(DataSerializer dataSerializer) {
				base.Serialize(dataSerializer);

				dataSerializer.Serialize ("sideWallHeight", ref sideWallHeight);
		}

		/// <summary>
		/// Builds the closing cap at the first point of the next chunk when the next generator is
		/// not a wall of the same height. The cap's winding is the reverse of the start cap in
		/// OnStartGeneratorType, so it faces the opposite way.
		/// </summary>
		protected override void OnEndGeneratorType (SidewallMeshGenerator newSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
				// The short-circuit makes the cast to SidewallMeshGeneratorWall run only when the
				// types match.
				if( newSidewallMeshGenerator.type != this.type || ((SidewallMeshGeneratorWall)newSidewallMeshGenerator).sideWallHeight != this.sideWallHeight ) {
						
						TrackPoint trackPoint = trackPoints [0];
						Color32 color = trackPoint.sidewallColor;
						
						float leftWallU = trackMaterial.WallTextureRect.x/1024f;
						float rightWallU = (trackMaterial.WallTextureRect.xMax-1)/1024f;
						float topV = 1.0f - trackMaterial.WallTextureRect.y/1024f;
						float bottomV = 1.0f - (trackMaterial.WallTextureRect.yMax-1)/1024f;

						// A wall shorter than the texture's minimum height uses only the top part
						// of the rect, so the texture is not squashed. For example, with height
						// 100 and minimum 200, bottomV moves halfway toward topV.
						if( sideWallHeight < trackMaterial.WallTextureMinHeight ) {
								bottomV = topV + (bottomV-topV)*(sideWallHeight / trackMaterial.WallTextureMinHeight);
						}

						// Uses the static coordinate where the last wall chunk stopped, so the cap
						// lines up with the wall's final texture column.
						float u = lastUVoffset;
						float v = Mathf.Lerp(leftWallU, rightWallU, u);
						
						// All four corners share the same U. Every Lerp between them below
						// therefore returns that same column, and only the top and bottom rows
						// differ.
						Vector2 uvLeftTop = new Vector2(v,topV);
						Vector2 uvRightTop = new Vector2(v,topV);
						Vector2 uvLeftBottom = new Vector2(v,bottomV);
						Vector2 uvRightBottom = new Vector2(v,bottomV);

						// Three quads, each dropped sideWallHeight along the negative normal: left
						// edge to leftSegment, rightSegment to the right edge, and the span
						// between the segments.
						builder.AddQuadNCT(trackPoint.left,
								trackPoint.leftSegment,
								trackPoint.leftSegment + trackPoint.normal * -sideWallHeight,
								trackPoint.left   + trackPoint.normal * -sideWallHeight,
								color, color, color, color,
								uvLeftTop, Vector2.Lerp(uvLeftTop, uvRightTop, (trackPoint.left - trackPoint.leftSegment).magnitude / trackPoint.width),
								Vector2.Lerp(uvLeftBottom, uvRightBottom, (trackPoint.left - trackPoint.leftSegment).magnitude / trackPoint.width), uvLeftBottom, MeshBuilder.TriangleOrder.Counterclockwise);

						builder.AddQuadNCT(trackPoint.rightSegment, trackPoint.right,
								trackPoint.right  + trackPoint.normal * -sideWallHeight,
								trackPoint.rightSegment   + trackPoint.normal * -sideWallHeight, color, color, color, color,
								Vector2.Lerp(uvLeftTop, uvRightTop, 1.0f - ((trackPoint.right - trackPoint.rightSegment).magnitude / trackPoint.width)), uvRightTop,
								uvRightBottom,
								Vector2.Lerp(uvLeftBottom, uvRightBottom, 1.0f - ((trackPoint.right - trackPoint.rightSegment).magnitude / trackPoint.width)), MeshBuilder.TriangleOrder.Counterclockwise);

						builder.AddQuadNCT(trackPoint.leftSegment,
								trackPoint.rightSegment,
								trackPoint.rightSegment + trackPoint.normal * -sideWallHeight,
								trackPoint.leftSegment  + trackPoint.normal * -sideWallHeight, color, color, color, color,
								Vector2.Lerp(uvLeftTop, uvRightTop, (trackPoint.left    - trackPoint.leftSegment).magnitude / trackPoint.width),
								Vector2.Lerp(uvLeftTop, uvRightTop, 1.0f - ((trackPoint.right - trackPoint.rightSegment).magnitude / trackPoint.width)),
								Vector2.Lerp(uvLeftBottom, uvRightBottom, 1.0f - ((trackPoint.right - trackPoint.rightSegment).magnitude / trackPoint.width)),
								Vector2.Lerp(uvLeftBottom, uvRightBottom, (trackPoint.left    - trackPoint.leftSegment).magnitude / trackPoint.width), MeshBuilder.TriangleOrder.Counterclockwise);
				}
		}
		
		/// <summary>
		/// Shared by all Wall instances and kept separate from the other subclasses' statics.
		/// </summary>
		static float lastUVsign = 1.0f;
		static float lastUVoffset = 0.0f;
		protected override void OnStartGeneratorType (SidewallMeshGenerator lastSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
				if( lastSidewallMeshGenerator == null || lastSidewallMeshGenerator.type != this.type ) {
						lastUVoffset = 0;
						lastUVsign = 1;
				}

				// A start cap is built at this chunk's first point only when coming from another
				// type or from a wall of a different height. The cast runs only after the type
				// check passes.
				if( lastSidewallMeshGenerator != null && (lastSidewallMeshGenerator.type != this.type || ((SidewallMeshGeneratorWall)lastSidewallMeshGenerator).sideWallHeight != this.sideWallHeight) ) {
						TrackPoint trackPoint = trackPoints [0];
						Color32 color = trackPoint.sidewallColor;
						
						float leftWallU = trackMaterial.WallTextureRect.x/1024f;
						float rightWallU = (trackMaterial.WallTextureRect.xMax-1)/1024f;
						float topV = 1.0f - trackMaterial.WallTextureRect.y/1024f;
						float bottomV = 1.0f - (trackMaterial.WallTextureRect.yMax-1)/1024f;

						if( sideWallHeight < trackMaterial.WallTextureMinHeight ) {
								bottomV = topV + (bottomV-topV)*(sideWallHeight / trackMaterial.WallTextureMinHeight);
						}
						
						float u = lastUVoffset;
						float v = Mathf.Lerp(leftWallU, rightWallU, u);
						
						Vector2 uvLeftTop = new Vector2(v,topV);
						Vector2 uvRightTop = new Vector2(v,topV);
						Vector2 uvLeftBottom = new Vector2(v,bottomV);
						Vector2 uvRightBottom = new Vector2(v,bottomV);
						
						// Same three quads as the end cap, but with clockwise winding.
						builder.AddQuadNCT(trackPoint.left,
						                    trackPoint.leftSegment,
						                    trackPoint.leftSegment + trackPoint.normal * -sideWallHeight,
						                    trackPoint.left   + trackPoint.normal * -sideWallHeight,
						                    color, color, color, color,
						                    uvLeftTop, Vector2.Lerp(uvLeftTop, uvRightTop, (trackPoint.left - trackPoint.leftSegment).magnitude / trackPoint.width),
						                    Vector2.Lerp(uvLeftBottom, uvRightBottom, (trackPoint.left - trackPoint.leftSegment).magnitude / trackPoint.width), uvLeftBottom, MeshBuilder.TriangleOrder.Clockwise);
						
						builder.AddQuadNCT(trackPoint.rightSegment, trackPoint.right,
						                    trackPoint.right  + trackPoint.normal * -sideWallHeight,
						                    trackPoint.rightSegment   + trackPoint.normal * -sideWallHeight, color, color, color, color,
						                    Vector2.Lerp(uvLeftTop, uvRightTop, 1.0f - ((trackPoint.right - trackPoint.rightSegment).magnitude / trackPoint.width)), uvRightTop,
						                    uvRightBottom,
						                    Vector2.Lerp(uvLeftBottom, uvRightBottom, 1.0f - ((trackPoint.right - trackPoint.rightSegment).magnitude / trackPoint.width)), MeshBuilder.TriangleOrder.Clockwise);
						
						builder.AddQuadNCT(trackPoint.leftSegment,
						                    trackPoint.rightSegment,
						                    trackPoint.rightSegment + trackPoint.normal * -sideWallHeight,
						                    trackPoint.leftSegment  + trackPoint.normal * -sideWallHeight, color, color, color, color,
						                    Vector2.Lerp(uvLeftTop, uvRightTop, (trackPoint.left    - trackPoint.leftSegment).magnitude / trackPoint.width),
						                    Vector2.Lerp(uvLeftTop, uvRightTop, 1.0f - ((trackPoint.right - trackPoint.rightSegment).magnitude / trackPoint.width)),
						                    Vector2.Lerp(uvLeftBottom, uvRightBottom, 1.0f - ((trackPoint.right - trackPoint.rightSegment).magnitude / trackPoint.width)),
						                    Vector2.Lerp(uvLeftBottom, uvRightBottom, (trackPoint.left    - trackPoint.leftSegment).magnitude / trackPoint.width), MeshBuilder.TriangleOrder.Clockwise);
				}
		}
		
		/// <summary>
		/// Opens a wall strip at the first track point and appends one at every later point. Along
		/// the track, the texture column bounces across the rect's width.
		/// </summary>
		override protected void GenerateMesh (MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
				int count = trackPoints.Length;

				TrackPoint trackPoint = trackPoints [0];
				Color32 color = trackPoint.sidewallColor;

				// This drop is along world down, whereas the caps drop along the negative track
				// normal. So the strip's topLeft and topRight actually sit below the track edges.
				Vector3 offset = Vector3.down * sideWallHeight;

				Vector3 topLeft = trackPoint.left + offset;
				Vector3 topRight = trackPoint.right + offset;

				float leftWallU = trackMaterial.WallTextureRect.x/1024f;
				float rightWallU = (trackMaterial.WallTextureRect.xMax-1)/1024f;
				float topV = 1.0f - trackMaterial.WallTextureRect.y/1024f;
				float bottomV = 1.0f - (trackMaterial.WallTextureRect.yMax-1)/1024f;

				if( sideWallHeight < trackMaterial.WallTextureMinHeight ) {
						bottomV = topV + (bottomV-topV)*(sideWallHeight / trackMaterial.WallTextureMinHeight);
				}

				// The step is 1/count2, so one sweep across the rect's width takes count2 track
				// points.
				int count2 = Mathf.CeilToInt(trackMaterial.WallTextureLen/8);
				float uoffset = 1.0f/((float)count2) * lastUVsign;
				float u = lastUVoffset;
				
				// Here the bouncing value drives the first texture coordinate, horizontally across
				// the rect, while topV and bottomV fix the rows. This is the reverse of the cave
				// generators.
				float v = Mathf.Lerp(leftWallU, rightWallU, u);
				
				Vector2 uvLeftTop = new Vector2(v,topV);
				Vector2 uvRightTop = new Vector2(v,topV);
				Vector2 uvLeftBottom = new Vector2(v,bottomV);
				Vector2 uvRightBottom = new Vector2(v,bottomV);
				
				builder.StartSidewallWall(topLeft, trackPoint.left, trackPoint.right, topRight, color, color, color, color,
				                           uvLeftBottom, uvLeftTop, uvRightTop, uvRightBottom);
				
				for (int index = 1; index < count; ++index) {
						trackPoint = trackPoints[index];
						color = trackPoint.sidewallColor;
						
						u += uoffset;
						if (u >= 0.99f) {
								u = 1.0f;
								uoffset = -uoffset;
						} else if (u <= 0.01f) {
								u = 0.0f;
								uoffset = -uoffset;
						}
						
						v = Mathf.Lerp(leftWallU, rightWallU, u);
						uvLeftTop = new Vector2(v,topV);
						uvRightTop = new Vector2(v,topV);
						uvLeftBottom = new Vector2(v,bottomV);
						uvRightBottom = new Vector2(v,bottomV);

						topLeft = trackPoint.left + offset;
						topRight = trackPoint.right + offset;
						
						builder.AddSidewallWall(topLeft, trackPoint.left, trackPoint.right, topRight, color, color, color, color,
						                         uvLeftBottom, uvLeftTop, uvRightTop, uvRightBottom);
				}

				// Saved so the next wall chunk, and the end cap built from it, continue at this
				// column.
				lastUVoffset = u;
				lastUVsign = Mathf.Sign (uoffset);
		}
}
