/*
 * Manages the UI's scene screens and popups, each a prefab loaded from Resources by its class
 * name, instantiated once, cached and reused. Open scenes and open popups are kept as stacks whose
 * last element is the active one, and the back key goes to the top popup before the top scene. A
 * single backdrop is placed just below the top popup. Fade transitions, including one wrapped
 * around an interstitial ad, run through the FadeInOut component, which also writes m_fade_type.
 */
using System; 
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine; 

public class UIManager : MonoSingleton<UIManager> 
{ 
  public Transform m_transSceneRoot; 
  public Transform m_transPopupRoot; 


    #region popup_back
    
    private UIPopupBack m_popupBack;

    #endregion

    #region Scene Manager
    /// <summary>
    /// Open scenes in the order opened, with the last one visible; opening on top keeps earlier
    /// scenes here, inactive, so BackScene can return to them.
    /// </summary>
    private List<SceneBase> m_listOpenScene = new List<SceneBase>();
    /// <summary>
    /// Every loaded scene instance, looked up by exact type so each scene is instantiated once.
    /// </summary>
    private List<SceneBase> m_listCachedScene = new List<SceneBase>();

    #endregion

    #region Popup Manager

    /// <summary>
    /// Open popups in order; the last is the top popup that receives the back key.
    /// </summary>
    private List<PopupBase> m_listOpenPopup = new List<PopupBase>();
    /// <summary>
    /// Every popup instance ever loaded, open or not; SetPopupBack uses its count to place the
    /// backdrop.
    /// </summary>
    private List<PopupBase> m_listCachedPopup = new List<PopupBase>();
    #endregion

    #region FadeInOut
    public FadeInOut fadeInOut;
    public enum FADE_TYPE { NONE, FADE_IN, FADE_OUT }
    public FADE_TYPE m_fade_type;
    #endregion

      private void Awake()
     {
        Init();
     }

     public void Init()
     {
         CreatePopupBack();   
     }

     private void PreLoad()
     {

     }
      private void CreatePopupBack()
     {
        // Assigning m_popupBack before SetPopupBack matters: SetPopupBack reaches
        // SetActivePopupBack, which calls this again, and this check then returns at once instead
        // of recursing.
        if(m_popupBack != null)
            return;

        GameObject obj_popup_back = Resources.Load<GameObject>("UIPopupBack");
        m_popupBack = Instantiate(obj_popup_back).GetComponent<UIPopupBack>();
        // Local position, rotation and scale are reset after parenting so the backdrop sits at the
        // popup root's origin, unscaled.
        m_popupBack.transform.SetParent(m_transPopupRoot);
        m_popupBack.transform.localPosition = Vector3.zero;
        m_popupBack.transform.localEulerAngles = Vector3.zero;
        m_popupBack.transform.localScale = Vector3.one;

        SetPopupBack();
     }

    public void ShowFadeInOut(float fadetime, UnityEngine.Events.UnityAction onCompleteFadeIn = null, UnityEngine.Events.UnityAction onCompleteFadeOut = null)
     {
         // Making the fade the last sibling draws it over the other UI under the same parent.
         fadeInOut.transform.SetAsLastSibling(); 
        fadeInOut.ShowFadeInOut(fadetime, onCompleteFadeIn, onCompleteFadeOut);
     } 
     
     public void ShowAdFadeInOut(float fadetime, UnityEngine.Events.UnityAction onCompleteFadeIn = null, UnityEngine.Events.UnityAction onCompleteFadeOut = null)
     {
         fadeInOut.transform.SetAsLastSibling();
         StartCoroutine(ShowInterstitialFadeInOut(fadetime, onCompleteFadeIn, onCompleteFadeOut));
     }

