/*
 * On Awake, sets the render queue of each non-null listed material to its group's queue value and
 * then destroys this component. Null material entries are skipped.
 */
using UnityEngine;

public class RenderQueueSorter : MonoBehaviour
{
	[System.Serializable]
	public class QueueGroup
	{
		public int queue;
		public Material[] materials;
	}

	public QueueGroup[] queueGroups;

	private static bool queuesSet = false;
	
	void Awake()
	{
		if(queuesSet)
		{
			Destroy(this);
			return;
		}
		
		for(int i = 0; i < queueGroups.Length; i++)
		{
			QueueGroup queueGroup = queueGroups[i];
			
			for(int j = 0; j < queueGroup.materials.Length; j++)
			{
				if(queueGroup.materials[j] != null)
				{
					queueGroup.materials[j].renderQueue = queueGroup.queue;
				}
			}
		}

		Destroy(this);
	}
}
