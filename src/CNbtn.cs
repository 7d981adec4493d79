using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills in the two button labels from Lang once at start.
/// </summary>
public class CNbtn : MonoBehaviour
{
    public Text UpgradeTXT;
    public Text WatchTXT;

    // Start is called before the first frame update
    void Start()
    {
        UpgradeTXT.text = Lang.Instance().getWord("UPGRADE");
        WatchTXT.text = Lang.Instance().getWord("WATCH");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
