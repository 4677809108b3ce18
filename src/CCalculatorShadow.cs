/*
 * Keeps the root's Shadow child on the ground beneath the root by casting a ray straight down each
 * frame. It does this only while CUVAni is done and the root is inside the main camera's viewport.
 * Once the root passes z 14, the whole root object is destroyed.
 */
using UnityEngine;

public class CCalculatorShadow : MonoBehaviour {
	Transform roottransform;
	Transform shadowtransform;
	Ray ray;
	RaycastHit hit;
	void Start () {
		roottransform=transform.root;
		ray.direction=Vector3.down;
		shadowtransform=transform.root.FindChild("Shadow");
	}
	
	void Update () {
        bool ispause = false;
        if (!CUVAni.Instance.isdone)
        {
            ispause = true;
        }
        if (!ispause)
        {
            // These four checks keep the viewport x and y strictly inside 0..1. An off-screen root
            // skips the raycast, and its shadow keeps its last position.
            if (Camera.main.WorldToViewportPoint(roottransform.position).x > 0f)
            {
                if (Camera.main.WorldToViewportPoint(roottransform.position).x < 1f)
                {
                    if (Camera.main.WorldToViewportPoint(roottransform.position).y > 0f)
                    {
                        if (Camera.main.WorldToViewportPoint(roottransform.position).y < 1f)
                        {
                            ray.origin = roottransform.position;
                            if (Physics.Raycast(ray, out hit))
                            {
                                // Raised 0.01 above the hit point so the shadow sits just above
                                // the surface it landed on.
                                shadowtransform.position = hit.point + Vector3.up * 0.01f;
                            }
                            else
                            {
                                // With nothing below, the shadow is parked 1000 units beneath the
                                // root.
                                shadowtransform.position = roottransform.position + Vector3.down * 1000f;
                            }
                        }
                    }
                }
            }
            if (roottransform.position.z > 14f)
            {
                Destroy(transform.root.gameObject);
            }
        }
	}
}
