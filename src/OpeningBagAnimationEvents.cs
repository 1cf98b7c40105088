/*
 * Handles animation events for the bag-opening scene. It plays and stops particle effects and
 * tells OpenBagsController when a card comes out. NewBagTier, hooked to onNewBag, colours the
 * particles by tier before the opening plays.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpeningBagAnimationEvents : MonoBehaviour
{
  public ParticleSystem idle;
  public ParticleSystem apertura;
  public ParticleSystem brillosOro;
  public ParticleSystem rayosLegen;
  public ParticleSystem bouncingGrass;
  public Animation forwardGrassAnim;

  public OpenBagsController obg;

  public Color bronze;
  public Color silver;
  public Color gold;
  public Color legendary;

  private void OnEnable()
  {
    OpenBagsController.onNewBag += NewBagTier;
  }

  private void OnDisable()
  {
    OpenBagsController.onNewBag -= NewBagTier;
  }

  // Funcion para un Animation Event
  public void PlayApertura()
  {
    apertura.Play();
    idle.Play();
  }

  public void StopParticles()
  {
    idle.Stop();
    apertura.Stop();
  }

  public void SalidaCarta()
  {
    // Forwards the card-exit moment of the animation to the controller.
    obg.MarcarSalidaCarta();
  }

  public void PlayBouncingGrass()
  {
    bouncingGrass.Play();
    forwardGrassAnim.Play();
  }

  /// <summary>
  /// Tier 0 is bronze, 1 silver and 2 gold, with an extra gold shine. Any other tier is treated as
  /// legendary and also plays the legendary rays.
  /// </summary>
  private void NewBagTier(int tier)
  {
    // MainModule is a struct, but writing to its properties still updates the particle system it
    // came from.
    ParticleSystem.MainModule mainIdle = idle.main;
    ParticleSystem.MainModule mainApert = apertura.main;

    if (tier == 0)
    {
      mainIdle.startColor = bronze;
      mainApert.startColor = bronze;
    }
    else if (tier == 1)
    {
      mainIdle.startColor = silver;
      mainApert.startColor = silver;
    }
    else if (tier == 2)
    {
      mainIdle.startColor = gold;
      mainApert.startColor = gold;
      brillosOro.Play();
    }
    else
    {
      mainIdle.startColor = legendary;
      mainApert.startColor = legendary;
      rayosLegen.Play();
    }
  }
}
