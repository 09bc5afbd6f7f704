/*
 * Verification popup input that exposes its toggle's current state and opens a fixed terms page in
 * the browser.
 */
using UnityEngine;
using Elnovex;

public class GoodPopupVerify : GoodPopupInput
{
    [SerializeField]
    public UIToggle toggle;

    public bool ToogleValue
    {
        get { return toggle.value; }
    }

    void Start () {
    
    
    }
    
    void Update () {
    
    
    }

    public void OpenLink()
    {
        Application.OpenURL("http://www.game-site.example/terms");
    }
}
