/*
 * Three NGUI visibility helpers. The first toggles its own GameObject or an assigned one. The
 * second toggles a list of GameObjects together and can set all of them when it is enabled. The
 * third keeps an object active only when the APK build setting is ZALVAREX.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGUIHide : MonoBehaviour
{
    [SerializeField]
    private GameObject go;
    [SerializeField]
    private bool isHideOnAwake;
    [SerializeField]
    private bool isSelf = true;

    void Awake()
    {
    }

    public void Hide()
    {
        // When isSelf is true, the go field is ignored.
        NGUITools.SetActive(isSelf ? this.gameObject : go, false);
    }

    public void Show()
    {
        NGUITools.SetActive(isSelf ? this.gameObject :go, true);
    }
}

public class NGUIHideObjects : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> gameObjects;
    [SerializeField]
    private bool showOnSpawned;
    [SerializeField]
    private bool hideOnSpawned;

    void OnEnable()
    {
        // Either flag starts the pass, but showOnSpawned alone decides the state: hideOnSpawned
        // hides only when showOnSpawned is false, and with both flags set the objects are shown.
        if (showOnSpawned || hideOnSpawned)
        {
            for (int i = 0; i < gameObjects.Count; i++)
            {
                NGUITools.SetActive(gameObjects[i], showOnSpawned);
            }
        }
    }

    public void Hide()
    {
        for (int i = 0; i < gameObjects.Count; i++)
        {
            NGUITools.SetActive(gameObjects[i], false);
        }
    }

    public void Show()
    {
        for (int i = 0; i < gameObjects.Count; i++)
        {
            NGUITools.SetActive(gameObjects[i], true);
        }
    }
}

public class NGUIZalvarexHide : MonoBehaviour
{
    [SerializeField]
    private GameObject go;

    /// <summary>
    /// The object is active only for the ZALVAREX APK. If go is unassigned, the component toggles
    /// its own GameObject.
    /// </summary>
    void Awake()
    {
        if (go == null)
        {
            go = this.gameObject;
        }

        NGUITools.SetActive(go, Subscription.SubscriptionSettings.Instance.APK == Subscription.SubscriptionAPKType.ZALVAREX);
    }
}
