/*
 * Downloads an image from a URL with WWW in a coroutine and shows it on an NGUI texture, with an
 * optional loading indicator shown meanwhile. UseDefaultImage sets the default image directly
 * instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Subscription.Tools
{
    public class ImageLoader : MonoBehaviour
    {
        [SerializeField]
        private Transform loadingIndicator;
        [SerializeField]
        private UITexture texure;
        [SerializeField]
        private Texture defaultImage;
        [SerializeField]
        private int width;
        [SerializeField]
        private int height;

        public void Load(string url)
        {
            // Calls are not cancelled, so overlapping loads each set the texture when they finish,
            // and the last to complete wins.
            StartCoroutine(CoLoad(url));
        }

        public void UseDefaultImage()
        {
            texure.mainTexture = defaultImage;
        }

        /// <summary>
        /// If the download fails, defaultImage is used, so the texture is replaced on every load.
        /// loadingIndicator is optional.
        /// </summary>
        IEnumerator CoLoad(string url)
        {
            if (loadingIndicator != null)
                NGUITools.SetActive(loadingIndicator.gameObject, true);

            WWW www = new WWW(url);
            // Yielding the WWW object resumes the coroutine once the request ends, whether it
            // succeeded or not.
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                
                texure.mainTexture = www.texture;
            }
            else
            {
                texure.mainTexture = defaultImage;
            }

            if (loadingIndicator != null)
                NGUITools.SetActive(loadingIndicator.gameObject, false);
        }
    }
}
