/*
 * Switches this object's rigidbody to kinematic in build mode and dynamic in play, reacting to the
 * play and stop events while enabled.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
//

public class GreenFigure : MonoBehaviour
{

  Rigidbody2D rigidBody;

  void Awake()
  {
    rigidBody = GetComponent<Rigidbody2D>();
  }

  void OnChangeMode(object arg)
  {
    RigidbodyType2D type = rigidBody.bodyType;
    if (GameManager.isBuildMode)
    {
      type = RigidbodyType2D.Kinematic;
    }
    else
    {
      type = RigidbodyType2D.Dynamic;
    }
    rigidBody.bodyType = type;
  }

  void OnDisable()
  {
    EventManager.Unsubscribe(StartPlayButton.eOnPlayButton, OnChangeMode);
    EventManager.Unsubscribe(StartPlayButton.eOnStopButton, OnChangeMode);
  }

  /// <summary>
  /// Subscribing only while enabled keeps disabled figures out of the static event list.
  /// </summary>
  void OnEnable()
  {
    EventManager.Subscribe(StartPlayButton.eOnPlayButton, OnChangeMode);
    EventManager.Subscribe(StartPlayButton.eOnStopButton, OnChangeMode);
  }

  // Update is called once per frame
  void Update()
  {

  }
}