     private IEnumerator ShowInterstitialFadeInOut(float fadetime, UnityEngine.Events.UnityAction onCompleteFadeIn = null, UnityEngine.Events.UnityAction onCompleteFadeOut = null)
     {
         bool isCloseAD = false;
         bool isCompleteFadeIn = false;

         // After the fade-in the screen stays black while the interstitial shows. Both flags are
         // set in this callback chain, so in effect the fade-out waits until AdManager invokes the
         // callback passed to ShowInterstitial.
         fadeInOut.ShowFadeIn(fadetime,() => 
         {
             if (onCompleteFadeIn != null)
                 onCompleteFadeIn();

            isCompleteFadeIn = true;
            AdManager.Instance.ShowInterstitial(() => isCloseAD = true);
         });  
         

         yield return new WaitUntil(()=> isCloseAD && isCompleteFadeIn);
         fadeInOut.ShowFadeOut(fadetime, onCompleteFadeOut);
     } 

    public bool AndroidBackKey()
    {
        // Popups take precedence over scenes; the result is false only when neither list has an
        // entry.
        if (m_listOpenPopup.Count > 0)
        {
            m_listOpenPopup[m_listOpenPopup.Count - 1].AndroidBackKey();
            return true;
        }
        else if (m_listOpenScene.Count > 0)
        {
            m_listOpenScene[m_listOpenScene.Count - 1].AndroidBackKey();
            return true;
        }
        else
            return false;
    }

    #region Scene

    private SceneBase GetScene<TScene>() where TScene : SceneBase
    {
        SceneBase scene = GetCachedScene<TScene>();

        if (scene == null)
        {
            // The prefab must be named exactly as the scene class and sit at the top level of
            // Resources.
            scene = GetLoadScene(typeof(TScene).Name);
        }
        return scene;
    }

    public SceneBase GetCachedScene<TScene>() where TScene : SceneBase
    {
        for (int i = 0, max = m_listCachedScene.Count; i < max; i++)
        {
            // Exact type match: a cached subclass instance does not satisfy a request for its base
            // type.
            if (m_listCachedScene[i].GetType().Equals(typeof(TScene)))
            {
                return m_listCachedScene[i];
            }
        }
        return null;
    }

    private SceneBase GetLoadScene(string path)
    {
        GameObject prefab = Resources.Load<GameObject>(string.Format("{0}", path));

        if (prefab == null)
        {
            Debug.LogError("No Resources = " + path);
            return null;
        }

        GameObject instantiatePb = Instantiate(prefab);

        SceneBase scene = instantiatePb.GetComponent<SceneBase>();

        scene.transform.SetParent(m_transSceneRoot);
        scene.transform.localPosition = Vector3.zero;
        scene.transform.localScale = Vector3.one;

        if (scene != null)
            m_listCachedScene.Add(scene);

        return scene;
    }

    /// <summary>
    /// Reopening an already open scene moves it to the top instead of adding a duplicate.
    /// </summary>
    private void AddOpenSceneList(SceneBase scene)
    {
        if (m_listOpenScene.Contains(scene))
        {
            RemoveOpenSceneList(scene);
        }

        m_listOpenScene.Add(scene);
    }

    private void RemoveOpenSceneList(SceneBase scene)
    {
        if (m_listOpenScene.Contains(scene))
        {
            m_listOpenScene.Remove(scene);
        }
        else
        {
            Debug.LogError(string.Format("Remove Scene Fail(Not In OpenSceneList) : {0}",scene));
        }
    }

    /// <summary>
    /// Needs at least one open scene, because an empty list makes the index -1 and the access
    /// throws. The scene is only hidden and stays in the list.
    /// </summary>
    private void CloseCurrentScene()
    {
        SceneBase scene = m_listOpenScene[m_listOpenScene.Count -1];
        CloseScene(scene);
    }

    /// <summary>
    /// Requires two open scenes: with [Title, Lobby], Lobby is hidden and removed, then Title is
    /// shown and stays the sole entry.
    /// </summary>
    public void BackScene()
    {
        SceneBase scene = m_listOpenScene[m_listOpenScene.Count - 1];
        CloseScene(scene);
        RemoveOpenSceneList(scene);
        OpenScene(m_listOpenScene[m_listOpenScene.Count - 1]);
    }
    
