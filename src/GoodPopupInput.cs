/*
 * Input popup that exposes the text typed into its UIInput as Value and has a write-only Status
 * label.
 */
using UnityEngine;

public class GoodPopupInput : GoodPopupWindow {

    [SerializeField]
    public UIInput input;
    [SerializeField]
    public UILabel status;

    public string Value {
        get {
            return input.value;
        }
    }

    public string Status {
        set {
            status.text = value;
        }
    }
}
