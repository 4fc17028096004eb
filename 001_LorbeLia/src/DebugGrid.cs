/*
 * Builds a checkerboard debug mesh with one unit quad on every other cell of a Rows by Columns
 * grid. Odd rows are shifted by one column. Each quad is centred where GridField places that cell
 * in world space.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class DebugGrid : MonoBehaviour
{
	public int Rows = 6;
	public int Columns = 10;

	private void Start()
	{
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		mesh.Clear();
		int cellsCount = Rows * Columns;
		// The quad count is half the cells, rounded up: a 6x10 grid gives 30 and a 5x5 grid gives
		// 13.
		int trollCount = (cellsCount / 2) + (cellsCount % 2);
		Vector3[] vertices = new Vector3[4 * trollCount];
		Vector3[] normals = new Vector3[4 * trollCount];
		Vector2[] uv = new Vector2[4 * trollCount];
		int[] triangles = new int[6 * trollCount];
		var field = new GridField(new Grid(Columns, Rows));
		int index = 0;
		for (int row = 0; row < Rows; row++)
		{
			// Odd rows start at column 1; the condition tests the shifted column so that the last
			// quad stays inside the grid.
			for (int column = 0; column + (row % 2) < Columns; column += 2)
			{
				Vector3 center = (Vector3)field.ToWorld(new Grid(column + row % 2, row));
				vertices[4 * index] = center + new Vector3(-0.5f, -0.5f);
				vertices[4 * index + 1] = center + new Vector3(0.5f, -0.5f);
				vertices[4 * index + 2] = center + new Vector3(0.5f, 0.5f);
				vertices[4 * index + 3] = center + new Vector3(-0.5f, 0.5f);
				normals[4 * index] = new Vector3(0.0f, 0.0f, -1.0f);
				normals[4 * index + 1] = new Vector3(0.0f, 0.0f, -1.0f);
				normals[4 * index + 2] = new Vector3(0.0f, 0.0f, -1.0f);
				normals[4 * index + 3] = new Vector3(0.0f, 0.0f, -1.0f);
				uv[4 * index] = new Vector2(0.0f, 0.0f);
				uv[4 * index + 1] = new Vector2(1.0f, 0.0f);
				uv[4 * index + 2] = new Vector2(1.0f, 1.0f);
				uv[4 * index + 3] = new Vector2(0.0f, 1.0f);
				// Winding 0-2-1 and 0-3-2 is clockwise when viewed from -Z, so the front face
				// points the same way as the normals set above.
				triangles[6 * index] = 4 * index;
				triangles[6 * index + 1] = 4 * index + 2;
				triangles[6 * index + 2] = 4 * index + 1;
				triangles[6 * index + 3] = 4 * index;
				triangles[6 * index + 4] = 4 * index + 3;
				triangles[6 * index + 5] = 4 * index + 2;

				index++;
			}
		}
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.uv = uv;
		mesh.triangles = triangles;
	}
}
