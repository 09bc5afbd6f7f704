/*
 * Shows a loading indicator, asks the Facebook Graph API for a square profile picture of the set
 * width and height, and puts the returned texture on an NGUI texture.
 */
using Facebook.Unity;
using UnityEngine;

public class FacebookPictureLoader : MonoBehaviour
{
    [SerializeField]
    private Transform loadingIndicator;
    [SerializeField]
    private UITexture texture;
    [SerializeField]
    private int width = 128;
    [SerializeField]
    private int height = 128;

    public void Load(string userId)
    {
        NGUITools.SetActive(loadingIndicator.gameObject, true);
        FB.API(string.Format("{0}/picture?type=square&height={1}&width={2}", userId, height, width), HttpMethod.GET, OnGetPictureCallback);
    }

    private void OnGetPictureCallback(IGraphResult result)
    {
        // The indicator is hidden on every result, and if no texture comes back the previous one
        // stays.
        NGUITools.SetActive(loadingIndicator.gameObject, false);

        if (result.Texture != null)
        {
            texture.mainTexture = result.Texture;
        }
    }
}
