/*
 * Sends the exit button, the Escape key and the "Fire2" input button to a single Quit. That method
 * either shows the exit box or quits at once, depending on useExitBox.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitCheckerManager : MonoBehaviour
{
    public Button exitButton;

    public bool useExitBox;
    public ExitBox eb;
    void Awake()
    {
        exitButton.onClick.AddListener(Quit);
    }
    // Update is called once per frame
    void Update()
    {
        // This is polled every frame, so holding a key fires only on the frame it goes down.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Fire2"))
        {
            Quit();
        }
    }

    void Quit()
    {
        if (useExitBox)
        {
            eb.gameObject.SetActive(true);
        }
        else
        {
            Debug.Log("Application Quit");
            Application.Quit();
        }
    }
}
