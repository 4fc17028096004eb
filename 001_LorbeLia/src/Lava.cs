/*
 * Builds an 11 by 7 quad mesh for the lava layer. Each quad's texture is picked from a 4 by 4
 * atlas by marching squares over a 10 by 6 grid of lava flags. A level start loads the prefab and
 * lays out the quads, and SetLavaTile flips a flag and rewrites the UVs through GetCode and GetUV.
 * The mesh survives a retry and is destroyed on any other level end, after which UpdateUV does
 * nothing.
 */
using UnityEngine;

public class Lava : Singleton<Lava>
{
	private const int Rows = 7; // grid height
	private const int Columns = 11; // grid width

	/// <summary>
	/// Corner bits for GetCode: a set bit marks ground at that corner, so a code runs from 0 to 15.
	/// </summary>
	private const byte LB = 1; // 0001;
	private const byte RB = 2; // 0010;
	private const byte RT = 4; // 0100;
	private const byte LT = 8; // 1000;

	[SerializeField] private string lavaPrefabPath;
	private GameObject lava;
	private Mesh mesh;
	private Vector2[] uv;

	private void UpdateMesh()
	{
		mesh.Clear();

		int count = 77; // 11x7 grid
		Vector3[] vertices = new Vector3[4 * count];
		Vector3[] normals = new Vector3[4 * count];
		uv = new Vector2[4 * count];
		int[] triangles = new int[6 * count];

		int tileNo = 0;
		for (int y = 0; y < Rows; y++)
		for (int x = 0; x < Columns; x++)
		{
			// Quad corners go bottom left, bottom right, top right, top left, and rows grow down
			// along negative y.
			Vector3 pos = new Vector3(x, -y);
			vertices[4 * tileNo] = pos + new Vector3(0, -1);
			vertices[4 * tileNo + 1] = pos + new Vector3(1, -1);
			vertices[4 * tileNo + 2] = pos + new Vector3(1, 0);
			vertices[4 * tileNo + 3] = pos + new Vector3(0, 0);
			normals[4 * tileNo] = new Vector3(0, 0, -1);
			normals[4 * tileNo + 1] = new Vector3(0, 0, -1);
			normals[4 * tileNo + 2] = new Vector3(0, 0, -1);
			normals[4 * tileNo + 3] = new Vector3(0, 0, -1);
			// Starts every quad at atlas cell (0.75, 0), the cell GetUV returns for code 15, where
			// all four corners are ground.
			uv[4 * tileNo] = new Vector2(3 * 0.25f, 0);
			uv[4 * tileNo + 1] = new Vector2(1, 0);
			uv[4 * tileNo + 2] = new Vector2(1, 0.25f);
			uv[4 * tileNo + 3] = new Vector2(3 * 0.25f, 0.25f);

			triangles[6 * tileNo] = 4 * tileNo;
			triangles[6 * tileNo + 1] = 4 * tileNo + 2;
			triangles[6 * tileNo + 2] = 4 * tileNo + 1;
			triangles[6 * tileNo + 3] = 4 * tileNo;
			triangles[6 * tileNo + 4] = 4 * tileNo + 3;
			triangles[6 * tileNo + 5] = 4 * tileNo + 2;

			tileNo++;
		}

		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.uv = uv;
		mesh.triangles = triangles;
	}

	/// <summary>
	/// Row-major flags at y * FieldColumns + x, one cell smaller each way than the quad grid,
	/// because each quad is centred on the corner where four field cells meet.
	/// </summary>
	private bool[] lavaTiles;
	private const int FieldRows = 6;
	private const int FieldColumns = 10;

	protected override void Initialize()
	{
		lavaTiles = new bool[FieldRows * FieldColumns];
		Stage.LevelStartedEvent += StageOnLevelStartedEvent;
		Stage.LevelEndedEvent += StageOnLevelEndedEvent;
	}

	protected override void Shutdown()
	{
		Stage.LevelStartedEvent -= StageOnLevelStartedEvent;
		Stage.LevelEndedEvent -= StageOnLevelEndedEvent;
	}

	private void StageOnLevelEndedEvent(LevelDesc levelDesc, LevelEndType type)
	{
		// keep lava for retry
		if (type == LevelEndType.Retry)
		{
			return;
		}
		if (lava != null)
		{
			PoolService.Destroy(mesh);
			mesh = null;
			PoolService.Destroy(lava);
			lava = null;
		}
	}

	private void StageOnLevelStartedEvent(LevelDesc levelDesc)
	{
		if (lava != null)
		{
			return;
		}

		Object template = Resources.Load(lavaPrefabPath, typeof(GameObject));
		lava = Instantiate(template) as GameObject;
		if (lava != null)
		{
			mesh = lava.GetComponent<MeshFilter>().mesh;
			UpdateMesh();
			lava.transform.position = new Vector3(-5.5f, 3.5f, ZSorter.GetLavaZ());
			lava.transform.parent = AssetHelper.GetGroup("Tiles");
		}
	}

	private bool IsGround(int x, int y)
	{
		// Cells outside the field count as ground, so border quads show edges instead of reading
		// past the array.
		if (x < 0 || x > 9 || y < 0 || y > 5)
		{
			return true;
		}
		return !lavaTiles[y * FieldColumns + x];
	}

	/// <summary>
	/// For example, a lone lava cell at (2, 1) clears only RB for quad (2, 1), giving code 13.
	/// </summary>
	private byte GetCode(int x, int y)
	{
		byte code = 0;
		if (IsGround(x - 1, y - 1)) code |= LT;
		if (IsGround(x, y - 1)) code |= RT;
		if (IsGround(x - 1, y)) code |= LB;
		if (IsGround(x, y)) code |= RB;
		return code;
	}

	/// <summary>
	/// Code 13 gives ix 1 and iy 3, so its cell starts at (0.25, 0); the atlas rows are counted
	/// from the top.
	/// </summary>
	private Vector2 GetUV(byte code)
	{
		int ix = code % 4;
		int iy = code / 4;
		return new Vector2(ix * 0.25f, 0.75f - iy * 0.25f);
	}

	private void UpdateUV()
	{
		if (mesh == null)
		{
			return;
		}

		int tileNo = 0;
		for (int y = 0; y < Rows; y++)
		for (int x = 0; x < Columns; x++)
		{
			byte code = GetCode(x, y);
			Vector2 v = GetUV(code);
			uv[4 * tileNo] = new Vector2(v.x, v.y);
			uv[4 * tileNo + 1] = new Vector2(v.x + 0.25f, v.y);
			uv[4 * tileNo + 2] = new Vector2(v.x + 0.25f, v.y + 0.25f);
			uv[4 * tileNo + 3] = new Vector2(v.x, v.y + 0.25f);
			tileNo++;
		}
		mesh.uv = uv;
	}

	public void SetLavaTile(Grid grid, bool value)
	{
		// The grid position must lie inside the 10 by 6 field, and every quad's UVs are rebuilt
		// each time.
		lavaTiles[grid.y * FieldColumns + grid.x] = value;
		UpdateUV();
	}
}
