/*
 * Handles scene changes and pausing from buttons and input. Each frame, "Next" loads the following
 * build index or returns to the menu from scene 6, "Pause" toggles the time scale between 0 and 1,
 * and "Menu" returns to scene 0. The public methods are also usable as UI button handlers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void PlayGame() {
        SceneManager.LoadScene(1);
    }
    
    public void Update()
    {
        if (Input.GetButtonDown("Next"))
        {
            // Scene 6 is the one LoadDemoScene opens, so Next from there returns to the menu.
            if (SceneManager.GetActiveScene().buildIndex == 6)
            {
                GoToMenu();
            }
            else
            {
                LoadNextScene();
            }
        }
        
        if (Input.GetButtonDown("Pause"))
        {
            // Only an exact zero counts as paused; any other scale is treated as running and set
            // to 0.
            if(Time.timeScale == 0f){
                Time.timeScale = 1f;
            }
            else {
                Time.timeScale = 0;
                
            }
        }
            
        if (Input.GetButtonDown("Menu"))
        {
            GoToMenu();
        }
    }
    
    //Volte para a cena de menu.
    public void GoToMenu()
    {
        SceneManager.LoadScene(0);
    }

    //Carregue a cena de demonstração.
    public void LoadDemoScene()
    {
        SceneManager.LoadScene(6);
    }

    //Reinicie a fase.
    public void ReloadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    //Carregue a próxima cena baseado em seu ID
    public void LoadNextScene()
    {
        // Relies on build order, so the next level must sit at the following build index.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    //Feche o jogo
    public void QuitGame()
    {
        Application.Quit();
    }
}
