/*
 * ButtonPress hides the in-game GUI, destroys the object named Motorcycle if it exists, then
 * pauses through MenuManager. RestartPress asks MenuManager to restart.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectButtonPress : MonoBehaviour {
    
    public void ButtonPress(){
        GameObject g = GameObject.Find("InGameGUI");
        if (g != null)
            g.SetActive(false);
        
        GameObject m = GameObject.Find("Motorcycle");
        if (m != null)
            Destroy(m);

        MenuManager.Instance.PausePressed();
    }

    public void RestartPress(){
        MenuManager.Instance.Restart();
    }
}