    public void OpenScene(SceneBase scene)
    {
        AddOpenSceneList(scene);
        scene.gameObject.SetActive(true);
        scene.transform.SetAsLastSibling();

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public TScene OpenScene<TScene>() where TScene : SceneBase
    {
        SceneBase scene = GetScene<TScene>();

        if (scene == null)
        {
            Debug.LogError("Open Scene Fail");
            return null;
        }

        // Because the hidden scene stays in the stack, opening a scene already there reorders it:
        // with [A, B], opening A hides B and leaves [B, A].
        CloseCurrentScene();
        OpenScene(scene);

        return scene as TScene;
    }   
    
    public TScene SetScene<TScene>() where TScene : SceneBase
    {
        SceneBase scene = GetScene<TScene>();

        if (scene == null)
        {
            Debug.LogError("Open Scene Fail");
            return null;
        }

        // Unlike OpenScene, this hides every open scene and clears the history, leaving only the
        // new scene, so it also works when no scene is open yet.
        for(int i=0,max = m_listOpenScene.Count; i<max; i++)
        {
            CloseScene(m_listOpenScene[i]);
        }

        m_listOpenScene.Clear();

        OpenScene(scene);

        return scene as TScene;
    }

    private void CloseScene(SceneBase scene)
    {
        if (scene == null)
            return;

        scene.gameObject.SetActive(false);
        // Closed screens move to the first sibling, so open ones drawn later stay on top.
        scene.transform.SetAsFirstSibling();
    }
    #endregion

    #region Popup 

    private PopupBase GetCachedPopup<TPopup>() where TPopup : PopupBase
    {
        for (int i = 0, max = m_listCachedPopup.Count; i < max; i++)
        {
            if (m_listCachedPopup[i].GetType().Equals(typeof(TPopup)))
            {
                return m_listCachedPopup[i];
            }
        }
        return null;
    }
    private PopupBase GetLoadPopup(string path)
    {
        GameObject prefab = Resources.Load<GameObject>(string.Format("{0}", path));

        if (prefab == null)
        {
            Debug.LogError("No Resources = " + path);
            return null;
        }

        GameObject instantiatePb = Instantiate(prefab);

        PopupBase popup = instantiatePb.GetComponent<PopupBase>();

        popup.transform.SetParent(m_transPopupRoot);
        popup.transform.localPosition = Vector3.zero;
        popup.transform.localScale = Vector3.one;

        if (popup != null)
            m_listCachedPopup.Add(popup);

        return popup;
    }
    private PopupBase GetPopup<TPopup>() where TPopup : PopupBase
    {
        PopupBase popup = GetCachedPopup<TPopup>();

        if (popup == null)
        {
            popup = GetLoadPopup(typeof(TPopup).Name);
        }
        return popup;
    }

    private void AddOpenPopupList(PopupBase popup)
    {
        if (m_listOpenPopup.Contains(popup))
        {
            RemoveOpenPopupList(popup);
        }

        m_listOpenPopup.Add(popup);
    }

    private void RemoveOpenPopupList(PopupBase popup)
    {
        if (m_listOpenPopup.Contains(popup))
        {
            m_listOpenPopup.Remove(popup);
        }
        else
        {
            Debug.LogError(string.Format("Remove Popup Fail(Not In OpenPopupList) : {0}", popup));
        }
    }

    /// <summary>
    /// backAlpha sets the backdrop's transparency and isBackRaycastTarget sets whether it catches
    /// input; both are applied before the backdrop is repositioned.
    /// </summary>
    public TPopup OpenPopup<TPopup>(float backAlpha = 0.7f,bool isBackRaycastTarget = true) where TPopup : PopupBase
    {       
        PopupBase popup = GetPopup<TPopup>();

        if (popup == null)
        {
            Debug.LogError("Open Popup Fail");
            return null;
        }

        popup.gameObject.SetActive(true);
        popup.transform.SetAsLastSibling();
        AddOpenPopupList(popup);

        SetBackRaycastTarget(isBackRaycastTarget);
        SetBackTransparent(backAlpha);
        SetPopupBack();

        return popup as TPopup;
    }

    public TPopup OpenPopupNotBack<TPopup>() where TPopup : PopupBase
    {
        PopupBase popup = GetPopup<TPopup>();

        if (popup == null)
        {
            Debug.LogError("Open Popup Fail");
            return null;
        }

        popup.gameObject.SetActive(true);
        popup.transform.SetAsLastSibling();
        AddOpenPopupList(popup);

        // The backdrop stays hidden until a later open or close calls SetPopupBack.
        m_popupBack.gameObject.SetActive(false);

        return popup as TPopup;
    }

    public TPopup OpenPopupTransparentBack<TPopup>() where TPopup : PopupBase
    {
        PopupBase popup = GetPopup<TPopup>();

        if (popup == null)
        {
            Debug.LogError("Open Popup Fail");
            return null;
        }

        popup.gameObject.SetActive(true);
        popup.transform.SetAsLastSibling();
        AddOpenPopupList(popup);

        SetBackRaycastTarget(true);
        // Alpha 0 with raycasts on leaves the backdrop invisible but still catching input meant
        // for content behind it.
        SetBackTransparent(0f);
        SetPopupBack();

        return popup as TPopup;
    }

    public void ClosePopup<TPopup>() where TPopup : PopupBase
    {
        // Looks in the cache, not the open list, so a popup that is cached but closed gets hidden
        // again and RemoveOpenPopupList logs an error.
        PopupBase popup = GetCachedPopup<TPopup>();

        if(popup == null)
        {
            Debug.LogError("No Popup");
            return;
        }
        ClosePopup(popup);
    }

    /// <summary>
    /// PopupBaseAnimation routes here once its close animation finishes.
    /// </summary>
    public void ClosePopup(PopupBase popup)
    {
        popup.gameObject.SetActive(false);
        popup.transform.SetAsFirstSibling();
        RemoveOpenPopupList(popup);

        SetPopupBack();
    }

    public PopupBase GetCurrentOpenPopup()
    {
        if (m_listOpenPopup.Count == 0)
            return null;

        return m_listOpenPopup[m_listOpenPopup.Count - 1];
    }

    public TPopupBase GetOpenPopup<TPopupBase>() where TPopupBase : PopupBase
    {
        if (m_listOpenPopup.Count == 0)
            return null;

        for (int i = 0, max = m_listOpenPopup.Count; i < max; i++)
        {
            // Returns the first open popup of exactly this type, not necessarily the top one.
            if (m_listOpenPopup[i].GetType().Equals(typeof(TPopupBase)))
            {
                return m_listOpenPopup[i] as TPopupBase;
            }
        }

        return null;
    }

    #endregion

    #region PopupBack
    private void SetPopupBack()
    {
        if (m_listOpenPopup.Count > 0)
        {
            SetActivePopupBack(true);
            // Assumes the popup root holds just the backdrop and the cached popups, with open ones
            // last. With 3 cached popups there are 4 children, so index 2 puts the backdrop
            // directly below the top popup at index 3.
            m_popupBack.transform.SetSiblingIndex(m_listCachedPopup.Count -1);
        }
        else
        {
            SetActivePopupBack(false);
        }
    }

    public void SetActivePopupBack(bool isActive)
    {
        // Creates the backdrop first if it does not exist yet.
        CreatePopupBack();
        m_popupBack.gameObject.SetActive(isActive);
    } 

    public void SetBackTransparent(float alpha)
    {
        // Unlike SetActivePopupBack, this does not create the backdrop, so it relies on Init
        // having run.
        m_popupBack.SetTransparent(alpha);
    }

    private void SetBackRaycastTarget(bool isActive)
    {
        m_popupBack.SetRaycastTarget(isActive);
    }
    #endregion
} 
