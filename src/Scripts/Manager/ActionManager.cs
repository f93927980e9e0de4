/*
 * Gates button clicks for the whole app: buttons registered through ButtonClick run their action
 * only if the current allow lists permit it, and this is checked on each click. Allow lists can be
 * keyed by Button reference or by GameObject name, and each entry can carry an optional extra
 * callback. The Set methods replace both lists, Add appends, and ClearAllowBtn turns gating off
 * again.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Scripts.Manager
{
    public class ActionManager : MonoBehaviour
    {
        public delegate void BtnCallBack();
        private Dictionary<Button, BtnCallBack> _allowBtns = new Dictionary<Button, BtnCallBack>();
        private Dictionary<string, BtnCallBack> _allowBtnNames = new Dictionary<string, BtnCallBack>();

        private void Awake()
        {
            // Registers itself as the shared instance in RefManager; scripts that call
            // RefManager.actionManager depend on this having run first.
            RefManager.actionManager = this;
        }

        public void ButtonClick(UnityAction ua, Button btn)
        {
            // The check happens inside the listener, so allow lists set after registration still
            // apply.
            btn.onClick.AddListener(() =>
            {
                ButtonClickHandle(ua, btn);
            });
        }

        /// <summary>
        /// With no allow lists every button works; otherwise only listed buttons run, followed by
        /// their extra callback. A button listed both by reference and by name runs its action
        /// twice. Whether the lists are empty is read before any action, which may clear them.
        /// </summary>
        public void ButtonClickHandle(UnityAction ua, Button btn)
        {
            bool noAllowList = _allowBtnNames.Count == 0 && _allowBtns.Count == 0;
            if (_allowBtns.Count > 0 && _allowBtns.ContainsKey(btn))
            {
                ua();
                if (_allowBtns[btn] != null)
                {
                    _allowBtns[btn]();
                }
            }
            if (_allowBtnNames.Count > 0 && _allowBtnNames.ContainsKey(btn.name))
            {
                ua();
                if (_allowBtnNames[btn.name] != null)
                {
                    _allowBtnNames[btn.name]();
                }
            }
            if (noAllowList)
            {
                ua();
            }
        }

        public void AddAllowBtn(params KeyValuePair<Button, BtnCallBack>[] btns)
        {
            foreach (KeyValuePair<Button, BtnCallBack> kvp in btns)
            {
                // Dictionary.Add throws when a key is already listed, so adding the same button
                // twice without clearing fails.
                _allowBtns.Add(kvp.Key, kvp.Value);
            }
        }

        public void SetAllowBtn(params KeyValuePair<Button, BtnCallBack>[] btns)
        {
            // This clears the name list as well, so setting buttons by reference drops any name
            // entries; the string overload likewise drops the reference entries.
            ClearAllowBtn();
            AddAllowBtn(btns);
        }

        public void ClearAllowBtn()
        {
            _allowBtns.Clear();
            _allowBtnNames.Clear();
        }

        public void AddAllowBtn(params KeyValuePair<string, BtnCallBack>[] btns)
        {
            foreach (KeyValuePair<string, BtnCallBack> kvp in btns)
            {
                _allowBtnNames.Add(kvp.Key, kvp.Value);
            }
        }

        public void SetAllowBtn(params KeyValuePair<string, BtnCallBack>[] btns)
        {
            ClearAllowBtn();
            AddAllowBtn(btns);
        }

    }
}
