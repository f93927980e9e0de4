/*
 * Builds resource paths and loads prefabs, sprites, animations and audio from Resources, with a
 * pool of inactive GameObjects keyed by name. LoadPrefab and CreateGameObject take from the pool
 * first. DestroyGameObject parks objects under a hidden child, using the name the loader assigned
 * as the pool key.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Scripts.Manager {
	public class ResourceManager:MonoBehaviour {
		public static string LibraryTabHeroe = "Home/library_tab_heroe";
		public static string LibraryTabItem = "Home/library_tab_item";
		public static string LibraryTabMonster = "Home/library_tab_monster";

		public static string GetHeroIcon(string level)
		{
			return "Hero/" + level + "/standby/1";
		}
		public static List<string> GetHeroStandby(string level)
		{
			var list = new List<string> ();
			list.Add ("Hero/" + level + "/standby/2");
			list.Add ("Hero/" + level + "/standby/1");
			return list;
		}
		/// <summary>
		/// Paths run from count down to 1: a count of 3 gives action/3, action/2, action/1.
		/// </summary>
		public static List<string> GetHeroAttackPath(string level, int count)
		{
			var list = new List<string> ();
			for (var i = count; i > 0; i--) {
				list.Add ("Hero/" + level + "/action/" + i);
			}
            return list;
		}
		public static string GetMonsterIcon(string name, bool needRead = false)
		{
			if (needRead) {
				return "MonsterRead/" + name + "01w";
			}
			return "Vallevel/" + name + "/" + name + "01w";
		}
		public static string GetItemIcon(string name, bool needRead = false)
		{
			if (needRead) {
				return "ItemRead/" + name;
			}
			return "Item/" + name;
		}
		/// <summary>
		/// Frame 02w comes before 01w, matching the 2-then-1 order of GetHeroStandby.
		/// </summary>
		public static List<string> GetMonsterStandby(string name)
		{
			var list = new List<string> ();
			list.Add ("Vallevel/" + name + "/" + name + "02w");
			list.Add ("Vallevel/" + name + "/" + name + "01w");
			return list;
		}
		public static string GetBossIcon(string name)
		{
			return "Boss/" + name + "/standby/" + name + "01w";
		}
		public static List<string> GetBossStandby(string name)
		{
			var list = new List<string> ();
			list.Add ("Boss/" + name + "/standby/" + name + "02w");
			list.Add ("Boss/" + name + "/standby/" + name + "01w");
			return list;
		}

		void Awake()
		{
			RefManager.resourceManager = this;
			// Pooled objects are parented under this child of the manager's own object.
			_cachePoolObject = CreateGameObject ("cachePoolObject");
			_cachePoolObject.transform.SetParent (this.gameObject.transform);
		}

		/// <summary>
		/// LoadPrefab and CreateGameObject share this pool, keyed only by object name.
		/// </summary>
		private Dictionary<string, List<GameObject>> _cacheObjects = new Dictionary<string, List<GameObject>> ();
		private GameObject _cachePoolObject;
		public GameObject LoadPrefab(string name)
		{
			GameObject go;
			if (_cacheObjects.ContainsKey (name)) {
				go = _cacheObjects [name] [0];
				if (_cacheObjects [name].Count == 1) {
					_cacheObjects.Remove (name);
				} else {
					_cacheObjects [name].Remove (go);
				}
				go.SetActive (true);
				go.SendMessage ("RefashPage", SendMessageOptions.DontRequireReceiver);
			} else {
				go = Instantiate (Resources.Load ("Prefabs/" + name) as GameObject);
				go.SetActive (true);
			}
			// Setting the name to the requested key lets DestroyGameObject pool the object under
			// that same name.
			go.name = name;
			return go;
		}

		public T LoadPrefab<T>(string name)
		{
			var go = LoadPrefab (name);
			// Returns null when the prefab has no component of type T.
			return go.GetComponent<T>();
		}

		public void DestroyGameObject(GameObject obj, bool cache = true){
			if (!cache) {
				Destroy (obj);
				return;
			}
			if (_cacheObjects.ContainsKey (obj.name)) {
				_cacheObjects [obj.name].Add (obj);
			} else {
				_cacheObjects.Add (obj.name, new List<GameObject> (){ obj });
			}
			// Parented to the pool holder with worldPositionStays false, then deactivated until a
			// loader reuses it.
			obj.transform.SetParent (_cachePoolObject.transform, false);
			obj.SetActive (false);
		}

		public T CreateGameObject<T>(string name, bool cache = true) where T : Component{
			var obj = CreateGameObject (name, cache);
			T t = obj.GetComponent<T> ();
			if (t != null) {
				return t;
			}
			// An existing component is returned as is and one is added only when missing, so
			// reused pooled objects do not get duplicates.
			return obj.AddComponent<T> ();
		}
		public GameObject CreateGameObject(string name, bool cache = true){
			GameObject obj = null;
			// With cache false a new empty GameObject is always made, even when pooled ones exist.
			if (_cacheObjects.ContainsKey (name) && cache) {
				obj = _cacheObjects [name] [0];
				if (_cacheObjects [name].Count == 1) {
					_cacheObjects.Remove (name);
				} else {
					_cacheObjects [name].Remove (obj);
				}
				obj.SetActive (true);
				obj.SendMessage ("Refresh", SendMessageOptions.DontRequireReceiver);
			} else {
				obj = new GameObject ();
				obj.SetActive (true);
			}
			obj.name = name;
			return obj;
		}

		private Dictionary<string, Sprite> _spriteCache = new Dictionary<string, Sprite> ();

		public Sprite LoadLocalSprite(string path)
		{
			if (_spriteCache.ContainsKey (path)) {
				return _spriteCache [path];
			}
			var spriteObj = LoadPrefab ("Images/" + path);
			var spriteRenderer = spriteObj.GetComponent<SpriteRenderer> ();
			// The instance is needed only for its sprite. Destroy takes effect at the end of the
			// frame, so the renderer can still be read after this call.
			Destroy (spriteObj);
			if (spriteRenderer != null) {
				Sprite sprite = spriteRenderer.sprite;
				_spriteCache.Add (path, sprite);
				return sprite;
			}
			// A missing renderer is not cached, so such a path is loaded again on each call.
			return null;
		}

		//动画路径
		private string animationPath = "Anim/";
		//声音路径
		private string audioPath = "Audio/";

		public AnimationClip LoadAnimation(string path)
		{
			// The direct cast throws InvalidCastException when the asset at this path is not an
			// AnimationClip; a missing asset gives null.
			return (AnimationClip)Resources.Load (animationPath + path);
		}

		public AudioClip LoadAudio(string path)
		{
			return (AudioClip)Resources.Load (audioPath + path);
		}

	}
}
