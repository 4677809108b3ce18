/*
 * Animates a four-vertex mesh, with vertices 1 and 3 on the top edge and 0 and 2 on the bottom
 * edge, by moving edge heights and UVs together so the texture is cropped rather than stretched.
 * Above height, the bottom edge drops from 1 to 0, unrolling the arrow, and then the object slides
 * down. At or below height, the top edge drops to 0, rolling the arrow up, and the object is reset
 * to zero size at height + 2 to start again. Each step is 0.01 × offset per frame, so with offset
 * 1 a full unroll takes about 100 frames.
 */
using UnityEngine;

public class CArrowOffset : MonoBehaviour
{
    Vector2[] uv;
    Vector3[] vertecies;
    float offsetvalue;
    float offsetvalue2;

    public float offset = 1.0f;
    public float height;
    // Use this for initialization
    void Start ()
    {
        offsetvalue = 1;
        uv = GetComponent<MeshFilter>().mesh.uv;
        vertecies = GetComponent<MeshFilter>().mesh.vertices;

        // Both edges start at 1, so the mesh begins with zero height; the first Update writes
        // these arrays to the mesh.
        uv[1].y = uv[3].y = 1;
        uv[0].y = uv[2].y = offsetvalue;

        vertecies[1].y = vertecies[3].y = 1;
        vertecies[0].y = vertecies[2].y = offsetvalue;
    }
	
	// Update is called once per frame
    void Update()
    {
        Vector3 pos = this.transform.localPosition;
        if (pos.y > height)
        {
            // Re-armed each frame while above height, so the roll-up always starts from the full
            // top edge.
            offsetvalue2 = 1;
            if (uv[0].y > 0)
            {
                offsetvalue -= 0.01f * offset;
                uv[0].y = uv[2].y = offsetvalue;
                vertecies[0].y = vertecies[2].y = offsetvalue;

                GetComponent<MeshFilter>().mesh.uv = uv;
                GetComponent<MeshFilter>().mesh.vertices = vertecies;
            }
            else
            {
                offsetvalue = 1;
                uv[0].y = uv[2].y = 0;
                vertecies[0].y = vertecies[2].y = 0;

                GetComponent<MeshFilter>().mesh.uv = uv;
                GetComponent<MeshFilter>().mesh.vertices = vertecies;

                // Moves the world position down, while the threshold check uses the local
                // position.
                this.transform.position += Vector3.down * 0.01f * offset;
            }
        }

        if (this.transform.localPosition.y <= height)
        {
            if (uv[1].y > 0)
            {
                offsetvalue2 -= 0.01f * offset;
                uv[1].y = uv[3].y = offsetvalue2;
                vertecies[1].y = vertecies[3].y = offsetvalue2;
                GetComponent<MeshFilter>().mesh.uv = uv;
                GetComponent<MeshFilter>().mesh.vertices = vertecies;
            }
            else
            {
                uv[0].y = uv[2].y = 1;
                uv[1].y = uv[3].y = 1;
                vertecies[1].y = vertecies[3].y = 1;
                vertecies[0].y = vertecies[2].y = 1;

                GetComponent<MeshFilter>().mesh.uv = uv;
                GetComponent<MeshFilter>().mesh.vertices = vertecies;
                // Jumping 2 units above height puts the object back into the unrolling branch on
                // the next frame.
                this.transform.localPosition = new Vector3(this.transform.localPosition.x, height + 2, this.transform.localPosition.z);
            }
        }
    }
}
