/*
 * Requests a user's name from the Facebook Graph API and writes it to a label when the result
 * holds a non-null name.
 */
using Facebook.Unity;
using UnityEngine;

namespace Subscription.Tools
{
    public class FacebookNameLoader : MonoBehaviour
    {
        [SerializeField]
        private UILabel name;

        public void Load(string userId)
        {
            FB.API(string.Format("{0}?fields=name", userId), HttpMethod.GET, OnGetNameCallback);
        }

        private void OnGetNameCallback(IGraphResult result)
        {
            if (result.ResultDictionary["name"] != null)
            {
                // ToString is used because the result dictionary holds objects.
                name.text = result.ResultDictionary["name"].ToString();
            }
        }
    }
}
