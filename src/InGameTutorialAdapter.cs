/*
 * Runs the first-run in-game tutorial as a persistent single instance, moving a step counter
 * forward each time the tutorial popup's Continue button is pressed. LoadPopup waits, shows the
 * popup with the config phrase for the current step, and enables the button collider.
 * OnButtonCallback then carries out that step's actions and raises InTutorialMode with the next
 * mode number. Steps spawn arrows through the listener, toggle level and collider interaction, and
 * top up booster and coin stock. When the first-run key is already saved, the object destroys
 * itself at start.
 */
using System.Collections;
using UnityEngine;
using Elnovex;

public class InGameTutorialAdapter : ElnovexSingleton<MonoBehaviour>
{
    public delegate void InTutorialModeDelegate(string mode);
    public static event InTutorialModeDelegate InTutorialMode;

    public static InGameTutorialAdapter Instance { get; private set; }

    public Vector3 position;

    public InGameTutorialConfig config;

    public InGameTutorialListener listener;

    public Camera cam;

    public int count;

    /// <summary>
    /// Looked up in OnEnable, which runs before Start, so it is set when Start resets the upgrade
    /// level.
    /// </summary>
    private PlayerDataAdapter playerdata;

    public bool isInAreaSelect;

    public void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        
    }

    public void OnEnable()
    {
        playerdata = FindObjectOfType<PlayerDataAdapter>();
    }

    // Use this for initialization
    void Start()
    {
        if (isFirstRun())
        {
            SendEventTutorialMode("1");
            playerdata.ResetUpgradeLevel("TheEmpress");
        } else
        {
            Destroy(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only a missing first-run key counts as a first run; the key's stored value is not read.
    /// </summary>
    public bool isFirstRun()
    {
        if (!PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN))
        {
            return true;
        }
        return false;
    }
    
    public void OnButtonCallback(int index)
    {
        ElnovexSingleton<GoodPopupManager>.instance.HidePopup();
        // Stops any pending delayed popup so it cannot appear after the current one is closed.
        StopAllCoroutines();

        // count is the step just finished, and each branch raises mode count + 2 (count 0 raises
        // mode 2, count 5 raises mode 7). count rises afterwards, so the next popup reads
        // phrase[count] for the following step. Counts above 5 raise nothing but still increment.
        if (count == 0)
        {
            listener.madAdapter.MadLevelEnabled(false, false);
            SendEventTutorialMode("2");
            listener.SpawnObject("arrow-area", Vector3.zero);

            // Grants one slot-0 booster only when the player has none, so the booster step has at
            // least one to use.
            if (playerdata.BoosterInventory(0) == 0)
            {
                playerdata.SetBoosterInventory(0, playerdata.BoosterInventory(0) + 1);
            }


        }
        else if (count == 1)
        {
            SendEventTutorialMode("3");
            listener.SpawnObject("arrow-booster", Vector3.zero);
            // Disables every box collider except those whose parent is named Booster00.
            EnableAllColliders(false, "Booster00");

        }
        else if (count == 2)
        {
            isInAreaSelect = true;
            SendEventTutorialMode("4");
            listener.madAdapter.MadLevelEnabled(true, true);
            listener.SpawnObject("arrow-swipe", Vector3.zero);
        } else if (count == 3)
        {
            Debug.Log("count : " + count);
            SendEventTutorialMode("5");
            listener.SpawnObject("arrow-upgrade", Vector3.zero);
        } else if (count == 4)
        {
            SendEventTutorialMode("6");
            listener.SpawnObject("arrow-unlock", Vector3.zero);
            // With an empty exception name, box colliders are disabled broadly; afterwards the
            // collider named TheEmpress is turned back on.
            EnableAllColliders(false, "");
            EnableCollider(true, "TheEmpress");

            playerdata.ReadData();

            // Tops coins up by 500 only when below 500 (for example, 120 becomes 620), then saves
            // and refreshes the window.
            if (playerdata.Coins < 500)
            {
                playerdata.Coins += 500;
                playerdata.Save();
                playerdata.window.UpdateWindow();
            }
        }
        else if (count == 5)
        {
            SendEventTutorialMode("7");
        }
        count++;
    }

    IEnumerator CoLoadPopup(float delay, string title)
    {
        yield return new WaitForSeconds(delay);
        // Reads the phrase for the current count, so count must be a valid index into
        // config.phrase when the delay ends.
        PopupCore.instance.ShowInGameTutorial(title, config.phrase[count], "Continue", OnButtonCallback);
        EnableCollider(true, "button-1");
    }

    public void LoadPopup(float delay, string title)
    {
        StartCoroutine(CoLoadPopup(delay, title));
    }

    public void EnableAllColliders(bool enable, string except)
    {
        BoxCollider[] col = FindObjectsOfType<BoxCollider>();
        for (int i = 0; i < col.Length; i ++)
        {
            // Colliders on root objects have no parent, so they are never the exception.
            if (col[i].transform.parent == null || col[i].transform.parent.name != except)
            {
                col[i].gameObject.GetComponent<BoxCollider>().enabled = enable;
            }
        }
    }

    /// <summary>
    /// Matches on the collider's own object name, unlike EnableAllColliders, which compares parent
    /// names.
    /// </summary>
    public void EnableCollider(bool enable, string collider)
    {
        BoxCollider[] col = FindObjectsOfType<BoxCollider>();
        for (int i = 0; i < col.Length; i++)
        {
            if (col[i].name == collider)
            {
                col[i].enabled = true;
            }
        }
    }

      private void SendEventTutorialMode(string mode)
    {
        // Raising is skipped when nothing has subscribed.
        if (InTutorialMode != null)
        {
            InTutorialMode(mode);
        }
    }

}
