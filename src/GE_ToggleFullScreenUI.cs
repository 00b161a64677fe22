/*
 * Drives a fullscreen toggle button. Start records the starting window size and deactivates the
 * object on platforms other than WebGL and Windows, macOS or Linux players. The button handler
 * flips Screen.fullScreen and then sets a resolution.
 */
using UnityEngine;

using UnityEngine.UI;

public class GE_ToggleFullScreenUI : MonoBehaviour {

  private int m_DefWidth;
  private int m_DefHeight;

  // Use this for initialization
  void Start () {
    m_DefWidth = Screen.width;
    m_DefHeight = Screen.height;    
    // In the editor the object's active state is left as it is.
    if (Application.isEditor) {

    }
    else if (
       (Application.platform == RuntimePlatform.WebGLPlayer)
       || (Application.platform == RuntimePlatform.WindowsPlayer)
       || (Application.platform == RuntimePlatform.OSXPlayer)
       || (Application.platform == RuntimePlatform.LinuxPlayer)) {
      gameObject.SetActive(true);
    } else {
      gameObject.SetActive(false);
    }
  }
	
  // Update is called once per frame
  void Update () {

  }

  /// <summary>
  /// In the editor the button makes itself non-interactable and activates its children, and the
  /// screen is never changed there.
  /// </summary>
  public void OnButton_ToggleFullScreen() {
    if (Application.isEditor) {
      if (gameObject.activeSelf) {
	Button btn = gameObject.GetComponent<Button>();
	btn.interactable = false;
	foreach (Transform tr in transform) {
	  tr.gameObject.SetActive(true);
	}
      }
      return;
    }
    Screen.fullScreen = !Screen.fullScreen;
    // When Screen.fullScreen reads false here, the monitor's current resolution is set in full
    // screen. Otherwise the size recorded in Start is set windowed.
    if (Screen.fullScreen == false) {
      Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
    } else {
      Screen.SetResolution(m_DefWidth, m_DefHeight, false);
    }
  }

}
