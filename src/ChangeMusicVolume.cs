/*
 * Keeps the background music of three areas tied to one slider and one mute button. Each frame the
 * slider value is copied to every assigned track. A scene-loaded handler enables only the track
 * for the active scene: the courtyard, any of the three school floors, or any scene whose name
 * contains "Dungeon". The button toggles mute on that same area's track and shows or hides the
 * mute image and text with it. Start must run first to hide the sign and register the click
 * listener.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ChangeMusicVolume : MonoBehaviour
{
    [SerializeField] Slider Volume;

    [SerializeField] AudioSource MusicCortile;

    [SerializeField] AudioSource MusicScuola;

    [SerializeField] AudioSource MusicWar;

    [SerializeField] Button mutoButton;

    [SerializeField] Text textMuto;

    [SerializeField] Image imageMuto;

    // Start is called before the first frame update
    void Start()
    {
        // If any of these references is unassigned, the exception is logged and the click listener
        // is never added, so the button then does nothing.
        try
        {
            imageMuto.enabled = false;
            textMuto.enabled = false;

            mutoButton.onClick.AddListener(() => { TaskOnClick(); });
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex);
            return;
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // Unity's implicit bool check skips sources that are unassigned or destroyed; a slider at
        // 0.4 gives each present track volume 0.4.
        if (MusicCortile)
        {
            MusicCortile.volume = Volume.value;
        }
        if (MusicScuola)
        {
            MusicScuola.volume = Volume.value;
        }
        if (MusicWar)
        {
            MusicWar.volume = Volume.value;
        }

        // Removing before adding keeps exactly one subscription even though this runs every frame.
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }


    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void TaskOnClick()
    {
        // Only the active area's track is toggled, and the sign is shown exactly when that track
        // ends up muted; in a scene matching no branch the click does nothing.
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("0-Cortile"))
            {
                if (MusicCortile.mute == false)
                {
                    MusicCortile.mute = true;
                    imageMuto.enabled = true;
                    textMuto.enabled = true;
                }
                else
                {
                    MusicCortile.mute = false;
                    imageMuto.enabled = false;
                    textMuto.enabled = false;
                }
            }
        
        else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("PianoTerra") || SceneManager.GetActiveScene() == SceneManager.GetSceneByName("PrimoPiano") || SceneManager.GetActiveScene() == SceneManager.GetSceneByName("PianoSeminterrato"))
            {
                if (MusicScuola.mute == false)
                {
                    MusicScuola.mute = true;
                    imageMuto.enabled = true;
                    textMuto.enabled = true;
                }
                else
                {
                    MusicScuola.mute = false;
                    imageMuto.enabled = false;
                    textMuto.enabled = false;
                }
            }
        
        else if (SceneManager.GetActiveScene().name.Contains("Dungeon"))
            {
                if (MusicWar.mute == false)
                {
                    MusicWar.mute = true;
                    imageMuto.enabled = true;
                    textMuto.enabled = true;
                }
                else
                {
                    MusicWar.mute = false;
                    imageMuto.enabled = false;
                    textMuto.enabled = false;
                }
            }

    }


    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Decides by the active scene rather than the scene argument; a scene matching no branch
        // leaves every source's enabled state unchanged.
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("0-Cortile"))
        {
            MusicCortile.enabled = true;
            MusicScuola.enabled = false;
            MusicWar.enabled = false;
            Debug.Log("Primoif");
        }
        else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("PianoTerra") || SceneManager.GetActiveScene() == SceneManager.GetSceneByName("PrimoPiano") || SceneManager.GetActiveScene() == SceneManager.GetSceneByName("PianoSeminterrato"))
        {
            MusicCortile.enabled = false;
            MusicScuola.enabled = true;
            MusicWar.enabled = false;
            Debug.Log("Secondoif");
        }
        else if (SceneManager.GetActiveScene().name.Contains("Dungeon"))
        {
            MusicCortile.enabled = false;
            MusicScuola.enabled = false;
            MusicWar.enabled = true;
        }
    }
}
