/*
 * Keeps a stack of open pages and one popup with a stack of hidden contents. Popped pages are
 * deactivated and pooled by name for PushPage to reuse. Page entries carry a PageType name, and
 * PopPage uses it as the stopping point when unwinding. Popup contents pushed over others are
 * hidden and restored in reverse order when the current one is popped. Default dialog contents are
 * reused unless still shown or stacked.
 */
using System;
using UnityEngine;
using Scripts.Home;
using System.Collections.Generic;
using Scripts.Home.PopContent;
using Scripts.Home.Librarys;

namespace Scripts.Manager {
	public class PageManager : MonoBehaviour {
		public enum PageType
		{
			Nothing = 0,
			MainPage = 1
		}

		/// <summary>
		/// Pool of hidden page instances by page name. PushPage(string) takes from it before
		/// loading a prefab, and PopPage returns popped pages to it.
		/// </summary>
		private Dictionary<string,List<GameObject>> _cachePages = new Dictionary<string,List<GameObject>>();
		/// <summary>
		/// Stack of open pages, with the top at the end. Each entry holds the page name and a pair
		/// made of the PageType name and the instance.
		/// </summary>
		private List<KeyValuePair<string, KeyValuePair<string,GameObject>>> _currentPages = new List<KeyValuePair<string,KeyValuePair<string,GameObject>>>();

		private Popup _popup;
		private PopupDefaultContentA _defaultContentA;
		/// <summary>
		/// Popup contents hidden by a later push, newest last. PopPopupPage restores them from the
		/// end.
		/// </summary>
		private List<GameObject> _stackContents = new List<GameObject>();

		void Awake(){
			RefManager.pageManager = this;
		}

		public GameObject PushPage(string pageName, PageType pageType, GameObject fatherObj = null, bool keepPre = true){
			GameObject obj = null;
			if (_cachePages.ContainsKey (pageName)) {
				// Reuses the first pooled instance and removes it from the pool, dropping the key
				// when it was the last one.
				obj = _cachePages [pageName] [0];
				if (_cachePages [pageName].Count == 1) {
					_cachePages.Remove (pageName);
				} else {
					_cachePages [pageName].Remove (obj);
				}
				obj.SetActive (true);
				obj.SendMessage ("RefreshPage", SendMessageOptions.DontRequireReceiver);
			} else {
				obj = RefManager.resourceManager.LoadPrefab (pageName);
				obj.SetActive (true);
			}
			// The old top is popped before the new entry is added, so this pop cannot remove the
			// page just pushed.
			if(!keepPre){
				PopPage (PageType.Nothing);
			}
			_currentPages.Add (new KeyValuePair<string, KeyValuePair<string,GameObject>>(pageName, new KeyValuePair<string,GameObject>( Enum.GetName (typeof(PageType), pageType), obj)));
			if (fatherObj != null) {
				obj.transform.SetParent (fatherObj.transform, false);
			} else {
				obj.transform.SetParent (RefManager.body.transform, false);
			}
			return obj;
		}

		public GameObject PushPage(GameObject childObj, PageType pageType, GameObject fatherObj = null, bool keepPre = true){
			childObj.SetActive (true);
			if(!keepPre){
				PopPage (PageType.Nothing);
			}
			// Entries pushed this way are keyed by the object's name, so once popped, a later
			// PushPage(string) with that name can reuse them.
			_currentPages.Add (new KeyValuePair<string, KeyValuePair<string,GameObject>>(childObj.name, new KeyValuePair<string,GameObject>( Enum.GetName (typeof(PageType), pageType), childObj)));
			if (fatherObj != null) {
				childObj.transform.SetParent (fatherObj.transform, false);
			} else {
				childObj.transform.SetParent (RefManager.body.transform, false);
			}
			return childObj;
		}

		public GameObject PopPage(PageType pageType = PageType.Nothing){
			GameObject obj = null;
			// Walks down from the top and stops at the first entry whose type matches pageType.
			// With PageType.Nothing at most one page is popped, and none when the top is itself
			// tagged Nothing. Example: with the stack [A MainPage, B Nothing, C Nothing],
			// PopPage(MainPage) pops C and B, stops at A and returns A.
			for(int i =_currentPages.Count-1;i >= 0;i--){
				if (_currentPages.Count == 0 || _currentPages [i].Value.Key.Equals (Enum.GetName (typeof(PageType), pageType)))
					break;
				KeyValuePair<string, KeyValuePair<string,GameObject>> keyPair = _currentPages [i];
				if (_cachePages.ContainsKey (keyPair.Key)) {
					_cachePages [keyPair.Key].Add (keyPair.Value.Value);
				} else {
					_cachePages.Add (keyPair.Key, new List<GameObject> (){ keyPair.Value.Value });
				}
				_currentPages.Remove (keyPair);
				keyPair.Value.Value.SetActive (false);
				keyPair.Value.Value.transform.SetParent (null, false);
				if (_currentPages.Count > 0) {
					// The returned object is the entry now on top; it stays null when nothing was
					// popped or the stack became empty.
					obj = _currentPages [i-1].Value.Value;
				}
				if (pageType == PageType.Nothing) {
					break;
				}
			}
			return obj;
		}

