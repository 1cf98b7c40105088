/*
 * Copies a PlayerData snapshot into text widgets assigned on the component, formatting each value
 * as a string. Fill reads getters on PlayerData and on its energy, inventory and
 * unlocked-equipment objects, so each call redraws every field from the data passed in.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerProgressUI : MonoBehaviour {

    public Text name;
    public Text number;
    public TextMeshProUGUI coins;
    public TextMeshProUGUI diamonds;
    public TextMeshProUGUI energy;
    public TextMeshProUGUI lastDate;

    public TextMeshProUGUI unlockedBronce;
    public TextMeshProUGUI unlockedPlata;
    public TextMeshProUGUI unlockedOro;
    public TextMeshProUGUI unlockedLegen;

    public TextMeshProUGUI totalBags;
    public TextMeshProUGUI totalStars;

    public TextMeshProUGUI powerUpx2;
    public TextMeshProUGUI powerUpTiming;
    public TextMeshProUGUI powerUpPremonition;
    public TextMeshProUGUI powerUpEscarcha;
    public void Fill(PlayerData data)
    {
        name.text = data.GetName();
        number.text = data.GetNumber().ToString();

        coins.text = data.GetCoins().ToString();
        diamonds.text = data.GetDiamonds().ToString();
        // Shows current and maximum energy together; for example, 3 of 5 is shown as "3/5".
        energy.text = data.GetEnergy().GetEnergy() + "/" + data.GetEnergy().GetMaxEnergy();
        // ToShortDateString follows the current culture's short date pattern.
        lastDate.text = data.GetLastDate().ToShortDateString();

        // These are the four power-up counts held in the inventory.
        powerUpx2.text = data.GetInventory().GetPorDos().ToString();
        powerUpTiming.text = data.GetInventory().GetQuesito().ToString();
        powerUpPremonition.text = data.GetInventory().GetPremonicion().ToString();
        powerUpEscarcha.text = data.GetInventory().GetEscarcha().ToString();

        // Sums the four bag counts into one figure; for example, 2 bronze, 1 silver, 0 gold and 3
        // legendary bags show "6".
        totalBags.text = (data.GetInventory().GetBronceBags().Value + data.GetInventory().GetPlataBags().Value + data.GetInventory().GetOroBags().Value + data.GetInventory().GetLegendarioBags().Value).ToString();
        totalStars.text = data.GetTotalStars().ToString();

        // These are the unlocked equipment counts for each of the four tiers.
        unlockedBronce.text = data.GetUnlockedEquipations().GetUnlockedBronce().ToString();
        unlockedPlata.text = data.GetUnlockedEquipations().GetUnlockedPlata().ToString();
        unlockedOro.text = data.GetUnlockedEquipations().GetUnlockedOro().ToString();
        unlockedLegen.text = data.GetUnlockedEquipations().GetUnlockedLegen().ToString();
    }
}
