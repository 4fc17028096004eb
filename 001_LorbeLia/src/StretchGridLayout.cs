using System;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Explicitly positions child objects in a grid, like UIGrid, but automatically finds the cell size to fit in the available area.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Stretch Grid Layout")]
[ExecuteInEditMode]
public class StretchGridLayout : UILayout
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}
	
	[SerializeField]
	private UIPanel panel;
	
	[SerializeField]
	private Arrangement	arrangement				= Arrangement.Horizontal;

	[SerializeField]
	private int maxPerLine 						= 0;

	[SerializeField]
	private Vector2 cellSize;
	
	private Vector2 CurrentCellSize { get; set; }

	[SerializeField]
	private bool animateSmoothly 				= false;

	[SerializeField]
	private List<GameObject> items = new List<GameObject>();

	[SerializeField] 
	public GameObjectSort sorter;

	[SerializeField] 
	private CenterOnItem centerOnItem;

	[SerializeField] 
	private UIScrollView draggablePanel;

	[SerializeField]
	private bool hideInactive = true;

	[SerializeField]
	private bool centered = false;
	
	[SerializeField]
	private bool stretch = false;

	[SerializeField]
	private int maxItems = -1;
	#region Public Properties

	/// <summary>
	/// The current Scroll View Draggable panel.
	/// </summary>
	public UIScrollView DraggablePanel
	{
		get { return draggablePanel; }
	}

	/// <summary>
	/// The total size of the table.
	/// </summary>
	public override Vector2 Size { 
		// Uses the serialized cellSize, not the stretched size; the height is fractional for
		// partial rows, and a maxPerLine of 0 makes it divide by zero.
		get { return new Vector2(cellSize.x*maxPerLine, (items.Count/(float)maxPerLine)*cellSize.y); }
	}
	
	public Vector2 MaxSize {
		get { 
			if(panel == null) panel =  NGUITools.FindInParents<UIPanel> (GameObject);
			// Needs a UIPanel above this object; otherwise this throws.
			return new Vector2 (panel.finalClipRegion.z, panel.finalClipRegion.w); 
		}
	}

	/// <summary>
	/// The arranged items.
	/// </summary>
	public List<GameObject> Items
	{
		get { return items; }
	}

	/// <summary>
	/// Gets or sets the cell size.
	/// </summary>
	/// <value>The cell size.</value>
	public Vector2 CellSize
	{
		get { return cellSize; }
		set { cellSize = value; }
	}
	#endregion

	/// <summary>
	/// Resets the defaults.
	/// </summary>
	public void Reset(){
		sorter = GetComponent<GameObjectSort>();
		centerOnItem = GetComponent<CenterOnItem>();
		draggablePanel = NGUITools.FindInParents<UIScrollView>(GameObject);
		panel = NGUITools.FindInParents<UIPanel>(GameObject);
	}
	/// <summary>
	/// Subscribes to panel geometry changes when stretching.
	/// </summary>
	public void Start(){
		if(stretch){
			if(panel == null) panel = NGUITools.FindInParents<UIPanel>(GameObject);
			panel.onGeometryUpdated += this.PanelChanged;
		}
	}

	private void PanelChanged(){
		Reposition();
	}
	/// <summary>
	/// Enable this instance, depending upon predetermined values.
	/// </summary>
	public void OnEnable()
	{
		Reposition();
	}
	
	/// <summary>
	/// Position the activeElements.
	/// </summary>
	public override void Reposition(){
		var column = 0;
		var row = 0;
		// Inactive items are left out of centering when hideInactive is set, so the grid closes up
		// gaps.
		var count =  hideInactive ? ItemCount : items.Count;

		// A non-negative maxItems sets the count used for centering; in stretch mode it is
		// recomputed inside the call.
		var startingPosition = CalculateStartingPosition(maxItems >= 0 ? maxItems : count);

		if(sorter){
			// Sorted before placing, so the list order sets the positions.
			sorter.Sort(items);
		}
		
		for(var i = 0; i < items.Count; ++i){
			var go = items[i];
			if(hideInactive && NGUITools.GetActive(go) == false) continue;
			
			float z = go.transform.localPosition.z;
			var currentPosition = arrangement == Arrangement.Horizontal
				? startingPosition + new Vector3(CurrentCellSize.x * column, -CurrentCellSize.y * row, z)
				: startingPosition + new Vector3(CurrentCellSize.x * row, -CurrentCellSize.y * column, z);
			// Springs only in play mode and only when the move is at least 0.01 units; otherwise
			// the item snaps.
			if(animateSmoothly && Application.isPlaying && Vector3.SqrMagnitude(go.transform.localPosition - currentPosition) >= 0.0001f){
				var tweenPosition = SpringPosition.Begin(go, currentPosition, 15);
				tweenPosition.updateScrollView = true;
				tweenPosition.ignoreTimeScale = true;
			} else {
				go.transform.localPosition = currentPosition;
			}
			
			// A maxPerLine of 0 or less means one endless line.
			if(++column >= maxPerLine && maxPerLine > 0)
			{
				column = 0;
				++row;
			}
		}
		
		if(draggablePanel != null) {
			draggablePanel.UpdateScrollbars(true);
		}
		if(centerOnItem != null && centerOnItem.enabled){
			centerOnItem.Recenter();
		}
	}
	
	private int ItemCount {
		get { return ActiveItems.ItemCount();}
	}
	
	private List<GameObject> ActiveItems {
		get { return items.FindAll(NGUITools.GetActive);}
	}
	
	/// <summary>
	/// Destroys the items immediately.
	/// </summary>
	public void DestroyItemsImmediate (){
		for(var i = 0; i < items.Count; i++) {
			GameObject go = items[i]; 
			if(go != null) {
				DestroyImmediate(go);
			}
		}
		items.Clear();
	}

	/// <summary>
	/// Destroys the items.
	/// </summary>
	public void DestroyItems (){
		for(var i = 0; i < items.Count; i++) {
			GameObject go = items[i]; 
			if(go != null) {
				PoolService.Destroy(go);
			}
		}
		items.Clear();
	}

	/// <summary>
	/// Pools the items providing another prefab as prefab for pooling.
	/// </summary>
	/// <param name="itemPrefab">The prefab to be used by the pooling service</param>
	public void PoolItems(GameObject itemPrefab) {		
		for(var i = 0; i < items.Count; i++) {
			GameObject go = items[i]; 
			if(go != null) {
				PoolService.Put(itemPrefab, go);
			}
		}
		items.Clear();
	}

	/// <summary>
	/// The starting position for the items that Reposition places.
	/// </summary>
	public override Vector3 CalculateStartingPosition()
	{
		return CalculateStartingPosition(maxItems >= 0 ? maxItems : (hideInactive ? ItemCount : items.Count));
	}

	/// <summary>
	/// Calculates the starting position.
	/// </summary>
	/// <returns>The starting position.</returns>
	private Vector3 CalculateStartingPosition (int count)
	{
		// Stretch overwrites the serialized maxItems and widens cells to fill the panel. Example:
		// width 500 with cell 120 gives 4 cells of 125. A width below one cell makes maxItems 0
		// and the division gives infinity.
		if(stretch){
			Vector2 maxSize = MaxSize;
			if(arrangement == Arrangement.Horizontal && maxSize.x != 0){
				maxItems =  Mathf.FloorToInt(maxSize.x / cellSize.x);
				CurrentCellSize = new Vector2(maxSize.x / maxItems, cellSize.y);
			}
			if(arrangement == Arrangement.Vertical && maxSize.y != 0){
				maxItems = Mathf.FloorToInt(maxSize.y / cellSize.y);
				CurrentCellSize = new Vector2(cellSize.x, maxSize.y / maxItems);
			}
		}else{
			CurrentCellSize = cellSize;
		}
		if(centered)
		{
			// A partial single line is centered on its own width; with no limit all items form one
			// row.
			int _maxPerLine = (count > maxPerLine && maxPerLine != 0) ? maxPerLine : count;
			int rows = (maxPerLine > 0) ? Mathf.CeilToInt((float)count/(float)maxPerLine) : 1;
			
			var x = _maxPerLine > 0 ? _maxPerLine * CurrentCellSize.x : CurrentCellSize.x;
			var y = rows > 0 ? rows * CurrentCellSize.y : CurrentCellSize.y;
			if(arrangement == Arrangement.Horizontal){
				// Both arrangements use the same offset: the first cell center is moved by half
				// the total span.
				return new Vector3((CurrentCellSize.x / 2) + (-(x / 2)), -(CurrentCellSize.y / 2) + (y / 2));
			} 
			if(arrangement == Arrangement.Vertical){
				return new Vector3((CurrentCellSize.x / 2) + (-(x / 2)), -(CurrentCellSize.y / 2) + (y / 2));
			}
		}
		
		return Vector3.zero;
	}
	#region Editor functions
	public void Update(){
		if (Application.isEditor && !Application.isPlaying) {
			Reposition();
		}
	}

	/// <summary>
	/// Used in the editor to draw the boundaries of the arranged cells.
	/// </summary>
	public void OnDrawGizmosSelected() {
		Gizmos.matrix = Transform.localToWorldMatrix;
		
		var column = 0;
		var row = 0;
		// With no limit, 15 preview cells are drawn.
		int _maxItems = (maxItems >= 0 ? maxItems : 15);
		var startingPosition = CalculateStartingPosition(_maxItems);
		
		for(var i = 0; i < _maxItems; ++i){
			float z = 0f;
			Gizmos.DrawWireCube(startingPosition + new Vector3(CurrentCellSize.x * column, -CurrentCellSize.y * row, z), CurrentCellSize);
			if(++column >= maxPerLine && maxPerLine > 0)
			{
				column = 0;
				++row;
			}
		}
	}
	#endregion
	#region Item Adding and Removing

	/// <summary>
	/// Adds the item.
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="item">Item.</param>
	public GameObject AddItem(GameObject item){
		items.Add(item);
		return item;
	}

	/// <summary>
	/// Removes the item.
	/// </summary>
	/// <returns><c>true</c>, if item was removed, <c>false</c> otherwise.</returns>
	/// <param name="item">Item.</param>
	public bool RemoveItem(GameObject item){
		return items.Remove(item);
	}

	/// <summary>
	/// Removes the index.
	/// </summary>
	/// <param name="i">The index.</param>
	public void RemoveIndex(int i){
		items.RemoveAt(i);
	}

	/// <summary>
	/// Creates the item.
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="prefab">Prefab.</param>
	public GameObject CreateItem(GameObject prefab){
		var item = NGUITools.AddChild(GameObject, prefab);
		item.layer = prefab.layer;
		items.Add(item);
		return item;
	}

	/// <summary>
	/// Creates the item from pool.
	/// </summary>
	/// <returns>The item from pool.</returns>
	/// <param name="prefab">Prefab.</param>
	public GameObject CreateItemFromPool(GameObject prefab){
		var item = PoolService.Get(prefab, Transform);
		item.layer = prefab.layer;
		items.Add(item);
		return item;
	}

	/// <summary>
	/// Creates the item.
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="prefab">Prefab.</param>
	/// <typeparam name="TComponent">The 1st type parameter.</typeparam>
	public TComponent CreateItem<TComponent>(GameObject prefab) where TComponent : Component {
		var item = CreateItem(prefab);
		var component = item.GetComponent<TComponent>();
		
		if (component == null) {
			component = item.GetComponentInChildren<TComponent> ();
		}
		
		return component;
	}

	/// <summary>
	/// Creates the item from pool.
	/// </summary>
	/// <returns>The item from pool.</returns>
	/// <param name="prefab">Prefab.</param>
	/// <typeparam name="TComponent">The 1st type parameter.</typeparam>
	public TComponent CreateItemFromPool<TComponent>(GameObject prefab) where TComponent : Component {
		var item = CreateItemFromPool(prefab);
		var component = item.GetComponent<TComponent>();
		
		if (component == null) {
			component = item.GetComponentInChildren<TComponent> ();
		}
		
		return component;
	}

	/// <summary>
	/// Destroys the item.
	/// </summary>
	/// <returns><c>true</c>, if item was destroyed, <c>false</c> otherwise.</returns>
	/// <param name="find">Find.</param>
	public bool DestroyItem (Predicate<GameObject> find)
	{
		var item = FindItem(find);
		return DestroyItem(item);
	}

	/// <summary>
	/// Destroys the item.
	/// </summary>
	/// <returns><c>true</c>, if item was destroyed, <c>false</c> otherwise.</returns>
	/// <param name="item">Item.</param>
	public bool DestroyItem (GameObject item)
	{
		// Only items in this list are removed and pooled; returns false for null or unknown items.
		if (item != null && items.Remove(item)) {
			PoolService.Destroy(item);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Checks whether this instance contains items that match the given predicate.
	/// </summary>
	/// <returns><c>true</c> if this instance contains item; otherwise, <c>false</c>.</returns>
	/// <param name="predicate">Predicate.</param>
	public bool ContainsItem(Func<GameObject,bool> predicate)
	{
		for (int i = 0; i < items.Count; i++) {
			var item = items[i]; 
			if (predicate(item))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Scrolls to item.
	/// </summary>
	/// <param name="item">Item.</param>
	public void ScrollToItem(GameObject item){
		CenterOnItem.ScrollToObject(item, draggablePanel, Vector3.zero, 10f);
	}
	#endregion
	#region Search Methods
	/// <summary>
	/// Finds the item.
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="match">Match.</param>
	public GameObject FindItem(Predicate<GameObject> match){
		return items.Find(match);
	}

	/// <summary>
	/// Finds the item.
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="match">Match.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public T FindItem<T>(Predicate<T> match)  where T : Component {
		return items.FindComponent(match);
	}
	/// <summary>
	/// Destroys items that match a particular predicate
	/// </summary>
	/// <param name="predicate">Predicate to match</param>
	public void DestroyItems(Predicate<GameObject> predicate){
		List<GameObject> list = items.FindAll(predicate);
		// Goes backwards so removals do not shift the items still to visit.
		for (var i = items.Count - 1; i >= 0; i--) {
			GameObject go = items[i];
			if (list.Contains(go)) {
				DestroyItem(go);
			}
		}
		
	}
	/// <summary>
	/// Clear the items list.
	/// </summary>
	public void Clear(){
		items.Clear();
	}
	#endregion
}
