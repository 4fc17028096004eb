/*
 * Area entity that lives for Desc.Duration on a pausable coroutine and then asks the stage to
 * destroy it. Its area reaches Desc.Extents cells from Grid on each axis.
 */
using System.Collections;
using UnityEngine;

public class Gas : Entity
{
	public GasDesc Desc
	{
		get { return base.Desc as GasDesc; }
	}

    /// <summary>
    /// Grid (4,3) with Extents (1,2) gives AreaMin (3,1) and AreaMax (5,5), a 3×5 block.
    /// </summary>
    public Grid AreaMin
    {
        get { return new Grid(Grid.x - Desc.Extents.x, Grid.y - Desc.Extents.y); }
    }

    public Grid AreaMax
    {
        get { return new Grid(Grid.x + Desc.Extents.x, Grid.y + Desc.Extents.y); }
    }

    protected override float GetZ(int gridX, int gridY)
    {
        return ZSorter.GetFrontLayerZ(gridY + Desc.Extents.y);
    }

    protected override void Start()
	{
		base.Start();

		StartPausableCoroutine(Loop());
	}

	private IEnumerator Loop()
	{
		yield return WaitForSeconds(Desc.Duration);

		Stage.Instance.DestroyGas(this);
	}
}
