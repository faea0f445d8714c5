/*
 * Builds a ProBuilder cube at start and gives each group of shared vertices its own fully
 * saturated hue. The hues are spaced evenly round the colour wheel, and the colours are then
 * written back and the mesh is refreshed.
 */
using UnityEngine;
using ProBuilder2.Examples;
using ProBuilder2.Common;

namespace ProBuilder2.Examples
{
	public class HueCube : MonoBehaviour
	{
		pb_Object pb;

		private void Start()
		{
			pb = pb_ShapeGenerator.CubeGenerator(Vector3.one);
			// Each shared-index group gets one colour. With 8 groups, i/splits*360 gives hues 0,
			// 45, 90 and so on up to 315 degrees.
			int splits = pb.sharedIndices.Length;
	
			Color[] c = new Color[splits];
	
			for(int i = 0; i < splits; i++)
				c[i] = HSVtoRGB( (float)i / splits * 360f, 1.0f, 1.0f);
			Color[] cols = pb.colors;
	
			// Every vertex index in a group takes that group's colour, so vertices at the same
			// position match across faces.
			for(int i = 0; i < pb.sharedIndices.Length; i++)
				foreach(int index in pb.sharedIndices[i].array)
					cols[index] = c[i];
			pb.SetColors(cols);
			pb.Refresh();
		}

		private static Color HSVtoRGB(float h, float s, float v)
		{
			if(s == 0f) return new Color(v,v,v,1.0f);
	
			// Hue becomes a sector number and a fraction through it. For example, h=90 gives i=1
			// and x=0.5. The default branch takes sector 5.
			h /= 60f;
			float r, g, b;
			int i = (int)Mathf.Floor(h);
			float x = h - i;
			float p = v * (1.0f - s);
			float q = v * (1.0f - s * x);
			float t = v * (1.0f - s * (1.0f - x));
			switch(i)
			{		
				case 0:		
					r = v;
					g = t;
					b = p;
	 				break;		
				case 1:		
					r = q;
					g = v;
					b = p;
	 				break;		
				case 2:		
					r = p;
					g = v;
					b = t;
	 				break;		
				case 3:		
					r = p;
					g = q;
					b = v;
					break;
				case 4:		
					r = t;
					g = p;
					b = v;
	 				break;		
				default:	
					r = v;
					g = p;
					b = q;
	 				break;
			}
			return new Color(r,g,b,1.0f);
		}
	}
}
