using UnityEngine;

/// <summary>
///   An event raised by a SceneManager when a scene transition is done
/// </summary>
public delegate void EndCompleteHandle(object sender, EventFin e);
