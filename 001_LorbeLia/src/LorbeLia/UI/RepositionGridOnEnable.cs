/*
 * Repositions the parent stretch grid layout, found when the component is reset in the editor,
 * whenever this object is enabled.
 */
using UnityEngine;

namespace LorbeLia.UI
{
	public class RepositionGridOnEnable : MonoBehaviour
	{
		[SerializeField]
		private StretchGridLayout grid;

		public void Reset()
		{
			this.grid = NGUITools.FindInParents<StretchGridLayout>(base.gameObject);
		}

		public void OnEnable()
		{
			this.grid.Reposition();
		}
	}
}
