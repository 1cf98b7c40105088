/*
 * An asset describing one training session: star thresholds, plus either a fixed list of shoots or
 * the settings for generating them. TrainingSimulation.SetData reads this asset, and when shoots
 * are randomized it writes the generated shoots, and in arcade mode the speeds and thresholds,
 * back into the asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TrainingData", menuName = "TrainingData")]
public class TrainingData : ScriptableObject {
    public int points1Stars;
    public int points2Stars;
    public int points3Stars;

    [Header("Training type (Used when randomizeShoots = true)")]
    public TRAINING_TYPE trainingType;

    public bool randomizeShoots;
    public int shootsAmount;
    [Tooltip("Weight used for generating random shoots (0 to fastest, 1 to slowest)")]
    [Range(0,1)]
    public float variance;

    [Space, Header("Difficulty (Used when randomizeShoots = true)")]
    public DIFFICULTY difficulty;

    public TrainingShoot[] shoots;

    [Space, Header("Randomize shoots")]
    public float fastestShoot = 1f;
    public float slowestShoot = 2f;
}
