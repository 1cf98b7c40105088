using UnityEngine;

// Team badges by kit index. In Home it sits on the LevelSelectUIController and draws the level
// details' icons; the match scenes only read the sprites.
public class TeamIcons : MonoBehaviour
{
    public Sprite[] teamIcons;

    public void DrawIcons()
    {
        LevelSelectUIController levelSelect = GetComponent<LevelSelectUIController>();
        levelSelect.iconoMiEquipacion.sprite = teamIcons[GameManager.Instance.player.GetEquipacionEquipo()];
        levelSelect.iconoEquipacionRival.sprite = teamIcons[GameManager.Instance.GetEquipacionOponente()];
    }
}
