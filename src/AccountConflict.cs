/*
 * Shows the player's local and cloud progress side by side so they can pick one. FillProgress
 * hands each PlayerData to its own PlayerProgressUI. ShowPanel opens the panel and models, and
 * ShowWarning swaps the models for the warning panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccountConflict : MonoBehaviour
{
    public PlayerProgressUI localProgress;
    public PlayerProgressUI cloudProgress;
    public GameObject conflictPanel;
    public GameObject models;
    public GameObject warningPanel;
    public Image localBackground;
    public Image cloudBackground;
    public void FillProgress(PlayerData local, PlayerData cloud)
    {
        localProgress.Fill(local);
        cloudProgress.Fill(cloud);
    }

    public void ShowPanel()
    {
        conflictPanel.SetActive(true);
        models.SetActive(true);
    }

    public void ShowWarning()
    {
        models.SetActive(false);
        warningPanel.SetActive(true);
    }

    public void HideWarning()
    {
        models.SetActive(true);
        warningPanel.SetActive(false);
        // Resetting both tints here matters because ChooseLocal and ChooseCloud only ever set
        // their own side to yellow and never clear the other.
        localBackground.color = Color.white;
        cloudBackground.color = Color.white;
    }

    public void ChooseLocal()
    {
        localBackground.color = Color.yellow;
    }

    public void ChooseCloud()
    {
        cloudBackground.color = Color.yellow;
    }
}
