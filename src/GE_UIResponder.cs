using UnityEngine;

using UnityEngine.UI;

public class GE_UIResponder : MonoBehaviour {

  public string m_PackageTitle = "-";
  public string m_TargetURL = "www.unity3d.com";
  
  // Use this for initialization
  void Start () {
    // update package title src
    GameObject srcPackageTitle = GameObject.Find("Text Package Title");
    // The title object is optional, and when it is absent nothing changes. When it is found, it
    // must carry a Text component.
    if (srcPackageTitle != null) {
      Text text = srcPackageTitle.GetComponent<Text>();
      text.text = m_PackageTitle;
    }
  }
	
  // Update is called once per frame
  void Update () {
	
  }

  public void OnButton_AssetName() {
    // The URL is opened exactly as set in the inspector.
    Application.OpenURL(m_TargetURL);
  }
  
}
