using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Persists across scene loads and owns save data, spawning, death, restart and the pause menu.
/// </summary>
public class GameManager : MonoBehaviour
{ 
    public enum PlayerKillMethod { Torch, Pit }


    public static GameManager instance;

    public XmlManager xmlManager;

    public int savedCheckPoint;
    public bool canResume;

    [HideInInspector]
    public CaveManActor caveman;
    public Transform spawnPoints;

    private GameObject canvas;

    private void Awake()
    {
        UnityEngine.Cursor.visible = false;
        UnityEngine.Cursor.lockState = CursorLockMode.Locked;

        // First instance wins; a later copy is destroyed, which takes effect at the end of the
        // frame, so the rest of Awake still runs on it.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        // A default save is written first so Load below always finds a file on first launch.
        if (!File.Exists(Path.Combine(Application.dataPath, "data.cp")))
        {
            xmlManager = new XmlManager();
            xmlManager.Save();
        }

        xmlManager = XmlManager.Load();
        
        // Resume is only offered from the scene at build index 0 and only if the save has moved
        // past scene 0, checkpoint 0.
        if (xmlManager.scene > 0 || xmlManager.checkPoint > 0)
        {
            if (SceneManager.GetActiveScene().buildIndex == 0)
                canResume = true;
        }
        
        caveman = FindObjectOfType<CaveManActor>();

        // Scenes after index 0 must hold a "Menu" object whose first child is the pause canvas.
        if (SceneManager.GetActiveScene().buildIndex > 0)
            canvas = GameObject.Find("Menu").transform.GetChild(0).gameObject;
    }

    /// <summary>
    /// Moves the player to given spawn point transform from the spawn points. Spawn points transform must be child object of SpawnPoints object
    /// </summary>
    /// <param name="pointId">Index of child objects starting from 0</param>
    public void SpawnPlayer(int pointId)
    {
        caveman = FindObjectOfType<CaveManActor>();
        spawnPoints = GameObject.Find("SpawnPoints").transform;
        // Spawn points are children of "SpawnPoints" in index order; an index past the child count
        // throws. The 1.55 lift puts the player above the marker.
        caveman.transform.position = spawnPoints.GetChild(pointId).position + Vector3.up * 1.55f;

        // A fresh start of a level, except build index 1, walks the player in from the left edge.
        if (xmlManager.checkPoint == 0)
        {
            if (SceneManager.GetActiveScene().buildIndex != 1)
                StartCoroutine(PlayerAutoWalk(false));
        }
    }

    /// <summary>
    /// Loads the scene given scene index
    /// </summary>
    /// <param name="sceneId">Index of scene to loads</param>
    public void LoadScene(int sceneId)
    {
        SceneManager.LoadScene(sceneId);
    }

    /// <summary>
    /// Occurs when different scene is loaded
    /// </summary>
    private void OnLevelWasLoaded()
    {
        // Like Awake: scene 0 has no "Menu" and no caveman to wire or spawn.
        if (SceneManager.GetActiveScene().buildIndex == 0)
            return;

        // Pause buttons are wired by child order: 1 restart, 2 resume, 3 quit.
        canvas = GameObject.Find("Menu").transform.GetChild(0).gameObject;

        canvas.transform.Find("Buttons").GetChild(1).GetComponent<Button>().onClick.AddListener(() => RestartScene());
        canvas.transform.Find("Buttons").GetChild(2).GetComponent<Button>().onClick.AddListener(() => Resume());
        canvas.transform.Find("Buttons").GetChild(3).GetComponent<Button>().onClick.AddListener(() => QuitGame());

        // Uses the checkpoint from the save data in memory, which LoadNextScene resets to 0 so a
        // new level starts at point 0.
        savedCheckPoint = xmlManager.checkPoint;
        SpawnPlayer(savedCheckPoint);
    }

    /// <summary>
    /// Loads to last visisted scene
    /// </summary>
    public void LoadSavePoint()
    {
        SceneManager.LoadScene(xmlManager.scene);
    }


    /// <summary>
    /// Kills player with diffirent methods
    /// </summary>
    /// <param name="method">Dead Method</param>
    public void KillPlayer(PlayerKillMethod method)
    {
        if (method == PlayerKillMethod.Pit)
            StartCoroutine(PitKill());
        else if (method == PlayerKillMethod.Torch)
            StartCoroutine(TorchKill());
    }

    /// <summary>
    /// Restarts current scene
    /// </summary>
    public void RestartScene()
    {
        LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Loads to next scene
    /// </summary>
    public void LoadNextScene()
    {
        // SceneManager.LoadScene takes effect after this frame, so the reset below is in place
        // before OnLevelWasLoaded reads it.
        LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        xmlManager.checkPoint = 0;
    }

    /// <summary>
    /// Saves the given check point and the current scene
    /// </summary>
    public void SaveScene(int savedPoint)
    {
        xmlManager.checkPoint = savedPoint;
        xmlManager.scene = SceneManager.GetActiveScene().buildIndex;
        xmlManager.Save();
    }


    public void PauseGame()
    {
        // Toggles control and menu together, so one call pauses and the next resumes.
        caveman.enabled = !caveman.enabled;
        canvas.SetActive(!canvas.activeSelf);
    }
    
    /// <summary>
    /// Unpause the game and closes the menu
    /// </summary>
    public void Resume()
    {
        caveman.enabled = true;
        canvas.SetActive(false);
    }

    /// <summary>
    /// Quits the game and saves last played level
    /// </summary>
    public void QuitGame()
    {
        // Saves the checkpoint held in memory along with the current scene.
        SaveScene(xmlManager.checkPoint);
        Application.Quit();
    }

    #region Coroutines
    /// <summary>
    /// Kills player with torch by extinguishing the torch
    /// </summary>
    /// <returns></returns>
    IEnumerator TorchKill()
    {
        // Without an equipped torch the torch hazard does nothing.
        if (!caveman.IsTorchEquipped)
            yield break;


        caveman.enabled = false;
        caveman.GetComponent<Animator>().SetBool("Walking", false);
        Transform torch = caveman.transform.GetChild(0);
        torch.GetComponent<Animator>().SetTrigger("Extinguish");
        torch.GetComponentInChildren<Light>().enabled = false;
        // Leaves 1.5 seconds for the extinguish animation before reloading.
        yield return new WaitForSeconds(1.5f);
        RestartScene();
    }

    /// <summary>
    /// Kills player when it falls into pit
    /// </summary>
    IEnumerator PitKill()
    {
        yield return new WaitForSeconds(1.5f);
        RestartScene();
    }

    /// <summary>
    /// Walks the player 6 units right at 3 units per second, about 2 seconds, with control
    /// disabled.
    /// </summary>
    public IEnumerator PlayerAutoWalk(bool loadNextScene)
    {
        caveman.enabled = false;
        caveman.GetComponent<Animator>().SetBool("Walking", true);
        Vector3 target = caveman.transform.position + Vector3.right * 6;

        // Ends because MoveTowards lands exactly on the target instead of overshooting.
        while (caveman.transform.position != target)
        {
            caveman.transform.position = Vector3.MoveTowards(caveman.transform.position, target, 3 * Time.deltaTime);
            yield return null;
        }
        if (loadNextScene)
            LoadNextScene();
        else
            caveman.enabled = true;
    }
    #endregion
}
