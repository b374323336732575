/*
 * Shows one level tile: its number, a lock overlay, and two buttons that both run the callback
 * passed to Init. Init takes a LevelTile as a plain object and ignores anything else, and Reset
 * returns the tile to an unlocked, unscaled state with no listeners.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

namespace ButtonSystem
{
    [Serializable]
    public class LevelTileUI : MonoBehaviour,ITileButton
    {
        /// <summary>
        /// Number and lock state of a level, both fixed when the object is constructed.
        /// </summary>
        public class LevelTile
        {
            public readonly int lvlNo;
            public readonly bool isLock;

            public LevelTile(int lvlNo, bool isLock)
            {
                this.lvlNo = lvlNo;
                this.isLock = isLock;
            }
        }
        #region SERIALIZEDFIELDS
        [SerializeField]
        private GameObject lockGO;
        [SerializeField]
        private Button lvlBtn,lockBtn;
        [SerializeField]
        private Text lvlTxt;
        
        #endregion

        #region AD_METHODS

        public void Init(object obj,Action callback=null)
        {
            // Any other object type, or null, makes Init return with the tile unchanged.
            LevelTile tile = obj as LevelTile;
            if(tile==null)
            {
                return;
            }
            lvlTxt.text = tile.lvlNo.ToString();
            // Disabling the Button component stops the level button from reacting while locked,
            // but the lock button still reports clicks.
            lvlBtn.enabled = !tile.isLock;
            lockGO.SetActive(tile.isLock);
            // Old listeners are cleared first so that a tile initialised again does not run
            // earlier callbacks.
            lvlBtn.onClick.RemoveAllListeners();
            lockBtn.onClick.RemoveAllListeners();
            if (callback != null)
            {
                lvlBtn.onClick.AddListener(() => { callback(); });
                lockBtn.onClick.AddListener(() => { callback(); });
            }
        }
        /// <summary>
        /// Clears the listeners and scale and shows the tile as unlocked, but the text keeps its
        /// last number.
        /// </summary>
        public void Reset()
        {
            lockBtn.onClick.RemoveAllListeners();
            lvlBtn.onClick.RemoveAllListeners();
            transform.localScale = Vector3.one;
            lockGO.SetActive(false);
            lvlBtn.enabled = true;
           
        }
        /// <summary>
        /// These explicit implementations hand ITileButton the component's own gameObject and
        /// transform.
        /// </summary>
        GameObject ITileButton.gameObject
        {
            get
            {
                return gameObject;
            }
        }
        Transform ITileButton.transform
        {
            get
            {
                return transform;
            }
        }
        #endregion
    }

}
