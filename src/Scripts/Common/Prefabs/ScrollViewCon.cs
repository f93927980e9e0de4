/*
 * Wraps a Unity ScrollRect whose content is a GridLayoutGroup, setting scroll direction, grid
 * constraint and spacing, and tracking the GameObjects placed in the grid. Awake caches the
 * ScrollRect and Start subscribes to its value changes, so InitData fails with a
 * NullReferenceException if it runs before Awake. AddObject parents items under the grid and
 * records them in loadedObjects. RemoveObject and ClearObject destroy items through the resource
 * manager and drop them from that list. InitPage registers a callback that fires whenever the
 * scroll position passes breakPoint.
 */
using System.Collections.Generic;
using Scripts.Manager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Scripts.Common.Prefabs;

namespace Scripts.Common.Prefabs
{
    public class ScrollViewCon : MonoBehaviour
    {
        public Scrollbar         scrollBarVer;
        public Scrollbar         scrollBarHor;
        public Image             scrollBarImg;
        public GridLayoutGroup   scrollContent;

        private ScrollRect       _scrollRect;

        private int              perLineCount;

        /// <summary>
        /// Passed to the page callback as is. No method here changes it, and AddObject leaves it
        /// alone, so the owner must keep it current.
        /// </summary>
        public int               loadedCount;

        public float             breakPoint = 0.8f;


        public delegate void PageBPCallback( int loadedCount);
        private PageBPCallback pageBPCallback;

		private List<GameObject> loadedObjects  = new List<GameObject>();


        /// <summary>
        /// Loads the ScollView prefab through the resource manager. Grid settings come from a later
        /// InitData call on the returned component.
        /// </summary>
        public static ScrollViewCon CreateScrollView(Vector2 cellSize,Vector2 spacing,int perLineCount = 0,List<GameObject>objs = null)
        {
			ScrollViewCon scrollView = RefManager.resourceManager.LoadPrefab<ScrollViewCon>( "ScollView" );
            return scrollView;
        }
        /// <summary>
        /// scrollView init
        /// if horizlonal execute
        ///     constraintCount is the number of lines
        /// </summary>
        /// <param name="cellSize">cell's size (necessarily)</param>
        /// <param name="spacing">scroll's inside space its option input zero </param>
        /// <param name="scrollType">vertical or horizonatal</param>
        /// <param name="objs"></param>
        /// <param name="perLineCount">diplaying objects</param>
        public void InitData(Vector2 cellSize, Vector2 spacing, Vector2 scrollType, int perLineCount = 0, List<GameObject>objs = null)
        {
            // x is compared as a float and y after truncation to int, so y = 1.5 still enables
            // vertical while x = 1.5 does not. Both directions can be on at once.
            _scrollRect.horizontal          = scrollType.x == 1 ? true : false;
            _scrollRect.vertical            = (int)scrollType.y == 1 ? true : false;

            scrollBarVer.gameObject.SetActive(_scrollRect.vertical);
            scrollBarHor.gameObject.SetActive(_scrollRect.horizontal);

            scrollContent.spacing           = spacing;
            scrollContent.cellSize          = cellSize;
            this.perLineCount               = perLineCount;

            // A non-null list replaces all current items: the old ones are destroyed first, and an
            // empty list simply clears the grid.
            if (objs != null)
			{
                ClearObject();
                AddObject(objs);
            }
            
			// Zero items per line lets the grid flow freely. Otherwise the vertical branch wins
			// when both directions are on, and the else branch also takes the case where neither
			// is on.
			if (this.perLineCount == 0) 
			{
				scrollContent.constraint = GridLayoutGroup.Constraint.Flexible;
			} 
			else if (_scrollRect.vertical == true)
			{
				scrollContent.constraint       = GridLayoutGroup.Constraint.FixedColumnCount;
				scrollContent.constraintCount  = this.perLineCount;
				var rect                       = scrollContent.GetComponent<RectTransform> ();
				if (_scrollRect.vertical == true && spacing == Vector2.zero) 
				{
					// Zero spacing means spread the cells evenly. A width of 1000 with 3 columns
					// of 200 gives (1000 - 600) / 4 = 100 on both axes. Cells wider than the
					// content give a negative gap.
					var spaceX                 =  (rect.rect.width - this.perLineCount * cellSize.x) / ( this.perLineCount + 1);
					scrollContent.spacing      = new Vector2(spaceX,spaceX);
				}
			} 
			else
			{
				scrollContent.constraint       = GridLayoutGroup.Constraint.FixedRowCount;
				scrollContent.constraintCount  = this.perLineCount;
				var rect                       = scrollContent.GetComponent<RectTransform> ();
				// When neither direction is on, this check is false and the zero spacing passed in
				// is kept.
				if (_scrollRect.horizontal == true && spacing == Vector2.zero) 
				{
					var spaceY                 =  (rect.rect.height - this.perLineCount * cellSize.y) / ( this.perLineCount + 1);
					scrollContent.spacing      = new Vector2(spaceY,spaceY);
				}
			}

            // Overwrites any top padding set on the prefab, every time InitData runs.
            scrollContent.padding.top = 50;

			HideBar ( true );

        }
        public void InitPage(PageBPCallback callback,float breakPoint = 0.8f)
        {
            pageBPCallback          = callback;
            // Values from 0 to 1 are compared against the scrolled share of the list: the
            // normalized x, or 1 minus the normalized y, as a vertical list starts at y = 1.
            this.breakPoint         = breakPoint;
        }

