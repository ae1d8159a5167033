/*
 * A tk2d sprite that draws only part of its image. For a four-vertex sprite, SetPositions pulls
 * one vertex of each pair toward its partner by (1 - fillValue), and FixUVs does the same to the
 * UVs. Geometry and texture therefore shrink together instead of stretching. getIndices picks the
 * vertex pairs from the fill direction and inversion. Build creates the whole mesh; the update
 * methods refresh parts of the same component-owned dynamic mesh, which OnDestroy destroys.
 */
using UnityEngine;

namespace TimeManagerEngine {
		[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
	[ExecuteInEditMode]
	[AddComponentMenu("2D Toolkit/Sprite/tk2dFilledSprite")]
	public class tk2dFilledSprite : tk2dBaseSprite {
		/// <summary>
		/// Fraction kept along fillDirection. It is not clamped: 1 leaves the quad whole, and 0
		/// puts each moved vertex onto its partner.
		/// </summary>
		public float fillValue = 1;
		public enum FillDirection {
			Horizontal,
			Vertical
		}
		public FillDirection fillDirection = FillDirection.Horizontal;
		/// <summary>
		/// Swaps which vertex of each pair moves, so the fill shrinks toward the opposite edge.
		/// </summary>
		public bool isFillInverted = false;

		private Mesh mesh;
		private Vector3[] meshVertices;
		private Vector3[] meshNormals;
		private Vector4[] meshTangents;
		private Color32[] meshColors;
		

		
		/// <summary>
		/// Creates an unsaved dynamic mesh for the MeshFilter. An out-of-range sprite id is reset
		/// to 0, so Build indexes a valid definition.
		/// </summary>
		void Awake() {
			base.Awake();
						
			mesh = new Mesh();
			mesh.MarkDynamic();
			mesh.hideFlags = HideFlags.DontSave;
			GetComponent<MeshFilter>().mesh = mesh;
			
			
			if (Collection) 
			{
				if( _spriteId < 0 || _spriteId >= Collection.Count )
				{
					_spriteId = 0;
				}
				Build();
			}
		}
		
		/// <summary>
		/// Destroys the mesh made here and the collider mesh, so neither is left behind as an
		/// orphaned asset.
		/// </summary>
		protected void OnDestroy() {
			if (mesh) {
				Destroy(mesh);
			}
			if (meshColliderMesh) {
				Destroy(meshColliderMesh);
			}
		}
		
		/// <summary>
		/// Rebuilds everything from the current definition. Normals and tangents stay empty arrays
		/// when the definition has none.
		/// </summary>
		public override void Build() {
			var spriteDef = collectionInst.spriteDefinitions[spriteId];
			
			meshVertices = new Vector3[spriteDef.positions.Length];
			meshColors = new Color32[spriteDef.positions.Length];
				meshNormals = new Vector3[0];
				meshTangents = new Vector4[0];
			    if (spriteDef.normals != null && spriteDef.normals.Length > 0) {
			        meshNormals = new Vector3[spriteDef.normals.Length];
			    }
			    if (spriteDef.tangents != null && spriteDef.tangents.Length > 0) {
			        meshTangents = new Vector4[spriteDef.tangents.Length];
			    }
			
			SetPositions(meshVertices, meshNormals, meshTangents);
			SetColors(meshColors);
			
			if (mesh == null) {
				mesh = new Mesh();
				mesh.MarkDynamic();
				mesh.hideFlags = HideFlags.DontSave;
				GetComponent<MeshFilter>().mesh = mesh;
				}
			
			// Clear comes first so that old triangles never point past a shorter new vertex array.
			mesh.Clear();
			mesh.vertices = meshVertices;
				mesh.normals = meshNormals;
				mesh.tangents = meshTangents;
				mesh.colors32 = meshColors;
			mesh.uv = spriteDef.uvs;


			// Runs after uv is assigned, because FixUVs reads mesh.uv and the vertex count.
			FixUVs();

			mesh.triangles = spriteDef.indices;
			mesh.bounds = AdjustedMeshBounds(GetBounds(), renderLayer);
			
			UpdateMaterial();

			CreateCollider();
		}
		
		/// <summary>
		/// These wrappers forward to the generic base helpers with this sprite type.
		/// </summary>
		public static tk2dFilledSprite AddComponent(GameObject go, tk2dSpriteCollectionData spriteCollection, int spriteId) { return AddComponent<tk2dFilledSprite>(go, spriteCollection, spriteId); }
		public static tk2dFilledSprite AddComponent(GameObject go, tk2dSpriteCollectionData spriteCollection, string spriteName) { return AddComponent<tk2dFilledSprite>(go, spriteCollection, spriteName); }
		
		public static GameObject CreateFromTexture(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor) { return CreateFromTexture<tk2dFilledSprite>(texture, size, region, anchor); }

		/// <summary>
		/// The base update hooks are routed to the local versions, which write to this component's
		/// own mesh.
		/// </summary>
		protected override void UpdateGeometry() { UpdateGeometryImpl(); }
		protected override void UpdateColors() { UpdateColorsImpl(); }
		protected override void UpdateVertices() { UpdateVerticesImpl(); }
		
		/// <summary>
		/// Copies only the colours, and does nothing before Build has created the colour array.
		/// </summary>
		protected void UpdateColorsImpl() {
			if (mesh == null) {
				return;
			}
			
			if (meshColors == null || meshColors.Length == 0) {
				return;
			}
			
			SetColors(meshColors);
			mesh.colors32 = meshColors;
		}
		
		/// <summary>
		/// Refreshes positions, normals, tangents and UVs without Clear, triangles or colours. It
		/// relies on the vertex count still matching the last full build.
		/// </summary>
		protected void UpdateVerticesImpl() {
			var spriteDef = collectionInst.spriteDefinitions[spriteId];

			if (mesh == null) {
				return;
			}
			
			if (meshVertices == null || meshVertices.Length == 0) {
				return;
			}
			
				// Arrays are reallocated only on a length change, so SetPositions finds arrays of
				// the definition's size and copies into them.
				if (spriteDef.normals.Length != meshNormals.Length) {
				    if (spriteDef.normals != null && spriteDef.normals.Length > 0) {
				        meshNormals = new Vector3[spriteDef.normals.Length];
				    }
				    else {
				        meshNormals = new Vector3[0];
				    }
				}
				if (spriteDef.tangents.Length != meshTangents.Length) {
				    if (spriteDef.tangents != null && spriteDef.tangents.Length > 0) {
				        meshTangents = new Vector4[spriteDef.tangents.Length];
				    }
				    else {
				        meshTangents = new Vector4[0];
				    }
				}
			
			SetPositions(meshVertices, meshNormals, meshTangents);
			
			mesh.vertices = meshVertices;
				mesh.normals = meshNormals;
				mesh.tangents = meshTangents;
			mesh.uv = spriteDef.uvs;
			FixUVs();
			
			mesh.bounds = AdjustedMeshBounds(GetBounds(), renderLayer);
		}
		
		/// <summary>
		/// Does a full refresh and reuses arrays whose sizes still match. Colours are reallocated
		/// together with the vertices, so both keep the same length.
		/// </summary>
		protected void UpdateGeometryImpl() {
			if (mesh == null) {
				return;
			}
			
			var spriteDef = collectionInst.spriteDefinitions[spriteId];

			if (meshVertices == null || meshVertices.Length != spriteDef.positions.Length) {
				meshVertices = new Vector3[spriteDef.positions.Length];
				meshColors = new Color32[spriteDef.positions.Length];
			}
			
				if (meshNormals == null || (spriteDef.normals != null && meshNormals.Length != spriteDef.normals.Length)) {
					meshNormals = new Vector3[spriteDef.normals.Length];
				} else if (spriteDef.normals == null) {
				    meshNormals = new Vector3[0];
				}

				if (meshTangents == null || (spriteDef.tangents != null && meshTangents.Length != spriteDef.tangents.Length)) {
					meshTangents = new Vector4[spriteDef.tangents.Length];
				} else if (spriteDef.tangents == null) {
				    meshTangents = new Vector4[0];
				}

			SetPositions(meshVertices, meshNormals, meshTangents);
			SetColors(meshColors);
			
			
			// Clear comes before the new vertex data, and triangles are set last, so no stale
			// indices point past the new vertex array.
			mesh.Clear();
			mesh.vertices = meshVertices;
				mesh.normals = meshNormals;
				mesh.tangents = meshTangents;
				mesh.colors32 = meshColors;
			mesh.uv = spriteDef.uvs;
			FixUVs();

			mesh.bounds = AdjustedMeshBounds(GetBounds(), renderLayer);
			mesh.triangles = spriteDef.indices;
		}

		/// <summary>
		/// The material is assigned only when it differs from the shared material already on the
		/// renderer.
		/// </summary>
		protected override void UpdateMaterial() {
			Renderer renderer = GetComponent<Renderer>();
			if (renderer.sharedMaterial != collectionInst.spriteDefinitions[spriteId].materialInst) {
				renderer.material = collectionInst.spriteDefinitions[spriteId].materialInst;
			}
		}
		
		/// <summary>
		/// Returns 0 until Build or UpdateGeometryImpl has allocated the vertex array.
		/// </summary>
		protected override int GetCurrentVertexCount() {
			if (meshVertices == null) {
				return 0;
			}
			
			return meshVertices.Length;
		}
		
		public override void ForceBuild() {
			base.ForceBuild();
			
			// Duplicated mesh bug workaround
			// Most easily encountered when using ForceBuild outside Edit Mode
			// When using Instantiate on a tk2dBaseSprite, the new mesh is a clone of the old one
			// Make sure we get our own version
			var meshFilter = GetComponent<MeshFilter>();
			meshFilter.mesh = mesh;
		}

		public override void ReshapeBounds(Vector3 dMin, Vector3 dMax) {
			// When a shrink would make an axis narrower than 10% of a texel, that axis keeps its
			// original scale and its dMin is dropped.
			const float percentMargin = 0.1f;
			
			tk2dSpriteDefinition def = CurrentSprite;
			// Total dimensions of original
			Vector3 origSize = new Vector3(
				Mathf.Abs (_scale.x), Mathf.Abs (_scale.y), Mathf.Abs (_scale.z));
			
			// Potential origin point of object, before custom modifications
			Vector3 origin = Vector3.Scale (def.untrimmedBoundsData [0], _scale) - 0.5f * Vector3.Scale (def.untrimmedBoundsData [1], origSize);
			
			// New dimensions
			Vector3 newSize = Vector3.Scale (def.untrimmedBoundsData [1], origSize) + dMax - dMin;
			
			// Convert quantities to ratios
			newSize.x /= def.untrimmedBoundsData [1].x;
			newSize.y /= def.untrimmedBoundsData [1].y;
			
			// Detect single texel based vertices, normalize to have perfect pixel alignment
			if (def.untrimmedBoundsData [1].x * newSize.x < def.texelSize.x * percentMargin && newSize.x < origSize.x) {
				dMin.x = 0; newSize.x = origSize.x;
			}
			if (def.untrimmedBoundsData [1].y * newSize.y < def.texelSize.y * percentMargin && newSize.y < origSize.y) {
				dMin.y = 0; newSize.y = origSize.y;
			}
				

			
			// Determine ratios again, to be used with scaling
			Vector2 ratios = (Vector2)new Vector3 (
				Mathf.Approximately (origSize.x, 0) ? 0 : newSize.x / origSize.x, 
				Mathf.Approximately (origSize.y, 0) ? 0 : newSize.y / origSize.y);
			
			// Calculate amounts of translation
			Vector3 scaledOrigin = new Vector3 (origin.x * ratios.x, origin.y * ratios.y);
			// The offset moves the object so that the scaled origin lands where dMin plus the
			// unscaled origin would be. z is left unchanged.
			Vector3 shift = dMin + origin - scaledOrigin;
			shift.z = 0;
			
			// Translation must also take current scale into account. This isn't done in callee,
			// because scale (and thus scale of mesh) is expected to sometimes entirely consume
			// any transforms from .position anyway, so this is only applied for this case.
			transform.position = transform.TransformPoint (shift);
			
			
			// Scale object by ratios
			this.scale = new Vector3 (_scale.x * ratios.x, _scale.y * ratios.y, _scale.z);
			
		}
		/// <summary>
		/// Only four-vertex sprites are filled. The UVs are reset from the definition first, so
		/// each call starts from the full range. With fillValue 0.25, a pair whose u runs from 0 to
		/// 1 ends at 0.25.
		/// </summary>
		protected void FixUVs() {
			if(mesh.vertexCount!=4)return;
			
			mesh.uv = collectionInst.spriteDefinitions[spriteId].uvs;
			// Works on a copy, so both subtractions below read the unmodified mesh.uv values.
			var newUvs = new Vector2[mesh.uv.Length];
			
			for (int i=0;i<newUvs.Length;i++) {
				newUvs[i] = mesh.uv[i];
				}
			
			var indices = getIndices();
			newUvs[indices[1]] -= (mesh.uv[indices[1]] - mesh.uv[indices[0]]) * (1.0f - fillValue);
			newUvs[indices[3]] -= (mesh.uv[indices[3]] - mesh.uv[indices[2]]) * (1.0f - fillValue);
			
			
			mesh.uv = newUvs;
			
			}
		private void swap(ref int a, ref int b) {
			var t = a;
			a = b;
			b = t;
			}
		/// <summary>
		/// Horizontal fill pairs vertices (0,1) and (2,3); vertical fill pairs (0,2) and (1,3). The
		/// second vertex of each pair is the one that moves.
		/// </summary>
		private int[] getIndices() {
			int[] tmp = new int[4];
			if(fillDirection == FillDirection.Horizontal) {
				tmp[0] = 0;
				tmp[1] = 1;
				tmp[2] = 2;
				tmp[3] = 3;
				}
				else if(fillDirection == FillDirection.Vertical) {
				tmp[0] = 0;
				tmp[1] = 2;
				tmp[2] = 1;
				tmp[3] = 3;
				}
			
			// Inversion swaps each pair, so the other vertex moves.
			if(isFillInverted) {
				swap(ref tmp[0],ref tmp[1]);
				swap(ref tmp[2],ref tmp[3]);
				}
			return tmp;
			}
		/// <summary>
		/// Scales the definition positions by _scale, then applies the fill to four-vertex sprites.
		/// The arrays must be at least as long as GetNumVertices.
		/// </summary>
		protected override void SetPositions (Vector3[] positions, Vector3[] normals, Vector4[] tangents) {
			tk2dSpriteDefinition def = collectionInst.spriteDefinitions[spriteId];	
			int numVertices = GetNumVertices();
			for (int i = 0; i < numVertices; ++i) 
			{
				positions[i].x = def.positions[i].x * _scale.x;
				positions[i].y = def.positions[i].y * _scale.y;
				positions[i].z = def.positions[i].z * _scale.z;
			}
			
			// For example, with fillValue 0.25, p0.x = 0 and p1.x = 100, vertex 1 moves to x = 25.
			if(numVertices==4) {
				var indices = getIndices();
				positions[indices[1]] -= (positions[indices[1]] - positions[indices[0]]) * (1.0f - fillValue);
				positions[indices[3]] -= (positions[indices[3]] - positions[indices[2]]) * (1.0f - fillValue);
				}
			
			
							// Normals and tangents are copied only when the array length matches
							// the definition; otherwise the array is left as it is.
							int nAttrLen = def.normals.Length;
				if (normals.Length == nAttrLen)
				{
					for (int i = 0; i < nAttrLen; ++i)
					{
						normals[i] = def.normals[i];
					}
				}

			
				int tAttrLen = def.tangents.Length;
				if (tangents.Length == tAttrLen)
				{
					for (int i = 0; i < tAttrLen; ++i)
					{
						tangents[i] = def.tangents[i];
					}
				}

		}
		/// <summary>
		/// An editor context-menu helper that places a sphere, scaled 20 and named by its index, at
		/// each mesh vertex under this object.
		/// </summary>
		[ContextMenu("TEMP")]
		public void temp() {
			for(int i=0;i < mesh.vertices.Length;i++) {
				
				var ver = mesh.vertices[i];
				
				var tmp = GameObject.CreatePrimitive(PrimitiveType.Sphere);
					tmp.transform.parent = transform;
					tmp.transform.localPosition = ver;
					tmp.transform.localScale = Vector3.one * 20;
					tmp.name = i.ToString();
				
				}
			}
		}
}
