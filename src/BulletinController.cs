/*
 * Receives loaded bulletin data, shows its image and sets the link target, or falls back to the
 * default image when no bulletin arrives; on start it reports a view of the bulletin screen.
 */
using UnityEngine;
using Subscription;
using Subscription.Tools;
using ShockUI;

public class BulletinController : MonoBehaviour, IBulletinHandler
{
    [SerializeField]
    private ImageLoader loader;

    [SerializeField]
    private ShockHyperlink hyperlink;

    public virtual void OnBulletinLoaded(Subscription.ClientModels.BulletinData bulletin)
    {
        if (bulletin == null)
        {
            loader.UseDefaultImage();
            return;
        }
        SubscriptionAccount.IsFreshBulletin = false;
        loader.Load(bulletin.ImageUrl);
        hyperlink.url = bulletin.Hyperlink;
    }

    void Start()
    {
        AnalyticsClass.Instance.SendView("Bulletin Screen");
    }
}
