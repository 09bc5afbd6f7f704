/*
 * Error popup that adds nothing to the shared GoodPopupWindow behaviour.
 */
using UnityEngine;

public class GoodPopupError : GoodPopupWindow {

}
