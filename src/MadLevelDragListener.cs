/*
 * Disables the MadDragStopDraggable found in the scene named MapScene while this object is
 * enabled, and re-enables it when this object is disabled.
 */
using UnityEngine;
using MadLevelManager;

public class MadLevelDragListener : MonoBehaviour
{

    private MadDragStopDraggable madDrag;

    void Start()
    {
    }

    void Update()
    {

    }

    public void OnEnable()
    {
        // If no draggable exists, the null access throws and the empty catch swallows it, so
        // nothing changes.
        try
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MapScene")
            {
                madDrag = FindObjectOfType<MadDragStopDraggable>();
                madDrag.enabled = false;
            }

        }
        catch (System.Exception)
        {

        }



    }

    public void OnDisable()
    {
        try
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MapScene")
            {
                madDrag.enabled = true;
            }
        }
        catch (System.Exception)
        {

        }

    }
}
