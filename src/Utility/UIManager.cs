using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utility
{
    public enum PanelOpenType
    {
        /// <summary>Opened over the panels already open.</summary>
        PopUp,
    }

    public enum PanelHideType
    {
        /// <summary>Deactivated and kept for the next open.</summary>
        Hide,
        /// <summary>OnDestruct, then destroyed.</summary>
        Destroy,
    }

    /// <summary>
    /// An inner panel that a screen switches on and off.
    /// </summary>
    public interface IUIState
    {
        void Switch(bool isOpen);
    }

    /// <summary>
    /// Base of a panel opened by UIManager: Init once when loaded, OnOpen on every open,
    /// RenderUpdate every frame while active, OnDestruct before it is destroyed.
    /// </summary>
    public class UIPanelDecorator : MonoBehaviour
    {
        internal string panelName;

        protected virtual void Init()
        {
        }

        protected virtual void OnOpen()
        {
        }

        protected virtual void OnDestruct()
        {
        }

        protected virtual void RenderUpdate()
        {
        }

        protected void Update()
        {
            RenderUpdate();
        }

        internal void Open(bool isNew)
        {
            if (isNew)
            {
                Init();
            }
            OnOpen();
        }

        internal void Destruct()
        {
            OnDestruct();
        }
    }

    /// <summary>
    /// The network wait overlay: shown while any request is under way.
    /// </summary>
    public class NetWorkAwait : MonoBehaviour
    {
        int waiting;

        public void ShowAwait()
        {
            waiting++;
            gameObject.SetActive(true);
        }

        public void CloasAwait()
        {
            if (waiting > 0)
            {
                waiting--;
            }
            if (waiting == 0)
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens panels from their views (Resources Prefabs/name) under its own GameObject, the UI
    /// root, and keeps the open ones by name. Holds the wait overlay (view PN_NetWorkAwait) and a
    /// standing level loading cover (a PN_Loading_ToLevel of its own), both hidden at first.
    /// </summary>
    public class UIManager : SingletonMonoBehaviour<UIManager>
    {
        /// <summary>The current screen's root (the level UI), shown when a loading bar ends.</summary>
        public GameObject curUIOpenObj;
        public UDPLoadingToLevel loadingLevelPanel;
        public NetWorkAwait netWorkAwaitObj;

        Dictionary<string, UIPanelDecorator> panels = new Dictionary<string, UIPanelDecorator>();

        void Awake()
        {
            netWorkAwaitObj = LoadView<NetWorkAwait>("PN_NetWorkAwait");
            netWorkAwaitObj.gameObject.SetActive(false);
            loadingLevelPanel = LoadView<UDPLoadingToLevel>("PN_Loading_ToLevel");
            loadingLevelPanel.CloseLoading();
        }

        T LoadView<T>(string viewName)
        {
            GameObject go = null;
            AssetsManagerFor5.Instance.AddAssetTask(viewName + ".prefab", (obj, userData) =>
            {
                go = (GameObject)obj;
            });
            go.name = viewName;
            go.transform.SetParent(transform, false);
            return go.GetComponent<T>();
        }

        public void OpenPanelFromBundle(string panelName, PanelOpenType openType, bool reload, Action<UIPanelDecorator> callBack = null)
        {
            OpenPanelFromBundle<UIPanelDecorator>(panelName, openType, reload, callBack);
        }

        /// <summary>
        /// Opens the panel panelName, loading its view unless it is open already (reload: destroy
        /// the open one and load it afresh); then Init (new ones), OnOpen and the callback.
        /// </summary>
        public void OpenPanelFromBundle<T>(string panelName, PanelOpenType openType, bool reload, Action<UIPanelDecorator> callBack = null) where T : UIPanelDecorator
        {
            UIPanelDecorator panel;
            panels.TryGetValue(panelName, out panel);
            if (reload && panel != null)
            {
                HidePanel(panel, PanelHideType.Destroy);
            }
            bool isNew = reload || panel == null;
            if (isNew)
            {
                panel = LoadView<T>(panelName);
                panel.panelName = panelName;
                panels[panelName] = panel;
            }
            panel.gameObject.SetActive(true);
            panel.Open(isNew);
            if (callBack != null)
            {
                callBack(panel);
            }
        }

        public void HidePanel(string panelName, PanelHideType hideType)
        {
            UIPanelDecorator panel;
            if (panels.TryGetValue(panelName, out panel))
            {
                HidePanel(panel, hideType);
            }
        }

        public void HidePanel(UIPanelDecorator panel, PanelHideType hideType)
        {
            if (hideType == PanelHideType.Hide)
            {
                panel.gameObject.SetActive(false);
                return;
            }
            panels.Remove(panel.panelName);
            panel.Destruct();
            Destroy(panel.gameObject);
        }

        /// <summary>
        /// Destroys every panel, open or hidden.
        /// </summary>
        public void HideAllPanels()
        {
            foreach (UIPanelDecorator panel in new List<UIPanelDecorator>(panels.Values))
            {
                HidePanel(panel, PanelHideType.Destroy);
            }
        }

        /// <summary>
        /// The open panel of type T (includeHidden: hidden ones count too), or null.
        /// </summary>
        public T GetPanelDecorator<T>(bool includeHidden) where T : UIPanelDecorator
        {
            foreach (UIPanelDecorator panel in panels.Values)
            {
                if (panel is T && (includeHidden || panel.gameObject.activeSelf))
                {
                    return (T)panel;
                }
            }
            return null;
        }

        /// <summary>
        /// Lets NGUI deliver input events again.
        /// </summary>
        public void OpenUICamareEvent()
        {
            UICamera.ignoreAllEvents = false;
        }
    }
}
