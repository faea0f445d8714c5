/*
 * Generates a plane of faces at start and points the main camera down at it. Each frame it moves
 * its own object over the plane with Perlin noise. It sets the face it marked last back to white
 * and colours blue the face whose centre lies nearest. The nearest field carries that pick between
 * frames, so only one face stays blue.
 */
using UnityEngine;
using ProBuilder2.Common;
using ProBuilder2.Examples;

public class HighlightNearestFace : MonoBehaviour
{
	pb_Object target;			// The object we are modifying.
	pb_Face nearest;			// Keep a reference to the last nearest face so that it may be colored it's original hue.

	public float travel = 50f;
	public float speed = .2f;

	// Configure a plane for the programmer sphere to move over, then position the camera so it's looking down at the scene.
	void Start()
	{
		target = pb_ShapeGenerator.PlaneGenerator(travel, travel, 25, 25, Axis.Up, false);
		target.SetFaceMaterial(target.faces, pb_Constant.DefaultMaterial);
		target.transform.position = new Vector3(travel * .5f, 0f, travel * .5f);
		target.ToMesh();
		target.Refresh();

		Camera cam = Camera.main;
		cam.transform.position = new Vector3(25f, 40f, 0f);
		cam.transform.localRotation = Quaternion.Euler(new Vector3(65f, 0f, 0f));
	}

	// Move the sphere around via some perlin noise action, then locate the nearest face and color it.
	void Update()
	{
		// Move the programmer sphere around in the demo.
		float t_ = Time.time * speed;
		// Perlin noise is multiplied by travel to set x and z, while the y of 2 holds the object
		// at a fixed height.
		Vector3 dir = new Vector3(Mathf.PerlinNoise(t_, t_) * travel, 2f, Mathf.PerlinNoise(t_ + 1f, t_ + 1f) * travel);
		transform.position = dir;

		if(target == null) {
			Debug.LogWarning("Missing the ProBuilder Mesh target!");
			return;
		}

		// The position is converted into the plane's local space to match FaceCenter, which reads
		// the vertices without any transform.
		Vector3 localPoint = target.transform.InverseTransformPoint(this.transform.position);

		// Set the last nearest face back to it's original color.
		if( nearest != null)
			target.SetFaceColor(nearest, Color.white);

		int len = target.faces.Length;
		float best_distance = Mathf.Infinity;
		// Starting from face 0 and infinite distance means a face is always chosen, and a tie
		// keeps the earlier face.
		nearest = target.faces[0];

		for(int i = 0; i < len; i++)
		{
			float f = Vector3.Distance(localPoint, FaceCenter(target, target.faces[i]) );
			if(f < best_distance)
			{
				best_distance = f;
				nearest = target.faces[i];
			}
		}

		target.SetFaceColor(nearest, Color.blue);
		target.RefreshColors();
	}

	// Get the local space center of a face.
	Vector3 FaceCenter(pb_Object pb, pb_Face face)
	{
		Vector3[] v = pb.vertices;
		Vector3 c = Vector3.zero;

		foreach(int i in face.distinctIndices)
		{
			c.x += v[i].x;
			c.y += v[i].y;
			c.z += v[i].z;
		}

		// Averaging the distinct indices counts each corner once, even where triangles share
		// vertices.
		int len = (face.distinctIndices.Length);
		c.x /= len;
		c.y /= len;
		c.z /= len;

		return c;
	}
}
