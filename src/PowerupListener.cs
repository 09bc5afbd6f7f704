/*
 * Runs the pre-game booster screen. On enable it subscribes to booster selection, finds the window
 * and player data, and resets the chosen boost time to 0 and the score multiplier to 1. On a first
 * run its tween objects stay hidden until Booster00 is selected; otherwise they are shown at
 * start. PlayGame raises OnPlay during a first run, takes matching items from booster and
 * multiplier inventory, saves, loads the Loading scene and plays a random voice clip.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.SceneManagement;
using EasyEditor;
using DG.Tweening;
using PathologicalGames;

public class PowerupListener : MonoBehaviour {

    public delegate void PowerupDelegate();
    public static event PowerupDelegate OnPlay;

    [SerializeField]
    public DOTweenAnimation[] playDoTween;

    WindowAdapter window;

    int totalGems;
    int totalCoins;

    PlayerDataAdapter playerdata;

    [SoundGroup]
    public string[] voPlay;

    void OnEnable() {
        BoosterGroupDisplay.OnItemSelected += OnBoosterSelect;
        Init();

    }

    void OnDisable() {
        BoosterGroupDisplay.OnItemSelected -= OnBoosterSelect;

    }

    void Awake() {

        // Unmutes the playlist controller if it is muted when this screen wakes.
        if (PlaylistController.InstanceByName("PlaylistController").isMuted) {
            MasterAudio.UnmutePlaylist("PlaylistController");
        }
    }

    void Start() {

        if (!PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN)) {
            PlayDoTween(false);

        }
        else {
            PlayDoTween(true);
        }
    }

    public void BackToAreaSelect () {
        window.LoadAreaSelect();
    }

    public void PlayGame() {
        BoosterGroupDisplay[] displays = GameObject.FindObjectsOfType<BoosterGroupDisplay>();

        if (!PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN) && OnPlay != null)
		{
			OnPlay();
		}

        foreach (var display in displays)
        {
            // Displays whose name contains booster are matched on boost time, and all others on
            // score multiplier.
            if (display.name.ToLower().Contains("booster"))
            {
                for (int i = 0; i < display.boosterConfigs.Count; i ++)
                {
                    // The config index doubles as the inventory index, and each config whose value
                    // equals the current selection is charged one item.
                    if (display.boosterConfigs[i].boostTime == playerdata.playerAdapter.boostTime)
                    {
                        playerdata.playerAdapter.boosterInventory[i]--;
                    }
                }
            } else
            {
                for (int i = 0; i < display.boosterConfigs.Count; i++)
                {
                    if (display.boosterConfigs[i].scoreMultiplier == playerdata.playerAdapter.scoreMultiplier)
                    {
                        playerdata.playerAdapter.multiplierInventory[i]--;
                    }
                }
            }
        }
        playerdata.playerAdapter.Save();

        SceneManager.LoadScene("Loading");
        // Random.Range with integer bounds excludes the upper bound, so any index of voPlay can be
        // picked.
        MasterAudio.PlaySound(voPlay[UnityEngine.Random.Range(0, voPlay.Length)], 1f);
    }

    void Init()
    {
        window = FindObjectOfType<WindowAdapter>();
        playerdata = FindObjectOfType<PlayerDataAdapter>();

        totalCoins = playerdata.Coins;
        totalGems = playerdata.Gems;

        // Resets the selection on enable so an earlier choice does not carry into this screen.
        playerdata.playerAdapter.boostTime = 0;
        playerdata.playerAdapter.scoreMultiplier = 1;
        playerdata.playerAdapter.Save();
    }

    public void OnBoosterSelect(string booster)
    {
        if (booster == "Booster00")
        {
            PlayDoTween(true);
        }
    }

    public void PlayDoTween(bool enable)
    {
        for (int i = 0; i < playDoTween.Length; i ++)
        {
            playDoTween[i].gameObject.SetActive(enable);
        }
    }
}
