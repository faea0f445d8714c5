/*
 * Stand-in for ProBuilder's pb_Object and shape generator: real quad faces with a colour for each
 * vertex. There is no renderer here, so ToMesh, Refresh and RefreshColors have nothing to send on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ProBuilder2.Common
{
	public enum Axis { Up }

	public class pb_Face
	{
		public int[] distinctIndices;
	}

	public class pb_IntArray
	{
		public int[] array;
	}

	public static class pb_Constant
	{
		public static readonly Material DefaultMaterial = new Material ();
	}

	public class pb_Object : Component
	{
		public pb_Face[] faces;
		public Vector3[] vertices;
		public Color[] colors;
		// The vertex indices that stand at one position.
		public pb_IntArray[] sharedIndices;
		public Material material;

		public void SetFaceMaterial (pb_Face[] faces, Material mat) { material = mat; }
		public void SetColors (Color[] colors) { this.colors = colors; }
		public void ToMesh () { }
		public void Refresh () { }
		public void RefreshColors () { }

		public void SetFaceColor (pb_Face face, Color color)
		{
			foreach (int i in face.distinctIndices)
				colors[i] = color;
		}
	}

	public static class pb_ShapeGenerator
	{
		// The corners of a quad, in order, as steps along its two sides.
		static readonly int[] side1 = { 0, 1, 1, 0 }, side2 = { 0, 0, 1, 1 };

		// A width x height grid of (widthCuts + 1) x (heightCuts + 1) quads, flat and centred on its origin.
		public static pb_Object PlaneGenerator (float width, float height, int widthCuts, int heightCuts, Axis axis, bool smooth)
		{
			int w = widthCuts + 1, h = heightCuts + 1;
			List<Vector3> v = new List<Vector3> ();
			for (int j = 0; j < h; j++)
				for (int i = 0; i < w; i++)
					for (int c = 0; c < 4; c++)
						v.Add (new Vector3 (width * ((i + side1[c]) / (float)w - .5f), 0, height * ((j + side2[c]) / (float)h - .5f)));
			return Build ("Plane", v);
		}

		// Six quads, a pair for each axis, of a box of that size centred on its origin.
		public static pb_Object CubeGenerator (Vector3 size)
		{
			List<Vector3> v = new List<Vector3> ();
			for (int f = 0; f < 6; f++)
				for (int c = 0; c < 4; c++)
				{
					float[] p = new float[3];
					p[f % 3] = f < 3 ? .5f : -.5f;
					p[(f + 1) % 3] = side1[c] - .5f;
					p[(f + 2) % 3] = side2[c] - .5f;
					v.Add (new Vector3 (p[0] * size.x, p[1] * size.y, p[2] * size.z));
				}
			return Build ("Cube", v);
		}

		// Each four vertices make a face; all start white.
		static pb_Object Build (string name, List<Vector3> v)
		{
			pb_Object pb = new GameObject (name).AddComponent<pb_Object> ();
			pb.vertices = v.ToArray ();
			pb.faces = Enumerable.Range (0, v.Count / 4).Select (f => new pb_Face { distinctIndices = Enumerable.Range (f * 4, 4).ToArray () }).ToArray ();
			pb.colors = Enumerable.Repeat (Color.white, v.Count).ToArray ();
			pb.sharedIndices = Enumerable.Range (0, v.Count).GroupBy (i => pb.vertices[i]).Select (g => new pb_IntArray { array = g.ToArray () }).ToArray ();
			return pb;
		}
	}
}
