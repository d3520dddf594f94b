/*
 * Opens the configured url through Application.OpenURL when its control is clicked.
 */
using UnityEngine;

public class LaunchUrl : MonoBehaviour {

    public string url = "http://www.studio.example";

    public void OnClick(dfControl control, dfMouseEventArgs mouseEvent) {
        Application.OpenURL(url);
    }


}
