// Stand-in for UnityEngine.Renderer: visibility, sorting and material, and bounds for the code that
// measures what it shows. Nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		Material ownMaterial;
		public Material sharedMaterial;

		public Material material
		{
			get { if (ownMaterial == null) ownMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material(); return ownMaterial; }
			set { ownMaterial = value; }
		}

		/// <summary>A unit box at the object's position, scaled by its scale.</summary>
		public virtual Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

	}
}
