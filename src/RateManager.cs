/*
 * Decides whether to show the rate-us panel whenever the open-bags menu reports that it was
 * closed. It listens to OpenBagsController.onOpenBagMenuOpened only while enabled. The player's
 * stored rate type picks the rule: type 0 shows the panel at most every two days, type 1 only
 * after the app version changes, and type 2 never.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateManager : MonoBehaviour
{
    public TiendaController tc;
    public GameObject rateUs;
    bool canOpenRateUs;

    void OnEnable()
    {
        OpenBagsController.onOpenBagMenuOpened += OpenRateUs;
    }

    void OnDisable()
    {
        OpenBagsController.onOpenBagMenuOpened -= OpenRateUs;
    }

    /// <summary>
    /// Only a false argument is handled, and nothing happens while home tutorial 2 is current.
    /// </summary>
    public void OpenRateUs(bool b)
    {
        if (!b)
        {
            if (HomeTutorialManager.GetCurrentTutorial() != 2)
            {
                if (GameManager.Instance.player.GetRateType() == 0)
                {
                    // Days counts whole days, so 1 day and 23 hours still fails. On success, the
                    // date is saved as the new last-rate date before the panel opens.
                    if ((tc.GetCurrentDate() - GameManager.Instance.player.GetLastRateDate()).Days >= 2)
                    {
                        canOpenRateUs = true;
                        GameManager.Instance.player.SetLastRateDate(tc.GetCurrentDate());
                    }
                    else
                    {
                        canOpenRateUs = false;
                    }
                }
                else if (GameManager.Instance.player.GetRateType() == 1)
                {
                    if (GameManager.Instance.player.GetLastVersion() != Application.version)
                    {
                        canOpenRateUs = true;
                    }
                    else
                    {
                        canOpenRateUs = false;
                    }
                }
                else if (GameManager.Instance.player.GetRateType() == 2)
                {
                    canOpenRateUs = false;
                }

                // For a rate type other than 0, 1 or 2, canOpenRateUs keeps the value from the
                // previous call.
                if (canOpenRateUs)
                {
                    rateUs.SetActive(true);
                }
            }          
        }
    }

    public void UpdateLastVersion()
    {
        GameManager.Instance.player.SetLastVersion(Application.version);
    }

    /// <summary>
    /// Choosing type 1 records the current version first, so the panel stays hidden until the
    /// version changes.
    /// </summary>
    public void SetRateType(int n)
    {
        if (n==1)
        {
            UpdateLastVersion();
        }

        GameManager.Instance.player.SetRateType((byte)n);
    }
}
