/*
 * Shows the cursor again and either loads a scene by build index or quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene : MonoBehaviour
{
    void Start()
    {
        Cursor.visible = true;
    }

    public void MoveToScene(int sceneID)
    {
        SceneManager.LoadScene(sceneID);
    }

    public void Exit()
    {
        Application.Quit();
    }
}
