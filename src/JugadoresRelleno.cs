/*
 * Animates background teammates and opponents during a shot. Start records each player's spawn
 * position and picks a random animation variant through the "Blend" float. Event handlers do the
 * rest: a new shot resets everyone and plays defending unless it is a penalty, the start of a shot
 * stops everyone, and a save result makes one side celebrate and the other lament. The Blend value
 * chosen before each trigger selects the variant inside that animator state.
 */
using UnityEngine;

public class JugadoresRelleno : MonoBehaviour {

  public LevelManager lm;
  public Animator[] equipoAnimators;
  public Animator[] oponenteAnimators;
  Vector3[] equipoInitialPosition;
  Vector3[] oponenteInitialPosition;

  // Use this for initialization
  void Start ()
  {

    // These positions are what ResetPositions restores before every shot.
    equipoInitialPosition = new Vector3[equipoAnimators.Length];
    for (int i = 0; i < equipoAnimators.Length; i++)
    {
      equipoInitialPosition[i] = equipoAnimators[i].gameObject.GetComponent<Transform>().position;
      // Integer Random.Range excludes its maximum, so Blend is 0–3.
      equipoAnimators[i].SetFloat("Blend", UnityEngine.Random.Range(0, 4));
    }

    oponenteInitialPosition = new Vector3[oponenteAnimators.Length];
    for (int i = 0; i < oponenteAnimators.Length; i++)
    {
      oponenteInitialPosition[i] = oponenteAnimators[i].gameObject.GetComponent<Transform>().position;
      oponenteAnimators[i].SetFloat("Blend", UnityEngine.Random.Range(0, 4));
    }
  }

  private void OnEnable()
  {
    PointsManager.onParada += ReaccionAGol;
    LevelManager.onNextShoot += Defensa;
    ShootManager.eventShootBegin += StopPlayers;
  }

  private void OnDisable()
  {
    PointsManager.onParada -= ReaccionAGol;
    LevelManager.onNextShoot -= Defensa;
    ShootManager.eventShootBegin -= StopPlayers;
  }

  /// <summary>
  /// Sets Blend to 0–2 and fires Atacando on both sides.
  /// </summary>
  void Ataque(TEAM_SCENE t)
  {
    for (int i = 0; i < equipoAnimators.Length; i++)
    {
      equipoAnimators[i].SetFloat("Blend", UnityEngine.Random.Range(0, 3));
      equipoAnimators[i].SetTrigger("Atacando");
    }

    for (int i = 0; i < oponenteAnimators.Length; i++)
    {
      oponenteAnimators[i].SetFloat("Blend", UnityEngine.Random.Range(0, 3));
      oponenteAnimators[i].SetTrigger("Atacando");
    }
  }

  void Defensa()
  {
    ResetPositions();

    // Penalty shots of either type leave the players idle after the reset, with no defending
    // animation.
    if (lm.GetCurrentShoot().GetShootType() != SHOOT_TYPE.PENALTI && lm.GetCurrentShoot().GetShootType() != SHOOT_TYPE.PENALTI_SUDOR)
    {
      for (int i = 0; i < equipoAnimators.Length; i++)
      {
        // Teammates always use defending variant 2, while opponents get a random variant from 0–2.
        equipoAnimators[i].SetFloat("Blend", 2);
        equipoAnimators[i].SetTrigger("Defendiendo");
      }

      for (int i = 0; i < oponenteAnimators.Length; i++)
      {
        oponenteAnimators[i].SetFloat("Blend", UnityEngine.Random.Range(0, 3));
        oponenteAnimators[i].SetTrigger("Defendiendo");
      }
    }
  }

  void GolNuestro()
  {
    for (int i = 0; i < equipoAnimators.Length; i++)
    {
      // Celebrar takes variants 0–7 and Lastima takes variants 0–6.
      equipoAnimators[i].SetFloat("Blend", UnityEngine.Random.Range(0, 8));
      equipoAnimators[i].SetTrigger("Celebrar");
    }

    for (int i = 0; i < oponenteAnimators.Length; i++)
    {
      oponenteAnimators[i].SetFloat("Blend", UnityEngine.Random.Range(0, 7));
      oponenteAnimators[i].SetTrigger("Lastima");
    }
  }

  void GolOponente()
  {
    for (int i = 0; i < equipoAnimators.Length; i++)
    {
      equipoAnimators[i].SetFloat("Blend", UnityEngine.Random.Range(0, 7));
      equipoAnimators[i].SetTrigger("Lastima");
    }

    for (int i = 0; i < oponenteAnimators.Length; i++)
    {
      oponenteAnimators[i].SetFloat("Blend", UnityEngine.Random.Range(0, 8));
      oponenteAnimators[i].SetTrigger("Celebrar");
    }
  }

  void ReaccionAGol(PARADA p)
  {
    // Only a PERFECT or GOOD save counts as success for our side. Every other result makes the
    // opponents celebrate.
    bool nuestroTurno = p == PARADA.PERFECT || p == PARADA.GOOD;
    if (nuestroTurno)
    {
      GolNuestro();
    }
    else
    {
      GolOponente();
    }
  }

  /// <summary>
  /// Clears any pending triggers so that only Reset takes effect.
  /// </summary>
  void PasarCinematica()
  {
    for (int i = 0; i < equipoAnimators.Length; i++)
    {
      equipoAnimators[i].ResetTrigger("Atacando");
      equipoAnimators[i].ResetTrigger("Defendiendo");
      equipoAnimators[i].ResetTrigger("Gol");
      equipoAnimators[i].ResetTrigger("Parada");
      equipoAnimators[i].SetTrigger("Reset");
    }

    for (int i = 0; i < oponenteAnimators.Length; i++)
    {
      oponenteAnimators[i].ResetTrigger("Atacando");
      oponenteAnimators[i].ResetTrigger("Defendiendo");
      oponenteAnimators[i].ResetTrigger("Gol");
      oponenteAnimators[i].ResetTrigger("Parada");
      oponenteAnimators[i].SetTrigger("Reset");
    }
  }

  /// <summary>
  /// Puts every player back at its Start position facing 180° on y. Each player also gets a fresh
  /// idle variant from 0–2.
  /// </summary>
  void ResetPositions()
  {
    Vector3 equipoInitialRotation = new Vector3(0.0f, 180.0f, 0.0f);
    Vector3 oponenteInitialRotation = new Vector3(0.0f, 180.0f, 0.0f);
    for (int i = 0; i < equipoAnimators.Length; i++)
    {
      equipoAnimators[i].SetFloat("Blend", UnityEngine.Random.Range(0, 3));
      equipoAnimators[i].SetTrigger("Reset");
      equipoAnimators[i].transform.position = equipoInitialPosition[i];
      equipoAnimators[i].transform.eulerAngles = equipoInitialRotation;
    }

    for (int i = 0; i < oponenteAnimators.Length; i++)
    {
      oponenteAnimators[i].SetFloat("Blend", UnityEngine.Random.Range(0, 3));
      oponenteAnimators[i].SetTrigger("Reset");
      oponenteAnimators[i].transform.position = oponenteInitialPosition[i];
      oponenteAnimators[i].transform.eulerAngles = oponenteInitialRotation;
    }
  }

  /// <summary>
  /// Fired when a shot begins, so every player freezes during the shot.
  /// </summary>
  void StopPlayers()
  {
    for (int i = 0; i < equipoAnimators.Length; i++)
    {
      equipoAnimators[i].SetTrigger("Stop");
    }

    for (int i = 0; i < oponenteAnimators.Length; i++)
    {
      oponenteAnimators[i].SetTrigger("Stop");
    }
  }

}
