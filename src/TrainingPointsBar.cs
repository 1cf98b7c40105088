using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The training points bar ("TrainingProgress"). Each star threshold ends a third of the bar, so the
/// end screen's gloves at 0.33, 0.66 and 1 match the stars.
/// </summary>
public class TrainingPointsBar : MonoBehaviour
{
    public Image pointsBar;

    public static Action onBarCompletedFilling;

    int _points1, _points2, _points3;
    bool _completed;

    public void UpdateStarPoints(int points1, int points2, int points3)
    {
        _points1 = points1;
        _points2 = points2;
        _points3 = points3;
    }

    public void ResetBar()
    {
        pointsBar.fillAmount = 0;
        _completed = false;
    }

    public void UpdateBar(int total)
    {
        if (total < _points1)
            pointsBar.fillAmount = Utils.MapInterval(total, 0, _points1, 0, 1 / 3f);
        else if (total < _points2)
            pointsBar.fillAmount = Utils.MapInterval(total, _points1, _points2, 1 / 3f, 2 / 3f);
        else
            pointsBar.fillAmount = Utils.MapInterval(total, _points2, _points3, 2 / 3f, 1);

        if (!_completed && total >= _points3)
        {
            _completed = true;
            onBarCompletedFilling?.Invoke();
        }
    }
}
