/*
 * Keeps one persistent instance across scene loads, destroying any later copy in Awake, and holds
 * six canvas references assigned in the Inspector.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance; 
    public Canvas mainMenuCanvas;
    public Canvas gameOverCanvas;
    public Canvas playCanvas;
    public Canvas pauseMenuCanvas;
    public Canvas loadingCanvas;
    public Canvas clearCanvas;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
