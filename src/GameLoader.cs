/*
 * Loads the scene named firstScene as soon as this starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameLoader : MonoBehaviour 
{
    public string firstScene;

	void Start()
	{
        SceneManager.LoadScene(firstScene);
        
	}

    void Update()
    {
    

    }
}
