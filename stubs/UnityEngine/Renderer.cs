// Stands in for the Unity engine: Renderer, MeshRenderer, ParticleSystemRenderer, MeshFilter (state kept, nothing drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material m_Instance;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material sharedMaterial { get; set; }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }

		// As in Unity, never null: the renderer's own copy of the shared material, made on first use and
		// again after another shared material is set, or a default material when it has none.
		public Material material
		{
			get
			{
				if (sharedMaterial == null || sharedMaterial != m_Instance)
					sharedMaterial = m_Instance = sharedMaterial != null ? (Material)Instantiate(sharedMaterial) : new Material(Shader.Find("Diffuse"));
				return sharedMaterial;
			}
			set { sharedMaterial = m_Instance = value; }
		}

		public Material[] materials
		{
			get { return sharedMaterial == null ? new Material[0] : new Material[] { material }; }
		}
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class ParticleSystemRenderer : Renderer { }

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}
}
