/*
 * Keeps an enclosing layout correct when this object is shown or hidden: on enable and on disable
 * it repositions every layout component cached from its content object. Reset, run in the editor,
 * searches from this object upward for a stretch grid layout, a UILayout, a UIFlow, a UIGrid or a
 * UITable, in that order. It takes the first owner found as content, falling back to this object,
 * and then caches the components. Awake fills any reference still empty, and ExecuteInEditMode
 * makes all of this run in the editor too.
 */
using UnityEngine;

namespace LorbeLia.UI
{
	[ExecuteInEditMode]
	public class RepositionGridOnToggle : MonoBehaviour
	{
		[SerializeField]
		private GameObject content;

		/// <summary>
		/// The cached components are serialized but hidden, so lookups done in Reset are saved with
		/// the object.
		/// </summary>
		[SerializeField]
		[HideInInspector]
		private StretchGridLayout gridLayout;

		[SerializeField]
		[HideInInspector]
		private UITable table;

		[HideInInspector]
		[SerializeField]
		private UIGrid grid;

		[SerializeField]
		[HideInInspector]
		private UILayout layout;

		[HideInInspector]
		[SerializeField]
		private UIFlow flow;

		public GameObject Content
		{
			get
			{
				return this.content;
			}
			set
			{
				this.content = value;
			}
		}

		public void Reset()
		{
			Component component = NGUITools.FindInParents<StretchGridLayout>(base.gameObject);
			if (component != null)
			{
				this.Content = component.gameObject;
			}
			else
			{
				component = NGUITools.FindInParents<UILayout>(base.gameObject);
				if (component != null)
				{
					this.Content = component.gameObject;
				}
				else
				{
					// The flow is stored directly here, so Initialize keeps it instead of looking
					// it up on the content.
					this.flow = NGUITools.FindInParents<UIFlow>(base.gameObject);
					if (this.flow != null)
					{
						this.Content = this.flow.gameObject;
					}
					else
					{
						component = NGUITools.FindInParents<UIGrid>(base.gameObject);
						if (component != null)
						{
							this.Content = component.gameObject;
						}
						else
						{
							component = NGUITools.FindInParents<UITable>(base.gameObject);
							if (component != null)
							{
								this.Content = component.gameObject;
							}
							else
							{
								this.Content = base.gameObject;
							}
						}
					}
				}
			}
			this.Initialize();
		}

		private void Initialize()
		{
			if (this.Content != null)
			{
				// Only empty slots are filled, so references that are already serialized stay as
				// they are.
				if (this.gridLayout == null)
				{
					this.gridLayout = this.Content.GetComponent<StretchGridLayout>();
				}
				if (this.grid == null)
				{
					this.grid = this.Content.GetComponent<UIGrid>();
				}
				if (this.table == null)
				{
					this.table = this.Content.GetComponent<UITable>();
				}
				if (this.layout == null)
				{
					this.layout = this.Content.GetComponent<UILayout>();
				}
				if (this.flow == null)
				{
					this.flow = this.Content.GetComponent<UIFlow>();
				}
			}
		}

		public void Awake()
		{
			this.Initialize();
		}

		public void OnEnable()
		{
			this.Reposition();
		}

		public void OnDisable()
		{
			this.Reposition();
		}

		/// <summary>
		/// Each cached layout type is repositioned, so content that carries several of them updates
		/// all of them.
		/// </summary>
		private void Reposition()
		{
			if (this.gridLayout != null)
			{
				this.gridLayout.Reposition();
			}
			if (this.table != null)
			{
				this.table.Reposition();
			}
			if (this.grid != null)
			{
				this.grid.Reposition();
			}
			if (this.layout != null)
			{
				this.layout.Reposition();
			}
			if (this.flow != null)
			{
				this.flow.Reposition();
			}
		}
	}
}
