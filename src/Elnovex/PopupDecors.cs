namespace Elnovex
{
    /// <summary>
    /// The decor pieces GoodPopupManager shows around a popup.
    /// </summary>
    public enum PopupDecors
    {
        Overlay,
        Left,
        Right,
        Top
    }
}
