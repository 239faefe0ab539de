/*
 * Opens the scene named AdminScene when invoked, usually from a UI button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AdminButtonController : MonoBehaviour {


    public void openAdminScene() {
        SceneManager.LoadScene("AdminScene");
    }
}
