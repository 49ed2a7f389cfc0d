/*
 * Draws a ribbon mesh that trails opposite the Rigidbody's velocity and is rebuilt every frame.
 * Start sizes the vertex, color and UV arrays, and UpdateMesh then fills them and assigns them to
 * the mesh.
 */
using UnityEngine;

public class EasyTrail:MonoBehaviour {

	public Color startColor;
	public Color endColor;

	private Mesh mesh;
	private Vector3[] vertices;
	private Color[] colors;
	private Vector2[] uv;

	public int meshCount = 10;

	public float width;
	public float endWidth;

	public Rigidbody body;
	private Vector3 curSpeedDir;


	private Matrix4x4 localSpaceTransform;

	void Start () {
		MeshFilter filter = GetComponent(typeof(MeshFilter)) as MeshFilter;
		mesh = filter.mesh;

		if(mesh == null)
			mesh = new Mesh();

		vertices = new Vector3[meshCount*2];
		colors = new Color[meshCount*2];
		uv = new Vector2[meshCount*2];
	}

	// Update is called once per frame
	void Update () {
		// Moves halfway toward the reversed velocity divided by 400 each frame, so the trail lags
		// behind sudden velocity changes.
		curSpeedDir=Vector3.Lerp(curSpeedDir,-body.velocity/400,0.5f);
		UpdateMesh();
	}

	public void UpdateMesh()
	{
		localSpaceTransform = transform.worldToLocalMatrix;


		
		for(int i = 0; i < meshCount; i++)
		{
			float index = 0f;
			// Taper factor is 0 at the head, 1 at the last point and i/meshCount in between; with
			// meshCount 10, i=5 gives 0.5.
			if(i != 0){
				if(i == meshCount - 1)
					index = 1f;
				else
					index = Mathf.Clamp01(((float) i) / meshCount);
			}

			var normal =  Vector3.right;
			
			float halfWidth = Mathf.Lerp(width, endWidth, index) / 2f;

			// Point i lies i steps of curSpeedDir from the object. It is widened along world right
			// and then converted into local space.
			vertices[i*2] = localSpaceTransform.MultiplyPoint(transform.position + curSpeedDir * i - normal * halfWidth);
			vertices[i*2+1] = localSpaceTransform.MultiplyPoint(transform.position + curSpeedDir * i + normal * halfWidth);
			
			uv[i*2] = new Vector2(index, 0f);
			uv[i*2+1] = new Vector2(index, 1f);

			Color c = Color.Lerp(startColor, endColor, index) ;
			
			colors[i*2] = c;
			colors[i*2+1] = c;
		}

		int[] triangles = new int[(meshCount-1)*2*3];
		// Each pass joins point pairs i and i+1 into a quad; i=1 gives triangles 2,3,4 and 4,3,5.
		for(int i=0;i<triangles.Length/6;i++)
		{
			triangles[i*6+0]=i*2+0;
			triangles[i*6+1]=i*2+1;
			triangles[i*6+2]=i*2+2;

			triangles[i*6+3]=i*2+2;
			triangles[i*6+4]=i*2+1;
			triangles[i*6+5]=i*2+3;
		}

		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.uv = uv;
		mesh.triangles = triangles;
	}
}
