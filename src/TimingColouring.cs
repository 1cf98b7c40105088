/*
 * While a shot is running, between ShootManager's begin and end events, tints this object's
 * emission colour on every physics step. The two colours come from the PointsManager's current
 * timing state, and GetCurrentSaveTimeLerp gives the blend weight between them. Outside a shot,
 * the last colour applied stays.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimingColouring : MonoBehaviour
{

	Material _mat;
	public PointsManager pointsManager;
	bool _active;

	public Color badColor;
	public Color goodColor;
	public Color perfectColor;

	private void Awake()
	{
		_active = false;
		// Renderer.material returns an instance for this renderer, so tinting it leaves other
		// objects that share the asset unchanged.
		_mat = GetComponent<Renderer>().material;
	}

	private void OnEnable()
	{
		ShootManager.eventShootBegin += BeginColouring;
		ShootManager.eventShootEnd += EndColouring;
	}

	private void OnDisable()
	{
		ShootManager.eventShootBegin -= BeginColouring;
		ShootManager.eventShootEnd -= EndColouring;
	}

	private void BeginColouring() { _active = true; }

	private void EndColouring() { _active = false; }


	private void FixedUpdate()
	{
		if (_active)
		{
			// Any state not listed below leaves both colours white.
			Color firstColor = Color.white, secondColor = Color.white;
			switch (pointsManager.GetCurrentState())
			{
				case PARADA.TOO_SOON:
					secondColor = badColor;
					firstColor = goodColor;
					break;
				case PARADA.TOO_LATE:
					secondColor = goodColor;
					firstColor = badColor;
					break;
				case PARADA.GOOD:
					if (pointsManager.HasPerfectPassed())
					{
						secondColor = perfectColor;
						firstColor = goodColor;
					}
					else
					{
						secondColor = goodColor;
						firstColor = perfectColor;
					}
					break;
				case PARADA.PERFECT:
					secondColor = perfectColor;
					firstColor = perfectColor;
					break;
				default:
					break;
			}
			// Lerp gives secondColor at weight 0 and firstColor at 1; in TOO_SOON a weight of 0.5
			// is halfway between the bad and the good colour.
			_mat.SetColor("_EmissionColor", Color.Lerp(secondColor, firstColor, pointsManager.GetCurrentSaveTimeLerp()));
		}
	}
}