		/// <summary>
		/// Returns the top unchanged if it already has this name. Otherwise, with the stack [A
		/// MainPage] and a MainPage switch to X, PopPage(MainPage) stops at A at once. PushPage
		/// with keepPre false then pops A, leaving [X MainPage].
		/// </summary>
		public GameObject SwitchToPage(string pageName, PageType pageType, GameObject fatherObj = null){
			if (_currentPages.Count > 0) {
				if (_currentPages [_currentPages.Count - 1].Key.Equals (pageName)) {
					return _currentPages [_currentPages.Count - 1].Value.Value;
				}
			}
			PopPage (pageType);
			return PushPage (pageName, pageType, fatherObj, false);
		}

		public Popup PushPopupPage(GameObject contentObj){
			if (_popup == null) {
				_popup = RefManager.resourceManager.LoadPrefab<Popup> ("Popup");
				// The single Popup is created on first use under the object tagged MainScreen;
				// later calls reuse it.
				_popup.transform.SetParent (GameObject.FindGameObjectWithTag ("MainScreen").transform, false);
			}
			_popup.gameObject.SetActive (true);
			if (_popup.contentObj != null) {
				_popup.contentObj.SetActive (false);
				// The shown content is hidden and stacked rather than destroyed, so popping the
				// new content shows it again.
				_stackContents.Add (_popup.contentObj);
			}
			contentObj.transform.SetParent (_popup.transform, false);
			_popup.contentObj = contentObj;
			_popup.contentObj.SetActive (true);
			return _popup;
		}

		public Popup PushPopupPage(string title, string message, PopupDefaultContentA.ButtonCallBack okButton = null, string okContent = "OK"){
			if (_popup == null) {
				_popup = RefManager.resourceManager.LoadPrefab<Popup> ("Popup");
				_popup.transform.SetParent (GameObject.FindGameObjectWithTag ("MainScreen").transform, false);
			}
			_popup.gameObject.SetActive (true);
			// The default content object is shared by both default overloads; while it is shown or
			// stacked, a new one is loaded so the earlier dialog keeps its text and callbacks.
			if (_defaultContentA == null || _popup.contentObj == _defaultContentA.gameObject || _stackContents.Contains (_defaultContentA.gameObject)) {
				_defaultContentA = RefManager.resourceManager.LoadPrefab<PopupDefaultContentA> ("PopupDefaultContentA");
			}
			if (_popup.contentObj != null) {
				_popup.contentObj.SetActive (false);
				_stackContents.Add (_popup.contentObj);
			}
			_defaultContentA.InitData (okButton, title, message, okContent);
			_defaultContentA.gameObject.SetActive (true);
			_defaultContentA.transform.SetParent (_popup.transform, false);
			_popup.contentObj = _defaultContentA.gameObject;
			return _popup;
		}

		public Popup PushPopupPage(string title, string message, PopupDefaultContentA.ButtonCallBack okButton, PopupDefaultContentA.ButtonCallBack cancleButton, string okContent = "OK", string cancleContent = "Cancle"){
			if (_popup == null) {
				_popup = RefManager.resourceManager.LoadPrefab<Popup> ("Popup");
				_popup.transform.SetParent (GameObject.FindGameObjectWithTag ("MainScreen").transform, false);
			}
			_popup.gameObject.SetActive (true);
			if (_defaultContentA == null || _popup.contentObj == _defaultContentA.gameObject || _stackContents.Contains (_defaultContentA.gameObject)) {
				_defaultContentA = RefManager.resourceManager.LoadPrefab<PopupDefaultContentA> ("PopupDefaultContentA");
			}
			if (_popup.contentObj != null) {
				_popup.contentObj.SetActive (false);
				_stackContents.Add (_popup.contentObj);
			}
			_defaultContentA.InitData (okButton, cancleButton, title, message, okContent, cancleContent);
			_defaultContentA.gameObject.SetActive (true);
			_defaultContentA.transform.SetParent (_popup.transform, false);
			_popup.contentObj = _defaultContentA.gameObject;
			return _popup;
		}

		public Popup PopPopupPage(bool showPreview = true){
			if (_popup != null && _popup.contentObj != null) {
				// The current default content is only detached and hidden, ready for reuse; any
				// other content goes to ResourceManager's pool. An earlier default content
				// restored from the stack is no longer _defaultContentA, so it takes the pool
				// path.
				if (_defaultContentA != null && _popup.contentObj == _defaultContentA.gameObject) {
					_defaultContentA.transform.SetParent (null, false);
					_defaultContentA.gameObject.SetActive (false);
				} else {
					_popup.contentObj.transform.SetParent (null, false);
					RefManager.resourceManager.DestroyGameObject (_popup.contentObj);
				}
				_popup.contentObj = null;
				_popup.gameObject.SetActive (false);
				if (showPreview && _stackContents.Count > 0) {
					// The popup's content is null at this point, so the restore stacks nothing;
					// the restored object is then removed from the stack.
					PushPopupPage (_stackContents [_stackContents.Count - 1]);
					_stackContents.RemoveAt (_stackContents.Count - 1);
				}
				if (!showPreview) {
					// With showPreview false the stacked contents are dropped and will not be
					// shown again.
					_stackContents.Clear ();
				}
			}
			return _popup;
		}

		public void PopAllPopupPage(){
			// Clearing first leaves the following pop nothing to restore, so only the current
			// content closes and the popup stays hidden.
			_stackContents.Clear ();
			PopPopupPage (true);
		}
	}
}
