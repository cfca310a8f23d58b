/*
 * Switches the screen between eight panels assigned in the Inspector, so that at most one is
 * visible at a time. Every public method sets the active state of all eight panels in one call and
 * turns on only its own panel, or none for Clear. Intro, Countdown and Game also return the
 * component they just showed, so the caller can drive that screen. Nothing else is stored, so the
 * visible panel is whatever the last call chose.
 */
using UnityEngine;

public class UI : MonoBehaviour {

  /// <summary>
  /// Introduction, Countdown and Game are held as components, so the methods toggle their
  /// gameObject and can hand the component back.
  /// </summary>
  [SerializeField]
  private Introduction _intro;

  [SerializeField]
  private Countdown _countdown;

  [SerializeField]
  private GameObject _wonLevel;

  [SerializeField]
  private GameObject _wonGame;

  [SerializeField]
  private GameObject _lost;

  [SerializeField]
  private Game _game;

  [SerializeField]
  private GameObject _blend;

  [SerializeField]
  private GameObject _newLevel;


  /// <summary>
  /// Hides every panel. A panel added to this class needs a SetActive line here and in every method
  /// below, or it stays visible across switches.
  /// </summary>
  public void Clear() {
    _wonLevel.SetActive(false);
    _wonGame.SetActive(false);
    _countdown.gameObject.SetActive(false);
    _lost.SetActive(false);
    _intro.gameObject.SetActive(false);
    _game.gameObject.SetActive(false);
    _blend.SetActive(false);
    _newLevel.SetActive(false);
  }

  public void NewLevel() {
    _wonLevel.SetActive(false);
    _wonGame.SetActive(false);
    _countdown.gameObject.SetActive(false);
    _lost.SetActive(false);
    _intro.gameObject.SetActive(false);
    _game.gameObject.SetActive(false);
    _blend.SetActive(false);
    _newLevel.SetActive(true);
  }

  /// <summary>
  /// Returning _intro lets a caller show the panel and use its component in one step.
  /// </summary>
  public Introduction Intro() {
    _wonLevel.SetActive(false);
    _wonGame.SetActive(false);
    _countdown.gameObject.SetActive(false);
    _lost.SetActive(false);
    _intro.gameObject.SetActive(true);
    _game.gameObject.SetActive(false);
    _blend.SetActive(false);
    _newLevel.SetActive(false);
    return _intro;
  }

  public Countdown Countdown() {
    _wonLevel.SetActive(false);
    _wonGame.SetActive(false);
    _countdown.gameObject.SetActive(true);
    _lost.SetActive(false);
    _intro.gameObject.SetActive(false);
    _game.gameObject.SetActive(false);
    _blend.SetActive(false);
    _newLevel.SetActive(false);
    return _countdown;
  }

  public void Lost() {
    _wonLevel.SetActive(false);
    _wonGame.SetActive(false);
    _countdown.gameObject.SetActive(false);
    _lost.SetActive(true);
    _intro.gameObject.SetActive(false);
    _game.gameObject.SetActive(false);
    _blend.SetActive(false);
    _newLevel.SetActive(false);
  }

  public void WonLevel() {
    _wonLevel.SetActive(true);
    _wonGame.SetActive(false);
    _countdown.gameObject.SetActive(false);
    _lost.SetActive(false);
    _intro.gameObject.SetActive(false);
    _game.gameObject.SetActive(false);
    _blend.SetActive(false);
    _newLevel.SetActive(false);
  }

  public void WonGame() {
    _wonLevel.SetActive(false);
    _wonGame.SetActive(true);
    _countdown.gameObject.SetActive(false);
    _lost.SetActive(false);
    _intro.gameObject.SetActive(false);
    _game.gameObject.SetActive(false);
    _blend.SetActive(false);
    _newLevel.SetActive(false);
  }

  /// <summary>
  /// Every other method here, including Blend, deactivates the Game object.
  /// </summary>
  public Game Game() {
    _wonLevel.SetActive(false);
    _wonGame.SetActive(false);
    _countdown.gameObject.SetActive(false);
    _lost.SetActive(false);
    _intro.gameObject.SetActive(false);
    _game.gameObject.SetActive(true);
    _blend.SetActive(false);
    _newLevel.SetActive(false);

    return _game;
  }

  /// <summary>
  /// Everything else is switched off, so no earlier panel stays visible behind _blend.
  /// </summary>
  public void Blend() {
    _wonLevel.SetActive(false);
    _wonGame.SetActive(false);
    _countdown.gameObject.SetActive(false);
    _lost.SetActive(false);
    _intro.gameObject.SetActive(false);
    _game.gameObject.SetActive(false);
    _blend.SetActive(true);
    _newLevel.SetActive(false);
  }

}