        /// <summary>
        /// Passes its argument straight to SetActive on both bars, whatever the scroll direction.
        /// </summary>
        public void HideBar(bool isHide = false)
        {
            scrollBarVer.gameObject.SetActive(isHide);
            scrollBarHor.gameObject.SetActive(isHide);
        }

        void Awake()
        {
            _scrollRect = GetComponent<ScrollRect> ();
            
        }

        void Start()
        {
            _scrollRect.onValueChanged.AddListener( OnValueChanged );
        }

        void OnValueChanged(Vector2 vec)
        {
            if (_scrollRect.vertical == true)
            {
                // A vertical list starts at y = 1, so 1 - y is the share already scrolled. With
                // breakPoint 0.8, y = 0.15 gives 0.85 and fires. It fires on every change past the
                // point, so one drag can call back many times.
                if (1 - vec.y >= breakPoint && pageBPCallback != null)
                {
                    pageBPCallback( loadedCount );
                }
            }
            else
            {
                if (vec.x >= breakPoint && pageBPCallback != null)
                {
                    pageBPCallback( loadedCount );
                }
            }
        }

        public void AddObject(List<GameObject> objs)
        {
            loadedObjects.AddRange( objs );
            foreach( var obj in objs)
            {
                // Passing false keeps the object's local position, rotation and scale instead of
                // its world placement, so the grid lays it out from local values.
                obj.transform.SetParent( scrollContent.transform , false );
            }

        }

        public void AddObject(GameObject obj)
        {
            loadedObjects.Add( obj );
            obj.transform.SetParent(scrollContent.transform,false);
        }

        public void RemoveObject(List<GameObject> objs)
        {
            // Walks backward because ClearObject passes loadedObjects itself. Each Remove takes
            // the element just visited at the end of the list, so lower indices don't shift.
            for( var i = objs.Count - 1; i >= 0 ; i--)
            {
                RefManager.resourceManager.DestroyGameObject( objs[i], true );
                loadedObjects.Remove( objs[i] );
            }

        }

        public void RemoveObject(GameObject obj)
        {
            // Drops the item from tracking before destroying it, so loadedObjects never keeps a
            // reference to a destroyed object.
            loadedObjects.Remove( obj );
            RefManager.resourceManager.DestroyGameObject( obj, true );
            
        }

        public void ClearObject()
        {
            if( loadedObjects != null)
            {
                RemoveObject( loadedObjects );
            }
        }
    }
}
